/*
 * Page that exports a selected installed license to a file for a chosen recipient. UpdateKeys
 * fills the key list on a worker thread and enables the controls only when keys exist; it runs on
 * every Loaded event and again after a successful transfer. The transfer command needs both a key
 * and the text of a recipient file. It asks for an output path for that key, then passes all three
 * to LicenseTasks.AsyncTransferLicense.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LicenseTool.Api;
using Page = System.Windows.Controls.Page;

namespace LicenseTool.Pages
{
    public partial class TransferLicense2 : Page
    {
        /// <summary>
        /// Full text of the chosen recipient file; the recipient box shows only that file's name
        /// without extension.
        /// </summary>
        private string m_recipientContent;

        public TransferLicense2()
        {
            InitializeComponent();
            // Loaded can fire again when the page is shown again, so the list is read again each
            // time.
            Loaded += (s, e) => UpdateKeys();
            m_transferButton.Command = new RelayCommand(ExecuteTransfer, CanExecuteTransfer);
        }

        private async void UpdateKeys()
        {
            m_transferButton.IsEnabled = false;
            m_keys.IsEnabled = false;

            var installedKeys = await Task.Run(() => LicenseHelper.GetInstalledLicenseKeysNoThrow());

            m_keys.ItemsSource = installedKeys;
            var enabled = installedKeys.Length != 0;
            m_keys.SelectedIndex = enabled ? 0 : -1;
            m_transferButton.IsEnabled = enabled;
            m_keys.IsEnabled = enabled;
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            var filename = LicenseFiles.GetTransferRecipientFile(false);
            if (!string.IsNullOrEmpty(filename))
            {
                m_recipient.Text = Path.GetFileNameWithoutExtension(filename);
                m_recipientContent = File.ReadAllText(filename);
            }
        }

        private void ExecuteTransfer(object parameter)
        {
            var keyId = new LicenseId(m_keys.SelectedValue as string);
            var filename = LicenseFiles.GetTransferLicenseFile(true, keyId);
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            UIFeedbackHandler.Instance.SetProgress("Transferring license to file...");

            this.RunAsync(() => LicenseTasks.AsyncTransferLicense(keyId, m_recipientContent, filename), OnSuccess);
        }

        private void OnSuccess()
        {
            this.ShowConfirmation("License Transfered", "Your license has been transfered to a file and can be installed an the recipient computer");
            // Reloads the key list so the combo box shows the keys that are installed after the
            // transfer.
            UpdateKeys();
        }

        private bool CanExecuteTransfer(object parameter)
        {
            return m_keys.SelectedValue != null
                && !string.IsNullOrEmpty(m_recipientContent);
        }
    }
}
