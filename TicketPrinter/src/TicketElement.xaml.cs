/*
 * Holds the settings for one element placed on a ticket: size and position, a gradient fill, text,
 * border and image, plus binding names kept as plain strings. The class neither draws nor
 * validates anything. Its constructor gives every setting a default except rawimage, image and
 * imageRotation, so apart from name, which takes whatever is passed in, a new element's other
 * reference-type properties start non-null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TicketPrinter
{
    public class TicketElement
    {
        public string name { get; set; }
        public int height { get; set; }
        public int width { get; set; }
        public int xpos { get; set; }
        public int ypos { get; set; }
        public int zorder { get; set; }

        public string fieldBinding { get; set; }

        public Color gradientColor1 { get; set; }
        public Color gradientColor2 { get; set; }
        public LinearGradientMode gradientdirection { get; set; }
        public float gradientTransparency { get; set; }


        public string textString { get; set; }
        public string textFont { get; set; }
        public int textSize { get; set; }
        public Color textColor { get; set; }
        /// <summary>
        /// Font styles are kept as a list of separate FontStyle entries rather than one combined
        /// flags value; the constructor starts the list with Regular only.
        /// </summary>
        public List<FontStyle> textStyle { get; set; }
        public RotateFlipType textRotation { get; set; }
        public float textTransparency { get; set; }

        /// <summary>
        /// Alignments are free strings that the constructor sets to "Center"; nothing here limits
        /// them to particular values.
        /// </summary>
        public string textVerticalAlignment { get; set; }
        public string textHorizontalAlignment { get; set; }

        public string colorSchemeBinding { get; set; }

        /// <summary>
        /// Sides are named by string, and a new element starts with all four of "Top", "Bottom",
        /// "Left" and "Right", each listed once.
        /// </summary>
        public List<String> boarderSides { get; set; }
        public int boarderThickness { get; set; }
        public Color boarderColor { get; set; }

        public bool isIncrmental { get; set; }


        public string imageFile { get; set; }
        public bool useImageBinding { get; set; }
        /// <summary>
        /// The constructor leaves rawimage and image null, and nothing here loads them from
        /// imageFile.
        /// </summary>
        public Image rawimage { get; set; }
        public Image image { get; set; }
        public RotateFlipType imageRotation { get; set; }
        public float imageTransparency { get; set; }
        public string imageVerticalAlignment { get; set; }
        public string imageHorizontalAlignment { get; set; }


        /// <summary>
        /// A new element is 200 wide by 100 high, placed at (0, 0) with zorder 0.
        /// </summary>
        public TicketElement(string Name)
        {
            name = Name;
            height = 100;
            width = 200;
            xpos = 0;
            ypos = 0;
            zorder = 0;

            textStyle = new List<FontStyle>();
            textStyle.Add(FontStyle.Regular);

            gradientColor1 = ColorTranslator.FromHtml("#FFFF00");
            gradientColor2 = ColorTranslator.FromHtml("#FFF000");

            gradientdirection = LinearGradientMode.Horizontal;
            gradientTransparency = 1F;

            fieldBinding = "";

            useImageBinding = false;
            imageFile = "";
            isIncrmental = false;
            textString = "SAMPLE TEXT";
            textFont = "Helvetica";
            textSize = 14;
            textColor = ColorTranslator.FromHtml("#000000");
            textRotation = RotateFlipType.RotateNoneFlipNone;
            textHorizontalAlignment = "Center";
            textVerticalAlignment = "Center";
            imageHorizontalAlignment = "Center";
            imageVerticalAlignment = "Center";
            // The text default of 0.5 differs from the gradient and image defaults, which are both
            // 1.
            textTransparency = 0.5F;
            colorSchemeBinding = "";
            imageTransparency = 1.0f;

            boarderSides = new List<string>();
            boarderSides.Add("Top");
            boarderSides.Add("Bottom");
            boarderSides.Add("Left");
            boarderSides.Add("Right");


            boarderColor = ColorTranslator.FromHtml("#F00FFF");
            boarderThickness = 3;
        }

    }
}
