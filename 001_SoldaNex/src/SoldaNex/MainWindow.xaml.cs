/*
 * Sets up the main window: it shows the build version, loads the license request page into the
 * frame after the window has loaded, clears the shared feedback after each navigation, and opens
 * an existing license log in Notepad.
 */
using LicenseTool;
using LicenseTool.Pages;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Navigation;

namespace SoldaNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            m_version.Text = "Version: " + CalneraVersionInfo.BUILD_VERSION;

            Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            m_navigationFrame.Navigate(new RequestLicense());
        }

        /// <summary>
        /// Returns the shared singleton, so clearing it affects messages from every page that uses
        /// that instance.
        /// </summary>
        public UIFeedbackHandler UIFeedback => UIFeedbackHandler.Instance;

        private void M_navigationFrame_Navigated(object sender, NavigationEventArgs e)
        {
            // This runs on every navigation, including the first load of the request page.
            UIFeedback.Clear();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {

            // Any exception is caught and ignored, so the click does nothing on failure.
            try
            {
                // The log path sits under the user's local application data folder.
                string logfile = Logger.LogFile;
                if (File.Exists(logfile))
                {
                    Process.Start("notepad.exe", logfile);
                }
            }
            catch { }

        }
    }
}
