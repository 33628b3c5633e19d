/*
 * Manual activation page that keeps the chosen fingerprint and license file path in two fields,
 * filled at construction from default locations and later through the two browse buttons. The
 * request button's command can execute only with a fingerprint, a license path and a non-empty
 * key. Executing it builds a product key from the text box and runs the license request
 * asynchronously.
 */
using System;
using System.IO;
using LicenseTool.Api;
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool.Pages
{
    public partial class RequestLicense : Page
    {
        Fingerprint m_fingerprint;
        string m_licenseFile;

        public RequestLicense()
        {
            this.InitializeComponent();
            this.m_requestButton.Command = new RelayCommand(ExecuteRequestLicense, CanExecuteRequestLicense);

            var fingerprintFile = LicenseFiles.FindManualActivationFingerprintFile();
            SetFingerprintFile(fingerprintFile);
            // The default license path is derived from the fingerprint path found above, which may
            // be null; both setters leave their field unchanged on null.
            var licenseFile = LicenseFiles.GetDefaultManualActivationLicenseFile(fingerprintFile);
            SetLicenseFile(licenseFile);
            this.m_key.Focus();
        }

        private void OnOpenFingerprint_Click(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetManualActivationFingerprintFile();
            SetFingerprintFile(filename);
        }

        private void OnSaveLicense_Click(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetManualActivationLicenseFile(true, m_licenseFile);
            SetLicenseFile(filename);
        }

        private void SetFingerprintFile(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // The fingerprint id is the file name without folder or extension, so C:\req\abc.c2v
                // gives abc; a missing or unreadable file makes ReadAllText throw.
                var fingerprintId = Path.GetFileNameWithoutExtension(filename);
                var content = File.ReadAllText(filename);
                m_fingerprint = new Fingerprint(fingerprintId, content);
                m_fingerprintTextBox.Path = filename;
            }
        }

        private void SetLicenseFile(string? filename)
        {
            if (filename != null)
            {
                m_licenseFile = filename;
                m_licenseFileTextBox.Path = filename;
                m_licenseFileTextBox.ToolTip = filename;
            }
        }

        private void ExecuteRequestLicense(object? parameter)
        {
            UIFeedbackHandler.Instance.SetProgress("Requesting license...");
            var productKey = new ProductKey(m_key.Text);
            // The lambda reads m_fingerprint and m_licenseFile when it runs, while the product key
            // is fixed before the call.
            this.RunAsync(() => LicenseTasks.AsyncRequestLicense(productKey, m_fingerprint, m_licenseFile),
                "License received",
                "Use the created license file to finish the manual activation.");
        }

        private bool CanExecuteRequestLicense(object? parameter)
        {
            return !Fingerprint.IsNullOrEmpty(m_fingerprint)
                && !string.IsNullOrEmpty(m_licenseFile)
                && !string.IsNullOrEmpty(m_key?.Text);
        }
    }
}
