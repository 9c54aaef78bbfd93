using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace TicketPrinter
{
    /// <summary>
    /// Interaction logic for newlayoutwindow.xaml
    /// </summary>
    public partial class newLayoutWindow : Window
    {
        public newLayoutWindow()
        {
            this.InitializeComponent();
        }
        
        public TicketLayout ticket
        {
            get; set;
        }

        public void okButton_Click(Object sender, RoutedEventArgs e)
        {
            ticket = new TicketLayout();

            ticket.Author = this.authorTextBox.Text;

            // An empty up-down has a null Value and keeps the layout's default size.
            ticket.height = this.heightUpDown.Value ?? ticket.height;
            ticket.width = this.widthUpDown.Value ?? ticket.width;

            ticket.Name = this.nameTextBox.Text;

            // ShowDialog returns true, telling the caller to read ticket.
            this.DialogResult = true;
            this.Close();
        }
    }
}
