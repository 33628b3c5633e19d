/*
 * Hub for the offline activation steps. It opens the fingerprint and license request pages and
 * installs a license file chosen by the user. Installation first makes sure the license driver is
 * present, then reads the selected file and applies it in the background.
 */
using System.Windows;
using System.Windows.Controls;
using LicenseTool.Api;

namespace LicenseTool.Pages
{
    /// <summary>
    /// Interaction logic for ManualActivation.xaml
    /// </summary>
    public partial class ManualActivation : Page
    {
        public ManualActivation()
        {
            InitializeComponent();
        }
       
        private void OnCreateFingerprint_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new CreateFingerprint());
        }

        private void OnRequestLicense_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new RequestLicense());
        }

        private void OnInstallLicense_Click(object sender, RoutedEventArgs e)
        {
            // The install runs only after the driver check passes or the driver has been
            // installed.
            this.RunWithCheckDriver(RunInstallLicense);
        }
        private void RunInstallLicense()
        {
            var filename = LicenseFiles.GetManualActivationLicenseFile(false);
            // A cancelled dialog returns null and ends the install without any feedback.
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            UIFeedbackHandler.Instance.SetProgress("Installing license...");
            this.RunAsync(() => LicenseTasks.AsyncInstallLicenseUpdate(filename), 
                "License installed", 
                "Your License was successfully installed on this computer");
        }
    }
}
