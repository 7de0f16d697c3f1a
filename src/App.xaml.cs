/*
 * Picks the startup window from the command line. A "/c" argument or a program path ending in .exe
 * opens the settings window, but only for the first holder of a named mutex. No argument or "/s"
 * opens the screensaver window; otherwise Main shuts down.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace WhileAwayWpf
{
    public class App : Application
    {
        public void InitializeComponent()
        {
            if(Environment.GetCommandLineArgs().Length > 1 && 
                Environment.GetCommandLineArgs()[1].ToLower().StartsWith("/c") ||
                Environment.GetCommandLineArgs()[0].ToLower().EndsWith(".exe"))
            {
                bool createdNew;
                mtx = new System.Threading.Mutex(true, "EVRITRO-WhileAway", out createdNew);
                if(createdNew)
                    this.StartupUri = new Uri("AdminWindow.xaml", UriKind.Relative);
            }
            else if(Environment.GetCommandLineArgs().Length < 2 || 
                Environment.GetCommandLineArgs()[1].ToLower().StartsWith("/s"))
                this.StartupUri = new Uri("ScreenSaverWindow.xaml", UriKind.Relative);

            Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
        }

        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            if (app.StartupUri != null)
                app.Run();
            else
                app.Shutdown();
            if (mtx != null)
                mtx.Close();
        }
        private static System.Threading.Mutex mtx = null;

        void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Fatal error: " + e.Exception.Message + "\n" + e.Exception.StackTrace);
        }
    }
}
