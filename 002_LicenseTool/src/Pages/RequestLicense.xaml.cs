/*
 * Page that requests a license file for offline activation from a product key and a fingerprint
 * file. The constructor preselects a fingerprint file found by LicenseFiles and a license path
 * derived from it, and the two buttons let the user choose others. The request command stays
 * disabled until a non-empty fingerprint, a license path and a key are all present. It then passes
 * all three to LicenseTasks.AsyncRequestLicense through RunAsync.
 */
using System.IO;
using System.Windows;
using LicenseTool.Api;
using Page = System.Windows.Controls.Page;

namespace LicenseTool.Pages
{
    public partial class RequestLicense : Page
    {
        /// <summary>
        /// Built from a fingerprint file's name without extension and its full text; it stays null
        /// until a file is set.
        /// </summary>
        private Fingerprint m_fingerprint;
        private string m_licenseFile;

        public RequestLicense()
        {
            InitializeComponent();
            m_requestButton.Command = new RelayCommand(ExecuteRequestLicense, CanExecuteRequestLicense);

            var defaultManualActivationFingerprintFile = LicenseFiles.FindManualActivationFingerprintFile();
            SetFingerprintFile(defaultManualActivationFingerprintFile);

            var defaultManualActivationLicenseFile = LicenseFiles.GetDefaultManualActivationLicenseFile(defaultManualActivationFingerprintFile);
            SetLicenseFile(defaultManualActivationLicenseFile);

            m_key.Focus();
        }

        private void OnOpenFingerprint_Click(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetManualActivationFingerprintFile(false);
            SetFingerprintFile(filename);
        }

        private void OnSaveLicense_Click(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetManualActivationLicenseFile(true, m_licenseFile);
            SetLicenseFile(filename);
        }

        private void SetFingerprintFile(string filename)
        {
            // A null or empty name leaves the previous fingerprint and the displayed path
            // unchanged.
            if (!string.IsNullOrEmpty(filename))
            {
                var fingerprintId = Path.GetFileNameWithoutExtension(filename);
                var fingerprintContent = File.ReadAllText(filename);
                m_fingerprint = new Fingerprint(fingerprintId, fingerprintContent);
                m_fingerprintTextBox.Path = filename;
            }
        }

        private void SetLicenseFile(string filename)
        {
            // Only null is ignored, so an empty string still replaces the current path, although
            // CanExecuteRequestLicense then rejects it.
            if (filename != null)
            {
                m_licenseFile = filename;
                m_licenseFileTextBox.Path = filename;
                m_licenseFileTextBox.ToolTip = filename;
            }
        }

        private void ExecuteRequestLicense(object parameter)
        {
            UIFeedbackHandler.Instance.SetProgress("Requesting license...");

            var productKey = new ProductKey(m_key.Text);

            this.RunAsync(() => LicenseTasks.AsyncRequestLicense(productKey, m_fingerprint, m_licenseFile), "License received",
                "Use the created license file to finish the manual activation.");
        }

        private bool CanExecuteRequestLicense(object parameter)
        {
            return !Fingerprint.IsNullOrEmpty(m_fingerprint)
                && !string.IsNullOrEmpty(m_licenseFile)
                && !string.IsNullOrEmpty(m_key?.Text);
        }
    }
}
