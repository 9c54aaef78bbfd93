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

            // Both up-downs must hold a number; an empty one has a null Value, and reading .Value
            // then throws.
            ticket.height = this.heightUpDown.Value.Value;
            ticket.width = this.widthUpDown.Value.Value;

            ticket.Name = this.nameTextBox.Text;

            // ShowDialog returns true, telling the caller to read ticket.
            this.DialogResult = true;
            this.Close();
        }
    }
}
