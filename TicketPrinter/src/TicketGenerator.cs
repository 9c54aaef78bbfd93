/*
 * Reads the XML settings and colour scheme files into Settings and ColorScheme objects, and draws
 * a TicketLayout into a Bitmap. Both readers read each child element through readText or
 * readColor, which return the value a new object already holds when the element is absent.
 * createTicket draws the elements in ascending zorder, each as a gradient fill, then an optional
 * image, then text, then borders, so later elements cover earlier ones. The dashed outlines for
 * the selected indexes come after all elements, so nothing covers them. Every position and size is
 * multiplied by scale and truncated to whole pixels.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Xml;

namespace TicketPrinter
{
    /// <summary>
    /// Reads the files that SettingsWindow writes, and draws a TicketLayout into a bitmap.
    /// </summary>
    static class TicketGenerator
    {
        /// <summary>
        /// Reads settings.xml as saveTheaterInfo writes it. Numbers are read in the current
        /// culture, as they were written; a missing element keeps the default of a new Settings.
        /// </summary>
        public static Settings importSettings(string filename)
        {
            // A new Settings supplies the default that each absent element keeps.
            Settings settings = new Settings();
            XmlDocument doc = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML; nothing here catches
            // it, so the exception reaches the caller.
            doc.Load(filename);
            // The document element must be named Settings; otherwise root is null and the first
            // readText throws a NullReferenceException.
            XmlNode root = doc.SelectSingleNode("Settings");

            settings.defaultLayout = readText(root, "DefaultLayout", settings.defaultLayout);
            settings.lastUsedLayout = readText(root, "LastUsedLayout", settings.lastUsedLayout);
            settings.printerName = readText(root, "PrinterName", settings.printerName);
            // A default is turned into text and parsed back, so absent elements round-trip through
            // the current culture. Text that is not a number throws FormatException. A file
            // written under one culture and read under another may fail or give a different
            // number.
            settings.printWidth = decimal.Parse(readText(root, "PrintWidth", settings.printWidth.ToString()));
            settings.printHeight = decimal.Parse(readText(root, "PrintHeight", settings.printHeight.ToString()));
            // bool.Parse takes True or False in any letter case, as bool.ToString writes them.
            settings.maintainPrintAspect = bool.Parse(readText(root, "MaintainPrintAspect", settings.maintainPrintAspect.ToString()));
            settings.printGap = decimal.Parse(readText(root, "PrintGap", settings.printGap.ToString()));
            settings.printQuantity = int.Parse(readText(root, "PrintQuantity", settings.printQuantity.ToString()));
            // The element names, not the field names, are what the file must hold; here
            // TicketNumber fills lastTicketNumber.
            settings.lastTicketNumber = int.Parse(readText(root, "TicketNumber", settings.lastTicketNumber.ToString()));
            settings.defaultTheaterName = readText(root, "TheaterName", settings.defaultTheaterName);
            settings.defaultTheaterAddress = readText(root, "TheaterAddress", settings.defaultTheaterAddress);
            settings.theaterLogoImagePath = readText(root, "TheaterLogoImage", settings.theaterLogoImagePath);
            settings.defaultAudioImage = readText(root, "DefaultAudioFormatImage", settings.defaultAudioImage);
            settings.defaultAudioText = readText(root, "DefaultAudioFormatText", settings.defaultAudioText);
            settings.defaultResolutionImage = readText(root, "DefaultVideoResolutionImage", settings.defaultResolutionImage);
            settings.defaultResolutionText = readText(root, "DefaultVideoResolutionText", settings.defaultResolutionText);
            settings.defaultSourceImage = readText(root, "DefaultSourceImage", settings.defaultSourceImage);
            settings.defaultSourceText = readText(root, "DefaultSourceText", settings.defaultSourceText);
            settings.defaultAdmissionPrice = readText(root, "StandardAdmissionPrice", settings.defaultAdmissionPrice);
            settings.defaultAdmissionText = readText(root, "StandardAdmission", settings.defaultAdmissionText);
            settings.defaultSeatingText = readText(root, "StandardSeating", settings.defaultSeatingText);
            return settings;
        }

        /// <summary>
        /// Reads colors.xml as saveColorSchemes writes it, in file order. Colours are read back
        /// with ColorTranslator.FromHtml, so both names and #RRGGBB are taken.
        /// </summary>
        public static List<ColorScheme> importColorSchemes(string filename)
        {
            // A file with no matching elements gives an empty list, not an exception.
            List<ColorScheme> schemes = new List<ColorScheme>();
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);

            // The element name keeps the writer's spelling.
            foreach (XmlNode node in doc.SelectNodes("ColorSchemes/ColorSceme"))
            {
                // Each scheme starts new, so a colour absent from its element keeps the
                // ColorScheme default.
                ColorScheme scheme = new ColorScheme();
                scheme.name = readText(node, "Name", scheme.name);
                scheme.primaryGradientColor1 = readColor(node, "PrimaryGradientColor1", scheme.primaryGradientColor1);
                scheme.primaryGradientColor2 = readColor(node, "PrimaryGradientColor2", scheme.primaryGradientColor2);
                scheme.secondaryGradientColor1 = readColor(node, "SecondaryGradientColor1", scheme.secondaryGradientColor1);
                scheme.secondaryGradientColor2 = readColor(node, "SecondaryGradientColor2", scheme.secondaryGradientColor2);
                scheme.primaryTextColor = readColor(node, "PrimaryTextColor", scheme.primaryTextColor);
                scheme.secondaryTextColor = readColor(node, "SecondaryTextColor", scheme.secondaryTextColor);
                scheme.primaryBoarderColor = readColor(node, "PrimaryBoarderColor", scheme.primaryBoarderColor);
                scheme.secondaryBoarderColor = readColor(node, "SecondaryBoarderColor", scheme.secondaryBoarderColor);
                schemes.Add(scheme);
            }
            return schemes;
        }

        /// <summary>
        /// Draws the layout at scale into a new bitmap, element by element in zorder order. The
        /// elements whose indexes are in selected get an outline, as in a designer.
        /// </summary>
        public static Bitmap createTicket(TicketLayout layout, double scale, List<int> selected)
        {
            // The bitmap size is the layout size times scale, truncated; for example, 200 by 100
            // at scale 1.5 gives 300 by 150 pixels. A result of zero in either direction makes the
            // Bitmap constructor throw.
            Bitmap ticket = new Bitmap((int)(layout.width * scale), (int)(layout.height * scale));
            using (Graphics g = Graphics.FromImage(ticket))
            {
                // This setting smooths the fills and outlines only; the text bitmap gets its own
                // hint in drawText.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // OrderBy is stable, so elements with equal zorder are drawn in list order, and
                // the later one lies on top.
                foreach (TicketElement element in layout.elements.OrderBy(el => el.zorder))
                {
                    // Each component is truncated on its own; for example, xpos 10 and width 15 at
                    // scale 1.5 give X 15 and Width 22.
                    Rectangle area = new Rectangle((int)(element.xpos * scale), (int)(element.ypos * scale), (int)(element.width * scale), (int)(element.height * scale));
                    // Both gradient ends are faded by the same gradientTransparency. An area with
                    // zero width or height makes the LinearGradientBrush constructor throw.
                    using (LinearGradientBrush fill = new LinearGradientBrush(area, withOpacity(element.gradientColor1, element.gradientTransparency), withOpacity(element.gradientColor2, element.gradientTransparency), element.gradientdirection))
                    {
                        g.FillRectangle(fill, area);
                    }
                    // File.Exists is false for a missing or unset path, so such an element just
                    // gets no image.
                    if (File.Exists(element.imageFile))
                    {
                        drawImage(g, element, area);
                    }
                    // Text is drawn after the image, so it lies over it, and the border comes last
                    // over both.
                    drawText(g, element, area, scale);
                    drawBorder(g, element, area, scale);
                }
                // The indexes refer to positions in layout.elements, not to zorder; one out of
                // range throws ArgumentOutOfRangeException.
                foreach (int index in selected)
                {
                    TicketElement element = layout.elements[index];
                    using (Pen outline = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                    {
                        // DrawRectangle covers width + 1 pixels, so the minus 1 keeps the outline
                        // inside the element's area.
                        g.DrawRectangle(outline, (int)(element.xpos * scale), (int)(element.ypos * scale), (int)(element.width * scale) - 1, (int)(element.height * scale) - 1);
                    }
                }
            }
            // The caller owns the bitmap and must dispose it.
            return ticket;
        }

        private static void drawImage(Graphics g, TicketElement element, Rectangle area)
        {
            // A Bitmap loaded from a path keeps the file locked until it is disposed, which the
            // using does.
            using (Bitmap picture = new Bitmap(element.imageFile))
            {
                // The image is rotated before it is measured, so the fit below uses the turned
                // size; a 90-degree turn swaps Width and Height.
                picture.RotateFlip(element.imageRotation);
                // The image keeps its aspect and is fitted into the element, then aligned in it.
                double fit = System.Math.Min((double)area.Width / picture.Width, (double)area.Height / picture.Height);
                // For example, an area of 100 by 50 and a picture of 200 by 200 give fit =
                // min(0.5, 0.25) = 0.25, so the picture is drawn at 50 by 50. Centred, it is
                // offset by (100 - 50) / 2 = 25.
                int width = (int)(picture.Width * fit);
                int height = (int)(picture.Height * fit);
                int x = area.X + offset(element.imageHorizontalAlignment, area.Width - width);
                int y = area.Y + offset(element.imageVerticalAlignment, area.Height - height);

                // A new ColorMatrix is the identity. Matrix33 scales each pixel's alpha: 1 leaves
                // the image as it is, and 0.5 draws it half see-through.
                ColorMatrix opacity = new ColorMatrix();
                opacity.Matrix33 = element.imageTransparency;
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(opacity);
                    g.DrawImage(picture, new Rectangle(x, y, width, height), 0, 0, picture.Width, picture.Height, GraphicsUnit.Pixel, attributes);
                }
            }
        }

        /// <summary>
        /// The text is drawn upright into its own bitmap, which is then turned by textRotation
        /// and laid into the element.
        /// </summary>
        private static void drawText(Graphics g, TicketElement element, Rectangle area, double scale)
        {
            // The listed flags are ORed together; an empty list leaves Regular.
            FontStyle style = FontStyle.Regular;
            foreach (FontStyle entry in element.textStyle)
            {
                style |= entry;
            }
            // The odd RotateFlipType values turn by 90 or 270 degrees, which swaps width and height.
            bool turned = ((int)element.textRotation & 1) == 1;
            // The text bitmap is laid out in the text's own upright direction. For example, a 40
            // by 120 area turned by 90 degrees gets a 120 by 40 bitmap, whose text runs along the
            // 120 pixels and ends up 40 by 120 after RotateFlip.
            using (Bitmap text = turned ? new Bitmap(area.Height, area.Width) : new Bitmap(area.Width, area.Height))
            {
                using (Graphics tg = Graphics.FromImage(text))
                using (Font font = new Font(element.textFont, (float)(element.textSize * scale), style))
                using (SolidBrush brush = new SolidBrush(withOpacity(element.textColor, element.textTransparency)))
                using (StringFormat format = new StringFormat())
                {
                    // tg is a separate Graphics and takes no settings from g, so the text hint is
                    // set here.
                    tg.TextRenderingHint = TextRenderingHint.AntiAlias;
                    format.Alignment = alignment(element.textHorizontalAlignment);
                    format.LineAlignment = alignment(element.textVerticalAlignment);
                    // The alignment is relative to the upright text. For example, Top in an
                    // element turned by 90 degrees ends up along one side of the area.
                    tg.DrawString(element.textString, font, brush, new RectangleF(0, 0, text.Width, text.Height), format);
                }
                // After this turn the bitmap has the area's size, so the DrawImage below copies it
                // without stretching.
                text.RotateFlip(element.textRotation);
                g.DrawImage(text, area);
            }
        }

        private static void drawBorder(Graphics g, TicketElement element, Rectangle area, double scale)
        {
            // Thickness is scaled and truncated; for example, 1 at scale 0.5 gives 0, and that
            // side draws nothing.
            int thickness = (int)(element.boarderThickness * scale);
            using (SolidBrush brush = new SolidBrush(element.boarderColor))
            {
                // The side names must match exactly in case; any other name is skipped. Adjacent
                // sides overlap at their shared corner.
                foreach (string side in element.boarderSides)
                {
                    switch (side)
                    {
                        case "Top":
                            g.FillRectangle(brush, area.X, area.Y, area.Width, thickness);
                            break;
                        case "Bottom":
                            // Bottom and Right are drawn inside the area, ending at its last
                            // pixel, so the border never grows the element.
                            g.FillRectangle(brush, area.X, area.Bottom - thickness, area.Width, thickness);
                            break;
                        case "Left":
                            g.FillRectangle(brush, area.X, area.Y, thickness, area.Height);
                            break;
                        case "Right":
                            g.FillRectangle(brush, area.Right - thickness, area.Y, thickness, area.Height);
                            break;
                    }
                }
            }
        }

        private static Color withOpacity(Color color, float opacity)
        {
            // The RGB values are kept and only alpha is scaled, truncated; for example, A 255 at
            // opacity 0.5 gives 127. Opacity must stay between 0 and 1, since an alpha above 255
            // makes FromArgb throw.
            return Color.FromArgb((int)(color.A * opacity), color);
        }

        /// <summary>
        /// Left and Top align to the start, Right and Bottom to the end, anything else centres.
        /// </summary>
        private static StringAlignment alignment(string name)
        {
            // Matching is case-sensitive, and null or an unknown name falls through to centre.
            switch (name)
            {
                case "Left":
                case "Top":
                    return StringAlignment.Near;
                case "Right":
                case "Bottom":
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Center;
            }
        }

        private static int offset(string name, int room)
        {
            StringAlignment align = alignment(name);
            // The offset is the share of the free room that comes before the content. For example,
            // room 51 centred gives 25, because the division is an integer one.
            return align == StringAlignment.Near ? 0 : align == StringAlignment.Far ? room : room / 2;
        }

        private static string readText(XmlNode parent, string name, string fallback)
        {
            XmlNode node = parent.SelectSingleNode(name);
            // An element that is present but empty gives its own empty text, not the fallback.
            return node == null ? fallback : node.InnerText;
        }

        private static Color readColor(XmlNode parent, string name, Color fallback)
        {
            XmlNode node = parent.SelectSingleNode(name);
            // FromHtml throws on text it cannot read as a colour name or #RRGGBB value.
            return node == null ? fallback : ColorTranslator.FromHtml(node.InnerText);
        }
    }
}
