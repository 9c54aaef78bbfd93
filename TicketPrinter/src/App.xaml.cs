using System.Windows;

namespace TicketPrinter
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The settings window is shown as a dialog, since its Save and Cancel set
            // DialogResult; the program ends when it closes.
            new SettingsWindow().ShowDialog();
            this.Shutdown();
        }
    }
}
