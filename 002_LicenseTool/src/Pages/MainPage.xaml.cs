/*
 * Start page for the licensing actions. Online activation, manual activation, online update and
 * license transfer each open their own page, while driver installation runs directly from here.
 * Transfer, manual activation and driver installation start hidden and appear only after Show
 * more. Show less hides them again and swaps the two toggle links back.
 */
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool.Pages
{
    /// <summary>
    /// Interaction logic for MainPage.xaml
    /// </summary>
    public partial class MainPage : Page
    {
        public MainPage()
        {
            InitializeComponent();
            // These three stay hidden until Show more is clicked.
            m_transferLicense.Visibility = Visibility.Hidden;
            m_manualActivation.Visibility = Visibility.Hidden;
            m_installDriver.Visibility = Visibility.Hidden;
        }

        private void OnOnlineActivation_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new OnlineActivation());
        }
 
        private void OnManualActivation_Click(object sender, RoutedEventArgs e)
        {
           NavigationService.Navigate(new ManualActivation());
        }

        private void OnOnlineUpdate_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new OnlineUpdate());
        }


        private void OnTransferLicense_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new TransferLicense());
        }

        private void OnInstallDriver_Click(object sender, RoutedEventArgs e)
        {
            // The installer runs in the background with the page disabled and a wait cursor shown.
            // Success shows a confirmation with no details.
            this.RunAsync(LicenseTasks.RunInstallDriver, "Driver installed", null);
        }

        private void OnShowMore_Click(object sender, RoutedEventArgs e)
        {
            // The two toggles swap visibility, so only one of them is shown at a time.
            m_showMore.Visibility = Visibility.Hidden;
            m_showLess.Visibility = Visibility.Visible;
            m_transferLicense.Visibility = Visibility.Visible;
            m_manualActivation.Visibility = Visibility.Visible;
            m_installDriver.Visibility = Visibility.Visible;
        }

        private void OnShowLess_Click(object sender, RoutedEventArgs e)
        {
            m_showMore.Visibility = Visibility.Visible;
            m_showLess.Visibility = Visibility.Hidden;
            m_transferLicense.Visibility = Visibility.Hidden;
            m_manualActivation.Visibility = Visibility.Hidden;
            m_installDriver.Visibility = Visibility.Hidden;
        }
    }
}
