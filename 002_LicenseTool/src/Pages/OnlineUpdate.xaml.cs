/*
 * Page that lists the installed license keys and updates the selected one online. On load, the
 * list and button are disabled while the keys are read on a worker thread. They are enabled again
 * only if at least one key was found, with the first key preselected. The update command passes
 * the selection to LicenseTasks.AsyncLicenseUpdate through RunAsync, and OnLicenseUpdated chooses
 * the confirmation text from the boolean result.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LicenseTool.Api;

namespace LicenseTool.Pages
{
    public partial class OnlineUpdate : Page
    {
        public OnlineUpdate()
        {
            InitializeComponent();
            Loaded += OnlineUpdate_Loaded;
            m_updateButton.Command = new RelayCommand(ExecuteUpdate, CanExecuteUpdate);
        }

        private async void OnlineUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            m_updateButton.IsEnabled = false;
            m_keys.IsEnabled = false;

            var installedKeys = await Task.Run(() => LicenseHelper.GetInstalledLicenseKeysNoThrow());

            m_keys.ItemsSource = installedKeys;
            var enabled = installedKeys.Length != 0;
            m_keys.SelectedIndex = enabled ? 0 : -1;
            m_updateButton.IsEnabled = enabled;
            m_keys.IsEnabled = enabled;
            // Makes WPF query CanExecuteUpdate again, because the selection was changed in code
            // rather than by a user input event.
            CommandManager.InvalidateRequerySuggested();
        }

        private void ExecuteUpdate(object parameter)
        {
            var licenseId = new LicenseId(m_keys.SelectedValue as string);

            UIFeedbackHandler.Instance.SetProgress("Checking for update...");

            this.RunAsync(() => LicenseTasks.AsyncLicenseUpdate(licenseId), OnLicenseUpdated);
        }

        private bool CanExecuteUpdate(object parameter)
        {
            return m_keys?.SelectedValue != null;
        }

        private void OnLicenseUpdated(bool hasUpdates)
        {
            if (hasUpdates)
            {
                this.ShowConfirmation("Update succeeded", "All available license updates have been installed");
                return;
            }

            this.ShowConfirmation("No Updates available", "No Updates available");
        }
    }
}
