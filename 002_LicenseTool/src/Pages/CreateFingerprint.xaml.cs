/*
 * Lets the user choose where to save a fingerprint, then writes it there in the background. The
 * create command stays unavailable until a save path has been chosen. Executing it saves the
 * fingerprint and copies the offline activation tool into the same folder.
 */
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool.Pages
{
    /// <summary>
    /// Interaction logic for CreateFingerprint.xaml
    /// </summary>
    public partial class CreateFingerprint : Page
    {
        public CreateFingerprint()
        {
            InitializeComponent();

            // CanExecuteCreateFingerprint is re-queried through CommandManager, so availability
            // follows m_filename.
            m_createButton.Command = new RelayCommand(ExecuteCreateFingerprint, CanExecuteCreateFingerprint);

        }
        /// <summary>
        /// Holds the chosen save path, or null before any choice. A cancelled dialog keeps the
        /// previous choice.
        /// </summary>
        string m_filename;
        private void OnSaveFingerprint_Click(object sender, RoutedEventArgs e)
        {
            var fingerprintFilename = LicenseFiles.GetManualActivationFingerprintFile(true);
            if (!string.IsNullOrEmpty(fingerprintFilename))
            {
                m_filename = fingerprintFilename;
                m_fingerprintTextBox.Path = fingerprintFilename;
                m_createButton.IsEnabled = true;
            }
        }

        private bool CanExecuteCreateFingerprint(object obj)
        {
            return !string.IsNullOrEmpty(m_filename);
        }

        private void ExecuteCreateFingerprint(object obj)
        {
            UIFeedbackHandler.Instance.SetProgress("Creating fingerprint...");
            // The true argument copies the offline tool next to the fingerprint file.
            this.RunAsync(
                        () => LicenseTasks.AsyncSaveFingerprint(m_filename, true),
                        "Fingerprint created",
                        "Use the created fingerprint file to continue the manual activation on a computer that is connected to the Internet.");
        }
    }
}
