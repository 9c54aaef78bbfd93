using System.Collections.Generic;

namespace TicketPrinter
{
    /// <summary>
    /// A ticket design: its size and the elements drawn on it. The constructor fills every field,
    /// as TicketElement's does.
    /// </summary>
    public class TicketLayout
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public int height { get; set; }
        public int width { get; set; }
        public List<TicketElement> elements { get; set; }

        public TicketLayout()
        {
            Name = "";
            Author = "";
            height = 100;
            width = 200;
            elements = new List<TicketElement>();
        }
    }
}
