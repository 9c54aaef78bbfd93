/*
 * Checks TicketGenerator's drawing of a layout into a bitmap and its reading of the settings and
 * colour-scheme XML files. The drawing tests build a 100 by 100 layout through sample and test
 * chosen pixels of the result, so a change to scaling, gradient direction or draw order shows up
 * here. The import tests write XML to a temporary file, parse it, and check both the mapped values
 * and the defaults kept for absent elements.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TicketPrinter;
using Xunit;

namespace HomeTheater.Tests
{
    public class TicketGeneratorTests
    {
        /// <summary>
        /// The colour-scheme preview as SettingsWindow builds it.
        /// </summary>
        private static TicketLayout sample(Color gradient1, Color gradient2, Color text, Color border)
        {
            // One element covers the whole tile, so every pixel of the result belongs to it.
            TicketLayout tile = new TicketLayout();
            tile.height = 100;
            tile.width = 100;
            TicketElement element = new TicketElement("Sample");
            element.height = 100;
            element.width = 100;
            element.boarderColor = border;
            // A border on all four sides lets the test check both the left and bottom edges.
            element.boarderSides = new List<string> { "Top", "Left", "Right", "Bottom" };
            element.boarderThickness = 5;
            element.gradientColor1 = gradient1;
            element.gradientColor2 = gradient2;
            element.gradientTransparency = 1;
            element.textColor = text;
            element.textTransparency = 1;
            element.textString = "Sample";
            tile.elements.Add(element);
            return tile;
        }

        [Fact]
        public void createTicketDrawsThePreview()
        {
            // A scale of 2.0 turns the 100 by 100 layout into a 200 by 200 bitmap.
            Bitmap ticket = TicketGenerator.createTicket(sample(Color.White, Color.Black, Color.Blue, Color.Red), 2.0, new List<int>());

            Assert.Equal(200, ticket.Width);
            Assert.Equal(200, ticket.Height);
            // x 0 and y 199 are the outermost left and bottom pixels, which lie inside the border
            // however it is scaled.
            Assert.Equal(Color.Red.ToArgb(), ticket.GetPixel(0, 100).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), ticket.GetPixel(100, 199).ToArgb());
            // Pixels just inside the left and right edges are near white and near black. This
            // shows the gradient runs from gradientColor1 on the left to gradientColor2 on the
            // right.
            Assert.True(ticket.GetPixel(12, 20).GetBrightness() > 0.9);
            Assert.True(ticket.GetPixel(187, 20).GetBrightness() < 0.1);
            // Counts pixels in the middle band whose blue exceeds red by more than 60. Blue text
            // (0, 0, 255) counts, while grey gradient pixels such as (128, 128, 128) and the red
            // border do not.
            int textPixels = 0;
            for (int x = 20; x < 180; x++)
            {
                for (int y = 80; y < 120; y++)
                {
                    Color pixel = ticket.GetPixel(x, y);
                    textPixels += pixel.B > pixel.R + 60 ? 1 : 0;
                }
            }
            Assert.True(textPixels > 100, textPixels + " text pixels");
        }

        [Fact]
        public void createTicketDrawsTheHigherZorderOnTop()
        {
            // White fills make the green of the upper element easy to tell apart.
            TicketLayout layout = sample(Color.White, Color.White, Color.Blue, Color.Red);
            TicketElement under = layout.elements[0];
            TicketElement over = new TicketElement("Over");
            over.zorder = 1;
            over.gradientColor1 = Color.Green;
            over.gradientColor2 = Color.Green;
            // With no border and no text, the centre pixel can only show this element's fill.
            over.boarderSides.Clear();
            over.textString = "";
            // Inserted first, it would be drawn first and covered if list order decided. Only its
            // higher zorder puts it on top.
            layout.elements.Insert(0, over);
            under.zorder = 0;

            Bitmap ticket = TicketGenerator.createTicket(layout, 1.0, new List<int>());

            Assert.Equal(Color.Green.ToArgb(), ticket.GetPixel(50, 50).ToArgb());
        }

        [Fact]
        public void importSettingsReadsWhatTheDialogWrites()
        {
            string file = Path.GetTempFileName();
            // Concatenating 12.5m uses the current culture, so the file holds 12,5 under a
            // comma-decimal culture. importSettings must parse with that same culture for the
            // assert below to hold.
            File.WriteAllText(file, "<Settings>\r\n  <DefaultLayout>C:\\tickets\\main.ticx</DefaultLayout>\r\n  <LastUsedLayout></LastUsedLayout>\r\n  <PrinterName></PrinterName>\r\n"
                + "  <PrintWidth>" + 12.5m + "</PrintWidth>\r\n  <PrintHeight>4</PrintHeight>\r\n  <MaintainPrintAspect>False</MaintainPrintAspect>\r\n"
                + "  <PrintGap>2</PrintGap>\r\n  <PrintQuantity>3</PrintQuantity>\r\n  <TicketNumber>1200</TicketNumber>\r\n  <TheaterName>Den</TheaterName>\r\n"
                + "  <TheaterAddress>1 Main St</TheaterAddress>\r\n  <TheaterLogoImage>logo.png</TheaterLogoImage>\r\n  <DefaultAudioFormatImage>atmos.png</DefaultAudioFormatImage>\r\n"
                + "  <DefaultAudioFormatText>Atmos</DefaultAudioFormatText>\r\n  <DefaultVideoResolutionImage>4k.png</DefaultVideoResolutionImage>\r\n"
                + "  <DefaultVideoResolutionText>2160p</DefaultVideoResolutionText>\r\n  <DefaultSourceImage>uhd.png</DefaultSourceImage>\r\n"
                + "  <DefaultSourceText>UHD disc</DefaultSourceText>\r\n  <StandardAdmissionPrice>$5</StandardAdmissionPrice>\r\n  <StandardAdmission>Admit Two</StandardAdmission>\r\n</Settings>");

            Settings settings = TicketGenerator.importSettings(file);

            Assert.Equal("C:\\tickets\\main.ticx", settings.defaultLayout);
            Assert.Equal(12.5m, settings.printWidth);
            Assert.Equal(4m, settings.printHeight);
            Assert.False(settings.maintainPrintAspect);
            Assert.Equal(3, settings.printQuantity);
            // Element names differ from field names: TicketNumber fills lastTicketNumber and
            // StandardAdmission fills defaultAdmissionText.
            Assert.Equal(1200, settings.lastTicketNumber);
            Assert.Equal("1 Main St", settings.defaultTheaterAddress);
            Assert.Equal("logo.png", settings.theaterLogoImagePath);
            Assert.Equal("Atmos", settings.defaultAudioText);
            Assert.Equal("4k.png", settings.defaultResolutionImage);
            Assert.Equal("UHD disc", settings.defaultSourceText);
            Assert.Equal("$5", settings.defaultAdmissionPrice);
            Assert.Equal("Admit Two", settings.defaultAdmissionText);
            // StandardSeating is missing, so the default stays.
            Assert.Equal("No Reserved Seating", settings.defaultSeatingText);
        }

        [Fact]
        public void importColorSchemesReadsWhatTheDialogWrites()
        {
            string file = Path.GetTempFileName();
            // The element name ColorSceme is spelled as importColorSchemes reads it. Colours
            // appear both as names and as #RRGGBB hex.
            File.WriteAllText(file, "<ColorSchemes>\r\n  <ColorSceme>\r\n    <Name>Default Color Scheme</Name>\r\n    <PrimaryGradientColor1>White</PrimaryGradientColor1>\r\n"
                + "    <PrimaryGradientColor2>LightGrey</PrimaryGradientColor2>\r\n    <SecondaryGradientColor1>#1E90FF</SecondaryGradientColor1>\r\n"
                + "    <SecondaryGradientColor2>DarkBlue</SecondaryGradientColor2>\r\n    <SecondaryTextColor>LightGrey</SecondaryTextColor>\r\n"
                + "    <PrimaryBoarderColor>Blue</PrimaryBoarderColor>\r\n    <SecondaryBoarderColor>#102030</SecondaryBoarderColor>\r\n  </ColorSceme>\r\n"
                + "  <ColorSceme>\r\n    <Name>Second</Name>\r\n  </ColorSceme>\r\n</ColorSchemes>");

            List<ColorScheme> schemes = TicketGenerator.importColorSchemes(file);

            // A scheme holding only a Name still yields an entry.
            Assert.Equal(2, schemes.Count);
            Assert.Equal("Default Color Scheme", schemes[0].name);
            // Colours are compared through ToArgb because a named Color and one from FromArgb are
            // unequal under Color.Equals, even with the same channels.
            Assert.Equal(Color.White.ToArgb(), schemes[0].primaryGradientColor1.ToArgb());
            Assert.Equal(Color.LightGray.ToArgb(), schemes[0].primaryGradientColor2.ToArgb());
            Assert.Equal(Color.FromArgb(0x1E, 0x90, 0xFF).ToArgb(), schemes[0].secondaryGradientColor1.ToArgb());
            Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), schemes[0].secondaryBoarderColor.ToArgb());
            // PrimaryTextColor is missing, so the default stays.
            Assert.Equal(Color.Black.ToArgb(), schemes[0].primaryTextColor.ToArgb());
            Assert.Equal("Second", schemes[1].name);
        }
    }
}
