/*
 * Holds printer and page settings, along with default wording and image file names for a
 * movie-theater ticket. Every property is a public get/set value, and the parameterless
 * constructor gives each one a starting value, so a new instance holds no null strings.
 */
using System.Windows;
using System.Xml.Serialization;

namespace TicketPrinter
{
    class Settings
    {
        public string defaultLayout { get; set; }
        public string lastUsedLayout { get; set; }
        public string printerName { get; set; }
        /// <summary>
        /// Print sizes are decimals, so fractional values are kept exactly. The constructor's width
        /// of 15 against a height of 5 gives a 3:1 shape.
        /// </summary>
        public decimal printHeight { get; set; }
        public decimal printWidth { get; set; }
        public decimal printGap { get; set; }
        public int printQuantity { get; set; }
        public bool maintainPrintAspect { get; set; }
        public int lastTicketNumber { get; set; }


        //MovieTheaterDefults
        public string defaultTheaterName { get; set; }
        public string defaultTheaterAddress { get; set; }
        public string theaterLogoImagePath { get; set; }
        public string defaultAdmissionPrice { get; set; }
        public string defaultAdmissionText { get; set; }
        public string defaultSeatingText { get; set; }
        public string defaultAudioImage { get; set; }
        public string defaultAudioText { get; set; }
        public string defaultResolutionImage { get; set; }
        public string defaultResolutionText { get; set; }
        public string defaultSourceImage { get; set; }
        public string defaultSourceText { get; set; }

        /// <summary>
        /// Layout, printer name, address and logo path start empty. Printing defaults to height 5,
        /// width 15, gap 3 and one copy, with the aspect kept. The text defaults describe a free,
        /// unreserved 1080p Blu-ray showing.
        /// </summary>
        public Settings()
        {
            defaultLayout = "";
            lastUsedLayout = "";
            printerName = "";
            printHeight = 5;
            printWidth = 15;
            printGap = 3;
            printQuantity = 1;
            maintainPrintAspect = true;
            defaultTheaterName = "My Home Theater";
            defaultTheaterAddress = "" ;
            theaterLogoImagePath = "";
            defaultAdmissionPrice = "Free";
            defaultAdmissionText = "Admit One";
            defaultSeatingText = "No Reserved Seating";
            // Image defaults are bare file names with no directory part.
            defaultAudioImage = "dtshd_ma.png";
            defaultAudioText = "DTS HD Master Audio";
            defaultResolutionImage = "1080.png";
            defaultResolutionText = "1080p";
            defaultSourceImage = "bluray.png";
            defaultSourceText = "Bluray disc";
            lastTicketNumber = 987654;
        }
    }
}
