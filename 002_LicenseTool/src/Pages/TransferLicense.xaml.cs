/*
 * Starting page for moving a license between computers through files. It can write a recipient
 * file, navigate to TransferLicense2 to export a license for a recipient, or install an exported
 * license file. Both file actions first ask LicenseFiles for a path, stop if none is returned, and
 * then run their task through RunAsync.
 */
using System.Windows;
using Page = System.Windows.Controls.Page;

namespace LicenseTool.Pages
{
    public partial class TransferLicense : Page
    {
        public TransferLicense()
        {
            InitializeComponent();
        }

        private void OnCreateRecipient(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetTransferRecipientFile(true);

            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            UIFeedbackHandler.Instance.SetProgress("Creating recipient information...");

            this.RunAsync(() => LicenseTasks.AsyncSaveTransferRecipient(filename), "Recipient Ready", "Use the created recipient file on different computer to continue the license transfer.");
        }

        private void OnTransferLicense_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new TransferLicense2());
        }

        private void OnInstallLicense_Click(object sender, RoutedEventArgs e)
        {
            // Only installing goes through RunWithCheckDriver; creating a recipient file does not.
            this.RunWithCheckDriver(RunInstallLicense);
        }

        private void RunInstallLicense()
        {
            var filename = LicenseFiles.GetTransferLicenseFile(false);

            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            UIFeedbackHandler.Instance.SetProgress("Installing license...");

            this.RunAsync(() => LicenseTasks.AsyncInstallLicenseUpdate(filename), "License Installed", "Your License was successfully installed on this computer");
        }
    }
}
