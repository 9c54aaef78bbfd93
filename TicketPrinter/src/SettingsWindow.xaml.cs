/*
 * Runs the settings dialog. It loads saved settings and color schemes from two XML files in a
 * per-user local application data folder, shows them in text boxes, up-downs and color pickers,
 * and writes both files back on Save. Each ColorScheme object is kept in the Tag of its list box
 * item, so the pickers edit the selected scheme in place, and Save writes the list box items, not
 * the colorSchemes list. Image path text boxes copy their text into the shared Settings object and
 * refresh a preview on every change. Scheme samples come from TicketGenerator drawing a
 * one-element 100 by 100 layout, which is then turned into a WPF image through an in-memory PNG.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;
using System.Xml;
using System.IO;
using System.Drawing.Printing;
using Xceed.Wpf.Toolkit.Primitives;
using System.Drawing;
using System.Drawing.Text;
using System.IO.Compression;
using Xceed.Wpf.Toolkit.Core.Utilities;
using Microsoft.Win32;
using Application = System.Windows.Forms.Application;

namespace TicketPrinter
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Holds the schemes read at startup, or one default scheme when colors.xml is missing. New
        /// schemes are also appended here, but Save builds its list from the list box items
        /// instead.
        /// </summary>
        List<ColorScheme> colorSchemes = new List<ColorScheme>();

        /// <summary>
        /// Holds the LastUsedLayout value read at load. No control in this dialog edits it, so Save
        /// writes it back unchanged.
        /// </summary>
        string lastUsedLayout = "";

        /// <summary>
        /// Folder holding settings.xml and colors.xml. It is set once in the constructor, under the
        /// user's local application data folder.
        /// </summary>
        string docDir = "";

        /// <summary>
        /// Holds the settings as loaded. The image-path handlers and the layout browse button write
        /// into it, and Save uses its print values only as fallbacks when an up-down is empty.
        /// </summary>
        Settings settings =new Settings();

        /// <summary>
        /// Controls exist only after InitializeComponent, so loading and populating come after it.
        /// Settings are filled into the controls before the schemes, and each step raises the
        /// controls' change handlers.
        /// </summary>
        public SettingsWindow()
        {                      

            InitializeComponent();

            //get doc dir
            docDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SYSALIX_TicketMaker");
            // CreateDirectory does nothing when the folder already exists, so it runs on every
            // open and gives later saves a folder to write into.
            Directory.CreateDirectory(docDir);

            //import priors
            if (File.Exists(System.IO.Path.Combine(docDir, "settings.xml")))
            {
              // Replaces the field initializer's Settings with the values read from the saved
              // file.
              settings =  TicketGenerator.importSettings(System.IO.Path.Combine(docDir, "settings.xml"));
            }
            else
            {
                settings = new Settings();
            }
            
            if (File.Exists(System.IO.Path.Combine(docDir, "colors.xml")))
            {
                colorSchemes = TicketGenerator.importColorSchemes(System.IO.Path.Combine(docDir, "colors.xml"));
            }
            else
            {
                // Without colors.xml the list starts with one built-in scheme, so a first run has
                // a scheme to show and edit.
                colorSchemes = new List<ColorScheme>();
                // The color arguments follow the ColorScheme constructor's parameter order.
                // addNewColorScheme uses the same colors under a different name.
                ColorScheme defaultScheme = new ColorScheme(System.Guid.Empty.ToString(), "Default Color Scheme", System.Drawing.Color.White, System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.DarkBlue, System.Drawing.Color.Blue, System.Drawing.Color.Blue, System.Drawing.Color.LightGray, System.Drawing.Color.LightGray);
                colorSchemes.Add(defaultScheme);
            }
            // Filling the controls raises their change handlers. At this point the image path
            // boxes store their paths in settings and load their previews.
            populateSettings(settings);
            Console.WriteLine("Imported Settings and Colors.");
            // Selecting the first item inside populateColorSchemes loads that scheme into the
            // pickers and sample images.
            populateColorSchemes(colorSchemes);
        }
        #region Color Schemes
        /// <summary>
        /// Each list item shows the scheme name and keeps the ColorScheme object itself in Tag, so
        /// later edits through the selected item change that same object. Selecting index 0 raises
        /// SelectionChanged, which fills the pickers. With an empty list nothing is selected and
        /// the pickers keep whatever they already show.
        /// </summary>
        private void populateColorSchemes(List<ColorScheme> colors)
        {
            foreach( ColorScheme color in colors)
            {
                ListBoxItem li = new ListBoxItem();
                li.Content = color.name;
                li.Tag = color;
                colorSchemesListBox.Items.Add(li);

            }

            if(colorSchemesListBox.Items.Count > 0)
            {
                colorSchemesListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies each loaded value into its control. Setting Text on the four image path boxes
        /// raises their TextChanged handlers, which write the path back into settings and load a
        /// preview. lastUsedLayout has no control and is only kept in the field.
        /// </summary>
        private void populateSettings(Settings setting)
        {
            textBoxDefaultAdmission.Text = setting.defaultAdmissionText;
            textBoxDefaultPrice.Text = setting.defaultAdmissionPrice;
            textBoxDefaultSeating.Text = setting.defaultSeatingText;
            textBoxDefaultTheaterAddress.Text = setting.defaultTheaterAddress;
            textBoxDefaultTheaterLogoImage.Text = setting.theaterLogoImagePath;
            textBoxDefaultTheaterName.Text = setting.defaultTheaterName;
            textBoxDefaultVideoText.Text = setting.defaultResolutionText;
            textBoxDefaultVideoImage.Text = setting.defaultResolutionImage;
            textBoxDefaultAudioText.Text = setting.defaultAudioText;
            textBoxDefaultAudioImage.Text = setting.defaultAudioImage;
            lastTicketNumber.Value = setting.lastTicketNumber;
            lastUsedLayout = setting.lastUsedLayout;
            textBoxDefaultSourceText.Text = setting.defaultSourceText;
            textBoxDefaultSourceImage.Text = setting.defaultSourceImage;
            textBoxDefaultLayout.Text = setting.defaultLayout;
            ticketHeight.Value = setting.printHeight;
            ticketWidth.Value = setting.printWidth;
            ticketQty.Value = setting.printQuantity;
            ticketGap.Value = setting.printGap;
            // When this turns the box on, the Checked handler disables the height up-down to
            // match.
            checkBoxMaintainRatio.IsChecked = setting.maintainPrintAspect;
        }


        /// <summary>
        /// False reports a cancel to the caller of ShowDialog. No file is written by this handler.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Collects the schemes in list box order, so deleted schemes drop out and added ones are
        /// kept, then writes both files.
        /// </summary>
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {

            List<ColorScheme> colorSchemeList = new List<ColorScheme>();

            foreach (ListBoxItem li in this.colorSchemesListBox.Items)
            {
                colorSchemeList.Add((ColorScheme)li.Tag);
            }
            // Both writes are attempted in turn even when the first one fails, and each failure
            // shows its own message.
            bool colorsSaved = saveColorSchemes(System.IO.Path.Combine(docDir, "colors.xml"), colorSchemeList);
            bool settingsSaved = saveTheaterInfo(System.IO.Path.Combine(docDir, "settings.xml"), settings);
            // True tells the caller of ShowDialog that both files were written from this dialog.
            // After a failure the dialog stays open, so Save can be tried again.
            if (colorsSaved && settingsSaved)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Builds a new document from scratch and overwrites the file, so the file holds exactly
        /// the schemes passed in, with one element per scheme. Colors are written with
        /// ColorTranslator.ToHtml, which gives #RRGGBB hex for unnamed colors. For example, RGB
        /// 0,0,255 built with FromArgb becomes #0000FF. Any exception, such as a failed write, is
        /// shown to the user and turned into false.
        /// </summary>
        private bool saveColorSchemes(string filename, List<ColorScheme> colors)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "ColorSchemes", null));

                // SelectSingleNode finds the root element that was just appended, so each scheme
                // is added under it.
                XmlNode root = doc.SelectSingleNode("ColorSchemes");
                foreach (ColorScheme color in colors)
                {
                    // Children go in a fixed order: Name, the four gradient colors, the two text
                    // colors, then the two border colors.
                    XmlNode colorScheme = doc.CreateNode(XmlNodeType.Element, "ColorSceme", null);
                    XmlNode name = doc.CreateNode(XmlNodeType.Element, "Name", null);
                    name.InnerText = color.name;
                    colorScheme.AppendChild(name);

                    XmlNode primaryGradientColor1 = doc.CreateNode(XmlNodeType.Element, "PrimaryGradientColor1", null);

                    primaryGradientColor1.InnerText = System.Drawing.ColorTranslator.ToHtml(color.primaryGradientColor1);


                    colorScheme.AppendChild(primaryGradientColor1);

                    XmlNode primaryGradientColor2 = doc.CreateNode(XmlNodeType.Element, "PrimaryGradientColor2", null);

                    primaryGradientColor2.InnerText = System.Drawing.ColorTranslator.ToHtml(color.primaryGradientColor2);


                    colorScheme.AppendChild(primaryGradientColor2);

                    XmlNode secondaryGradientColor1 = doc.CreateNode(XmlNodeType.Element, "SecondaryGradientColor1", null);

                    secondaryGradientColor1.InnerText = System.Drawing.ColorTranslator.ToHtml(color.secondaryGradientColor1);


                    colorScheme.AppendChild(secondaryGradientColor1);

                    XmlNode secondaryGradientColor2 = doc.CreateNode(XmlNodeType.Element, "SecondaryGradientColor2", null);

                    secondaryGradientColor2.InnerText = System.Drawing.ColorTranslator.ToHtml(color.secondaryGradientColor2);

                    colorScheme.AppendChild(secondaryGradientColor2);

                    XmlNode primaryTextColor = doc.CreateNode(XmlNodeType.Element, "PrimaryTextColor", null);

                    primaryTextColor.InnerText = System.Drawing.ColorTranslator.ToHtml(color.primaryTextColor);


                    colorScheme.AppendChild(primaryTextColor);

                    XmlNode secondaryTextColor = doc.CreateNode(XmlNodeType.Element, "SecondaryTextColor", null);

                    secondaryTextColor.InnerText = System.Drawing.ColorTranslator.ToHtml(color.secondaryTextColor);

                    colorScheme.AppendChild(secondaryTextColor);

                    XmlNode primaryBoarderColor = doc.CreateNode(XmlNodeType.Element, "PrimaryBoarderColor", null);

                    primaryBoarderColor.InnerText = System.Drawing.ColorTranslator.ToHtml(color.primaryBoarderColor);

                    colorScheme.AppendChild(primaryBoarderColor);

                    XmlNode secondaryBoarderColor = doc.CreateNode(XmlNodeType.Element, "SecondaryBoarderColor", null);

                    secondaryBoarderColor.InnerText = System.Drawing.ColorTranslator.ToHtml(color.secondaryBoarderColor);

                    colorScheme.AppendChild(secondaryBoarderColor);



                    root.AppendChild(colorScheme);
                }

                // Saving replaces any existing file. An exception here is caught below, so Save
                // returns false and the dialog stays open.
                doc.Save(filename);
                return true;
            }

            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Could not save " + filename + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one flat Settings element. Its children come mostly from the controls, not from
        /// the setting argument, which only supplies fallbacks for empty numeric up-downs. Like
        /// saveColorSchemes, it rebuilds and overwrites the whole file and reports failure with a
        /// message box and false.
        /// </summary>
        private bool saveTheaterInfo(string filename, Settings setting)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "Settings", null));

                XmlNode root = doc.SelectSingleNode("Settings");


                XmlNode defaultLayout = doc.CreateNode(XmlNodeType.Element, "DefaultLayout", null);
                // The layout path comes from the text box, which the layout browse button fills.
                defaultLayout.InnerText = this.textBoxDefaultLayout.Text;
                root.AppendChild(defaultLayout);


                XmlNode lastUsedLayout = doc.CreateNode(XmlNodeType.Element, "LastUsedLayout", null);
                // The this. prefix is needed because the local XmlNode named lastUsedLayout hides
                // the field. The field's string is written unchanged.
                lastUsedLayout.InnerText = this.lastUsedLayout.ToString();
                root.AppendChild(lastUsedLayout);

                XmlNode printerName = doc.CreateNode(XmlNodeType.Element, "PrinterName", null);
                // PrinterName is written empty on every save, because this dialog has no printer
                // control.
                printerName.InnerText = "";
                root.AppendChild(printerName);

                XmlNode printWidth = doc.CreateNode(XmlNodeType.Element, "PrintWidth", null);
                // Values are written with the current culture's decimal format.
                // An empty up-down writes the value the dialog was opened with.
                printWidth.InnerText = (ticketWidth.Value ?? setting.printWidth).ToString();
                root.AppendChild(printWidth);

                XmlNode printHeight = doc.CreateNode(XmlNodeType.Element, "PrintHeight", null);
                printHeight.InnerText = (ticketHeight.Value ?? setting.printHeight).ToString();
                root.AppendChild(printHeight);

                XmlNode printMaintainRatio = doc.CreateNode(XmlNodeType.Element, "MaintainPrintAspect", null);
                // IsChecked is a nullable bool, so this writes "True" or "False", or an empty
                // string if the box is indeterminate.
                printMaintainRatio.InnerText = checkBoxMaintainRatio.IsChecked.ToString();
                root.AppendChild(printMaintainRatio);

                XmlNode printGap = doc.CreateNode(XmlNodeType.Element, "PrintGap", null);
                printGap.InnerText = (ticketGap.Value ?? setting.printGap).ToString();
                root.AppendChild(printGap);

                XmlNode printQty = doc.CreateNode(XmlNodeType.Element, "PrintQuantity", null);
                printQty.InnerText = (ticketQty.Value ?? setting.printQuantity).ToString();
                root.AppendChild(printQty);

                XmlNode ticketNumber = doc.CreateNode(XmlNodeType.Element, "TicketNumber", null);
                // For example, an up-down showing 42 writes "42", and an empty one writes the
                // ticket number the dialog was loaded with.
                ticketNumber.InnerText = (lastTicketNumber.Value ?? setting.lastTicketNumber).ToString();
                root.AppendChild(ticketNumber);

                XmlNode theaterName = doc.CreateNode(XmlNodeType.Element, "TheaterName", null);
                // The remaining text fields are written exactly as typed, with no trimming or
                // checks.
                theaterName.InnerText = this.textBoxDefaultTheaterName.Text;
                root.AppendChild(theaterName);

                XmlNode theaterAddr = doc.CreateNode(XmlNodeType.Element, "TheaterAddress", null);
                theaterAddr.InnerText = this.textBoxDefaultTheaterAddress.Text;
                root.AppendChild(theaterAddr);

                XmlNode logoImage = doc.CreateNode(XmlNodeType.Element, "TheaterLogoImage", null);
                logoImage.InnerText = this.textBoxDefaultTheaterLogoImage.Text;
                root.AppendChild(logoImage);

                XmlNode audioImage = doc.CreateNode(XmlNodeType.Element, "DefaultAudioFormatImage", null);
                audioImage.InnerText = this.textBoxDefaultAudioImage.Text;
                root.AppendChild(audioImage);

                XmlNode audioText = doc.CreateNode(XmlNodeType.Element, "DefaultAudioFormatText", null);
                audioText.InnerText = this.textBoxDefaultAudioText.Text;
                root.AppendChild(audioText);

                XmlNode videoImage = doc.CreateNode(XmlNodeType.Element, "DefaultVideoResolutionImage", null);
                videoImage.InnerText = this.textBoxDefaultVideoImage.Text;
                root.AppendChild(videoImage);

                XmlNode videoText = doc.CreateNode(XmlNodeType.Element, "DefaultVideoResolutionText", null);
                videoText.InnerText = this.textBoxDefaultVideoText.Text;
                root.AppendChild(videoText);

                XmlNode sourceImage = doc.CreateNode(XmlNodeType.Element, "DefaultSourceImage", null);
                sourceImage.InnerText = this.textBoxDefaultSourceImage.Text;
                root.AppendChild(sourceImage);

                XmlNode sourceText = doc.CreateNode(XmlNodeType.Element, "DefaultSourceText", null);
                sourceText.InnerText = this.textBoxDefaultSourceText.Text;
                root.AppendChild(sourceText);

                XmlNode price = doc.CreateNode(XmlNodeType.Element, "StandardAdmissionPrice", null);
                price.InnerText = this.textBoxDefaultPrice.Text;
                root.AppendChild(price);

                XmlNode admission = doc.CreateNode(XmlNodeType.Element, "StandardAdmission", null);
                admission.InnerText = this.textBoxDefaultAdmission.Text;
                root.AppendChild(admission);

                XmlNode seating = doc.CreateNode(XmlNodeType.Element, "StandardSeating", null);
                seating.InnerText = this.textBoxDefaultSeating.Text;
                root.AppendChild(seating);

                doc.Save(filename);
                return true;
            }

            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Could not save " + filename + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// SelectedItem can be null while nothing is selected, so the pickers are refreshed only
        /// when a scheme is actually selected.
        /// </summary>
        private void colorSchemesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(colorSchemesListBox.SelectedItem != null)
            {
                populateColorDetails((ColorScheme)((ListBoxItem)colorSchemesListBox.SelectedItem).Tag);
            }
        }

        /// <summary>
        /// Converts each System.Drawing color to a WPF color with FromRgb, which drops alpha, so
        /// the pickers show opaque colors. Each SelectedColor assignment can raise that picker's
        /// SelectedColorChanged handler, which writes the RGB back into the same selected scheme
        /// and redraws its sample. The two samples are then drawn once more here, and the name box
        /// is set last, its handler renaming the item to the same name.
        /// </summary>
        private void populateColorDetails(ColorScheme colorscheme)
        {
            this.primaryTextColor.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.primaryTextColor.R, colorscheme.primaryTextColor.G, colorscheme.primaryTextColor.B);
            this.secondaryTextColor.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.secondaryTextColor.R, colorscheme.secondaryTextColor.G, colorscheme.secondaryTextColor.B);
            this.primaryBoarderColor.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.primaryBoarderColor.R, colorscheme.primaryBoarderColor.G, colorscheme.primaryBoarderColor.B);
            this.secondaryBoarderColor.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.secondaryBoarderColor.R, colorscheme.secondaryBoarderColor.G, colorscheme.secondaryBoarderColor.B);
            this.primaryGradient1.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.primaryGradientColor1.R, colorscheme.primaryGradientColor1.G, colorscheme.primaryGradientColor1.B);
            this.primaryGradient2.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.primaryGradientColor2.R, colorscheme.primaryGradientColor2.G, colorscheme.primaryGradientColor2.B);
            this.secondaryGradient1.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.secondaryGradientColor1.R, colorscheme.secondaryGradientColor1.G, colorscheme.secondaryGradientColor1.B);
            this.secondaryGradient2.SelectedColor = System.Windows.Media.Color.FromRgb(colorscheme.secondaryGradientColor2.R, colorscheme.secondaryGradientColor2.G, colorscheme.secondaryGradientColor2.B);
            this.primarySampleImage.Source = BitmapToImageSource(makePriarySample(colorscheme));
            this.secondarySampleImage.Source = BitmapToImageSource(makeSecondarySample(colorscheme));
            this.colorSchemeNameTextBox.Text = colorscheme.name;

        }
        #endregion

        /// <summary>
        /// Builds a 100 by 100 layout with one element filling it. The element has a 5-thick border
        /// on all four sides in the primary border color, the primary gradient as fill and the text
        /// Sample in the primary text color. TicketGenerator.createTicket then renders it with 1.0
        /// and an empty list.
        /// </summary>
        private System.Drawing.Bitmap makePriarySample(ColorScheme color)
        {

            //setup
            System.Drawing.Image outImage = new System.Drawing.Bitmap(100, 100);
            
            //layout
            TicketLayout tile = new TicketLayout();
            tile.height = 100;
            tile.width = 100;

            //element
            TicketElement element = new TicketElement("Sample");
            element.height = 100;
            element.width = 100;
            element.boarderColor = color.primaryBoarderColor;
            element.boarderSides = new List<string> { "Top", "Left", "Right", "Bottom" };
            element.boarderThickness = 5;
            element.gradientColor1 = color.primaryGradientColor1;
            element.gradientColor2 = color.primaryGradientColor2;
            element.gradientTransparency = 1;
            element.textColor = color.primaryTextColor;
            element.textTransparency = 1;
            element.textString = "Sample";

            tile.elements.Add(element);

            // The Bitmap made above is released and replaced by the generator's result. The cast
            // below assumes that result is a Bitmap.
            outImage.Dispose();
            outImage = TicketGenerator.createTicket(tile, 1.0, new List<int>());

            return (System.Drawing.Bitmap) outImage;
        }


        /// <summary>
        /// Draws the same sample as makePriarySample but with the scheme's secondary border,
        /// gradient and text colors. A change to the element setup in one method needs the same
        /// change in the other to keep the two previews comparable.
        /// </summary>
        private System.Drawing.Bitmap makeSecondarySample(ColorScheme color)
        {

            //setup
            System.Drawing.Image outImage = new System.Drawing.Bitmap(100, 100);

            //layout
            TicketLayout tile = new TicketLayout();
            tile.height = 100;
            tile.width = 100;

            //element
            TicketElement element = new TicketElement("Sample");
            element.height = 100;
            element.width = 100;
            element.boarderColor = color.secondaryBoarderColor;
            element.boarderSides = new List<string> { "Top", "Left", "Right", "Bottom" };
            element.boarderThickness = 5;
            element.gradientColor1 = color.secondaryGradientColor1;
            element.gradientColor2 = color.secondaryGradientColor2;
            element.gradientTransparency = 1;
            element.textColor = color.secondaryTextColor;
            element.textTransparency = 1;
            element.textString = "Sample";

            tile.elements.Add(element);

            // As in makePriarySample, the placeholder bitmap is released before the generator's
            // image takes its place.
            outImage.Dispose();
            outImage = TicketGenerator.createTicket(tile, 1.0, new List<int>());

            return (System.Drawing.Bitmap)outImage;
        }


        /// <summary>
        /// Removes the currently selected list item, and only while more than one item exists, so
        /// the last scheme always stays. For example, with two schemes one is removed; with one,
        /// the message is shown instead. Selecting index 0 afterwards reloads the pickers from the
        /// first remaining scheme. The removed scheme stays in colorSchemes, but Save reads the
        /// list box, so it is not written.
        /// </summary>
        private void deleteColorScheme(ColorScheme colors)
        {

            if (colorSchemesListBox.Items.Count > 1)
            {
                colorSchemesListBox.Items.Remove(((ListBoxItem)colorSchemesListBox.SelectedItem));
                colorSchemesListBox.SelectedIndex = 0;
            }
            else
            {
                System.Windows.MessageBox.Show("You should have at least one color scheme.");
            }
        }

        /// <summary>
        /// Adds a scheme named New Color Scheme, with the same starting colors as the default
        /// scheme, at the end of the list box. It is not selected, so the user must click it before
        /// the pickers edit it. Several new schemes can share the same name.
        /// </summary>
        private void addNewColorScheme()
        {
            ColorScheme newScheme = new ColorScheme(System.Guid.Empty.ToString(), "New Color Scheme", System.Drawing.Color.White, System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.DarkBlue, System.Drawing.Color.Blue, System.Drawing.Color.Blue, System.Drawing.Color.LightGray, System.Drawing.Color.LightGray);
            colorSchemes.Add(newScheme);
            ListBoxItem li = new ListBoxItem();
            li.Content = newScheme.name;
            li.Tag = newScheme;
            colorSchemesListBox.Items.Add(li);

        }

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF BitmapImage by encoding it as PNG into a memory stream.
        /// CacheOption OnLoad makes EndInit read all the pixels at once, which lets the stream be
        /// disposed when the using block ends. A null bitmap yields an empty, uninitialized
        /// BitmapImage.
        /// </summary>
        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            BitmapImage bitmapimage = new BitmapImage();
            if (bitmap != null)
            {
                using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                {
                    
                    bitmap.Save(memory, ImageFormat.Png);
                    // Rewinds the stream, because Save leaves its position at the end and decoding
                    // reads from the current position.
                    memory.Position = 0;
                    bitmapimage.BeginInit();
                    bitmapimage.StreamSource = memory;
                    bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapimage.EndInit();
                }
                // Every caller passes a bitmap made only for this copy, so it is released here,
                // and an image file that it was read from is no longer held open.
                bitmap.Dispose();
            }
            return bitmapimage;
        }

        /// <summary>
        /// Deletes whichever scheme is selected in the list box.
        /// </summary>
        private void deleteColorSchemeButton_Click(object sender, RoutedEventArgs e)
        {
            deleteColorScheme(null);
        }

        /// <summary>
        /// The new scheme is only appended, so the selection and the pickers stay on the current
        /// scheme.
        /// </summary>
        private void newColorSchemeButton_Click(object sender, RoutedEventArgs e)
        {
            addNewColorScheme();
        }

        /// <summary>
        /// Stores the picked color in the scheme object held in the selected item's Tag, redraws
        /// the primary sample and shares this picker's recent colors with every picker.
        /// Drawing.Color.FromArgb with three arguments sets alpha to 255, so the stored color is
        /// opaque.
        /// </summary>
        private void primaryGradient1_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).primaryGradientColor1 = System.Drawing.Color.FromArgb(this.primaryGradient1.SelectedColor.Value.R, this.primaryGradient1.SelectedColor.Value.G, this.primaryGradient1.SelectedColor.Value.B);

                // The scheme is read back from the Tag, so the sample shows the value just stored.
                this.primarySampleImage.Source = BitmapToImageSource(makePriarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.primaryGradient1.RecentColors);
            }
        }

        /// <summary>
        /// Works like primaryGradient1_SelectedColorChanged, for the second primary gradient color.
        /// </summary>
        private void primaryGradient2_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).primaryGradientColor2 = System.Drawing.Color.FromArgb(this.primaryGradient2.SelectedColor.Value.R, this.primaryGradient2.SelectedColor.Value.G, this.primaryGradient2.SelectedColor.Value.B);

                this.primarySampleImage.Source = BitmapToImageSource(makePriarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.primaryGradient2.RecentColors);
            }
        }

        /// <summary>
        /// Works like primaryGradient1_SelectedColorChanged, for the primary text color.
        /// </summary>
        private void primaryTextColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).primaryTextColor = System.Drawing.Color.FromArgb(this.primaryTextColor.SelectedColor.Value.R, this.primaryTextColor.SelectedColor.Value.G, this.primaryTextColor.SelectedColor.Value.B);

                this.primarySampleImage.Source = BitmapToImageSource(makePriarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.primaryTextColor.RecentColors);
            }
        }

        /// <summary>
        /// Works like primaryGradient1_SelectedColorChanged, for the primary border color.
        /// </summary>
        private void primaryBoarderColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).primaryBoarderColor = System.Drawing.Color.FromArgb(this.primaryBoarderColor.SelectedColor.Value.R, this.primaryBoarderColor.SelectedColor.Value.G, this.primaryBoarderColor.SelectedColor.Value.B);

                this.primarySampleImage.Source = BitmapToImageSource(makePriarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.primaryBoarderColor.RecentColors);
            }
        }

        /// <summary>
        /// Works like the primary handlers, but stores the second secondary gradient color and
        /// redraws the secondary sample.
        /// </summary>
        private void secondaryGradient2_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).secondaryGradientColor2 = System.Drawing.Color.FromArgb(this.secondaryGradient2.SelectedColor.Value.R, this.secondaryGradient2.SelectedColor.Value.G, this.secondaryGradient2.SelectedColor.Value.B);

                this.secondarySampleImage.Source = BitmapToImageSource(makeSecondarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.secondaryGradient2.RecentColors);
            }
        }

        /// <summary>
        /// Works like the other secondary handlers, for the first secondary gradient color.
        /// </summary>
        private void secondaryGradient1_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).secondaryGradientColor1 = System.Drawing.Color.FromArgb(this.secondaryGradient1.SelectedColor.Value.R, this.secondaryGradient1.SelectedColor.Value.G, this.secondaryGradient1.SelectedColor.Value.B);

                this.secondarySampleImage.Source = BitmapToImageSource(makeSecondarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.secondaryGradient1.RecentColors);
            }
        }

        /// <summary>
        /// Works like the other secondary handlers, for the secondary text color.
        /// </summary>
        private void secondaryTextColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).secondaryTextColor = System.Drawing.Color.FromArgb(this.secondaryTextColor.SelectedColor.Value.R, this.secondaryTextColor.SelectedColor.Value.G, this.secondaryTextColor.SelectedColor.Value.B);

                this.secondarySampleImage.Source = BitmapToImageSource(makeSecondarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.secondaryTextColor.RecentColors);
            }
        }

        /// <summary>
        /// Works like the other secondary handlers, for the secondary border color.
        /// </summary>
        private void secondaryBoarderColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).secondaryBoarderColor = System.Drawing.Color.FromArgb(this.secondaryBoarderColor.SelectedColor.Value.R, this.secondaryBoarderColor.SelectedColor.Value.G, this.secondaryBoarderColor.SelectedColor.Value.B);

                this.secondarySampleImage.Source = BitmapToImageSource(makeSecondarySample((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)));

                updateRecentlyUsedColors(this.secondaryBoarderColor.RecentColors);
            }
        }

        /// <summary>
        /// Assigns one collection instance to all eight pickers, so a color used in any picker
        /// appears in every picker's recent list.
        /// </summary>
        private void updateRecentlyUsedColors(ObservableCollection<ColorItem> recent)
        {



            secondaryBoarderColor.RecentColors = recent;
            primaryBoarderColor.RecentColors = recent;
            secondaryTextColor.RecentColors = recent;
            primaryTextColor.RecentColors = recent;
            secondaryGradient1.RecentColors = recent;
            primaryGradient1.RecentColors = recent;
            secondaryGradient2.RecentColors = recent;
            primaryGradient2.RecentColors = recent;
        }

        /// <summary>
        /// Renames both the scheme object and the visible list item as the user types. The saved
        /// name is whatever this text holds, even an empty string.
        /// </summary>
        private void colorSchemeNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (colorSchemesListBox.SelectedItem != null)
            {
                ((ColorScheme)(((ListBoxItem)colorSchemesListBox.SelectedItem).Tag)).name = this.colorSchemeNameTextBox.Text;
                ((ListBoxItem)colorSchemesListBox.SelectedItem).Content = this.colorSchemeNameTextBox.Text;
            }
        }


        /// <summary>
        /// A cancelled dialog returns an empty string, so the text box, and with it the setting and
        /// the preview, stays unchanged.
        /// </summary>
        private void buttonSourceBrowse_Click(object sender, RoutedEventArgs e)
        {
            string filename = browseForImageFile();

            if (!string.IsNullOrEmpty(filename))
            {
                this.textBoxDefaultSourceImage.Text = filename;
            }
        }

        private void buttonVideoBrowse_Click(object sender, RoutedEventArgs e)
        {
            string filename = browseForImageFile();

            if (!string.IsNullOrEmpty(filename))
            {
                this.textBoxDefaultVideoImage.Text = filename;
            }
        }

        private void buttonAudioBrowse_Click(object sender, RoutedEventArgs e)
        {
            string filename = browseForImageFile();

            if (!string.IsNullOrEmpty(filename))
            {
                this.textBoxDefaultAudioImage.Text = filename;
            }
        }

        private void buttonTheaterBrowse_Click(object sender, RoutedEventArgs e)
        {
            string filename = browseForImageFile();

            if (!string.IsNullOrEmpty(filename))
            {
                this.textBoxDefaultTheaterLogoImage.Text = filename;
            }
        }


        /// <summary>
        /// Shows a file dialog limited to existing jpg, jpeg, png and bmp files, starting in the
        /// user's Documents folder. It returns the chosen full path, or an empty string on cancel.
        /// </summary>
        private string browseForImageFile()
        {
            string toReturn="";
            var ofd = new System.Windows.Forms.OpenFileDialog
            {
                FileName = "", // Default file name
                Filter = "Image Files (*.jpg,*.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp", // Filter files by extension
                CheckFileExists = true // make sure it's real!
            };


            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            System.Windows.Forms.DialogResult result = ofd.ShowDialog();

            if (System.Windows.Forms.DialogResult.OK == result)
            {
                toReturn = ofd.FileName;
            }

            return toReturn;
        }

        /// <summary>
        /// Returns a blank 1 by 1 bitmap when the path does not exist, which includes an empty
        /// path, so a preview shows blank instead of raising an error. Image.FromFile keeps the
        /// file open until the image is disposed, and BitmapToImageSource does that dispose.
        /// </summary>
        private System.Drawing.Image getImage(string filename)
        {
            System.Drawing.Image toReturn = new System.Drawing.Bitmap(1, 1);

            if (File.Exists(filename))
            {
                toReturn = System.Drawing.Image.FromFile(filename);
            }
            return toReturn;

        }

        /// <summary>
        /// Runs on every change of the text, typed or set in code. It stores the path in settings
        /// and reloads the preview, so each keystroke rereads the file if the path exists.
        /// </summary>
        private void textBoxDefaultTheaterLogoImage_TextChanged(object sender, TextChangedEventArgs e)
        {
            settings.theaterLogoImagePath = this.textBoxDefaultTheaterLogoImage.Text;
            this.theaterLogoPreview.Source = BitmapToImageSource((Bitmap)getImage(this.textBoxDefaultTheaterLogoImage.Text));
        }

        /// <summary>
        /// Works like the logo handler, for the default audio image path and its preview.
        /// </summary>
        private void textBoxDefaultAudioImage_TextChanged(object sender, TextChangedEventArgs e)
        {
            settings.defaultAudioImage = this.textBoxDefaultAudioImage.Text;
            this.audioImagePreview.Source = BitmapToImageSource((Bitmap)getImage(this.textBoxDefaultAudioImage.Text));
        }

        /// <summary>
        /// Works like the logo handler, for the default video resolution image path and its
        /// preview.
        /// </summary>
        private void textBoxDefaultVideoImage_TextChanged(object sender, TextChangedEventArgs e)
        {
            settings.defaultResolutionImage = this.textBoxDefaultVideoImage.Text;
            this.videoImagePreview.Source = BitmapToImageSource((Bitmap)getImage(this.textBoxDefaultVideoImage.Text));
        }

        /// <summary>
        /// Works like the logo handler, for the default source image path and its preview.
        /// </summary>
        private void textBoxDefaultSourceImage_TextChanged(object sender, TextChangedEventArgs e)
        {
            settings.defaultSourceImage = this.textBoxDefaultSourceImage.Text;
            this.sourceImagePreview.Source= BitmapToImageSource((Bitmap)getImage(this.textBoxDefaultSourceImage.Text));
        }

        /// <summary>
        /// Picks an existing .ticx layout file and stores its path in both settings and the text
        /// box. Save writes the text box value.
        /// </summary>
        private void buttonLayoutBrowse_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new System.Windows.Forms.OpenFileDialog
            {
                FileName = "", // Default file name
                Filter = "Ticket Layout File (*.ticx)|*.ticx", // Filter files by extension
                CheckFileExists = true // make sure it's real!
            };

            
            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            System.Windows.Forms.DialogResult result = ofd.ShowDialog();

            if (System.Windows.Forms.DialogResult.OK == result)
            {
                string filename = ofd.FileName;
                settings.defaultLayout = filename;
                this.textBoxDefaultLayout.Text = filename;
            }
        }

        /// <summary>
        /// While the aspect ratio is kept, the height up-down is locked, but Save still writes the
        /// value it shows.
        /// </summary>
        private void checkBoxMaintainRatio_Checked(object sender, RoutedEventArgs e)
        {
            ticketHeight.IsEnabled = false;
        }

        /// <summary>
        /// Unlocks height entry once the ratio is no longer kept.
        /// </summary>
        private void checkBoxMaintainRatio_Unchecked(object sender, RoutedEventArgs e)
        {
            ticketHeight.IsEnabled = true;
        }
    }
}
