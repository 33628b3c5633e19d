/*
 * Hosts a navigation frame that starts on MainPage and exposes the single UIFeedbackHandler as
 * UIFeedback for the window's feedback area. Each completed navigation clears the feedback,
 * redirects once to OnlineActivation if requested, and shows the help control on every page except
 * MainPage.
 */
using System;
using LicenseTool.Pages;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows;

namespace LicenseTool
{
    /// <summary>
    /// Main Window.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Setting this flag makes the next completed navigation jump to the online activation
        /// page. The flag resets itself, so the jump happens only once.
        /// </summary>
        public bool ShowOnlineActivation { get; set; } = false;

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = "calnera License Tool " + CalneraVersionInfo.BUILD_VERSION;
            m_navigationFrame.Navigate(new MainPage());
        }

        public UIFeedbackHandler UIFeedback => UIFeedbackHandler.Instance;

        void M_navigationFrame_Navigated(object sender, NavigationEventArgs e)
        {
            // Feedback from the previous page is cleared on every navigation, including the
            // redirect below.
            UIFeedback.Clear();
            if (ShowOnlineActivation)
            {
                ShowOnlineActivation = false;
                // This navigation raises Navigated again, but the flag is already false, so no
                // loop follows.
                m_navigationFrame.Navigate(new OnlineActivation());
            }
            if (e.Content is MainPage)
            {
                m_help.Visibility = Visibility.Hidden;
            }
            else
            {
                m_help.Visibility = Visibility.Visible;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var logfile = Logger.LogFile;
                // Notepad is launched only if the log exists, and any failure to start it is
                // ignored.
                if (File.Exists(logfile))
                {
                    Process.Start("notepad.exe", logfile);
                }
            }
            catch
            {
                //ignored
            }
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HelpWindow.ShowHelpWindow();
        }
    }
}
