/*
 * Holds one named set of colors: a pair of gradient colors plus a text color and a border color,
 * for both a primary and a secondary role. The parameterless constructor gives a blank scheme, and
 * the second constructor sets every property from its arguments.
 */
using System.Drawing;

namespace TicketPrinter
{
    class ColorScheme
    {
        public string name { get; set; }

        public string id { get; set; }

        public Color primaryGradientColor1 { get; set; }

        public Color primaryGradientColor2 { get; set; }

        public Color secondaryGradientColor1 { get; set; }

        public Color secondaryGradientColor2 { get; set; }

        public Color primaryTextColor { get; set; }

        public Color primaryBoarderColor { get; set; }

        public Color secondaryTextColor { get; set; }

        public Color secondaryBoarderColor { get; set; }

        /// <summary>
        /// Id and name start empty, and gradients and borders start transparent. Only the two text
        /// colors begin opaque, as black.
        /// </summary>
        public ColorScheme()
        {
            id = "";
            name = "";
            primaryGradientColor1 = Color.Transparent;
            primaryGradientColor2 = Color.Transparent;
            secondaryGradientColor1 = Color.Transparent;
            secondaryGradientColor2 = Color.Transparent;
            primaryTextColor = Color.Black;
            primaryBoarderColor = Color.Transparent;
            secondaryTextColor = Color.Black;
            secondaryBoarderColor = Color.Transparent;
        }

        /// <summary>
        /// Arguments map by position, not by name. The order is Id, Name, the primary gradient
        /// pair, the secondary gradient pair, primary text, primary border, secondary text, then
        /// secondary border, so swapping two Color arguments still compiles.
        /// </summary>
        public ColorScheme(string Id,string Name, Color primaryColor1, Color primaryColor2, Color secondaryColor1, Color secondaryColor2, Color primarytext, Color primaryBoarder, Color secondarytext, Color secondaryBoarder)
        {
            id = Id;
            name = Name;
            primaryGradientColor1 = primaryColor1;
            primaryGradientColor2 = primaryColor2;
            secondaryGradientColor1 = secondaryColor1;
            secondaryGradientColor2 = secondaryColor2;
            primaryTextColor = primarytext;
            primaryBoarderColor = primaryBoarder;
            secondaryTextColor = secondarytext;
            secondaryBoarderColor = secondaryBoarder;
        }
    }
}
