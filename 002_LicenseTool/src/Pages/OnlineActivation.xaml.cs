/*
 * Page that activates a typed product key online. The activate command is enabled only while the
 * key box has text. It passes RunActivation to RunWithCheckDriver, and RunActivation hands
 * LicenseTasks.AsyncOnlineActivation to RunAsync with a title and a message. A link navigates to
 * the manual activation page.
 */
using System.Windows;
using System.Windows.Controls;
using LicenseTool.Api;

namespace LicenseTool.Pages
{
    public partial class OnlineActivation : Page
    {
        public OnlineActivation()
        {
            InitializeComponent();
            // The command's CanExecute reads m_key, so it must be wired after InitializeComponent
            // has created that control.
            m_activateButton.Command = new RelayCommand(ExecuteActivate, CanExecuteActivate);
        }

        private void ExecuteActivate(object parameter)
        {
            this.RunWithCheckDriver(RunActivation);
        }

        private bool CanExecuteActivate(object parameter)
        {
            return !string.IsNullOrEmpty(m_key?.Text);
        }

        private void RunActivation()
        {
            var productKey = new ProductKey(m_key.Text);

            UIFeedbackHandler.Instance.SetProgress("Activating product key...");

            this.RunAsync(() => LicenseTasks.AsyncOnlineActivation(productKey), "License activated", "Your product key was successfully activated.");
        }

        private void OnManualActivationLink_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new ManualActivation());
        }
    }
}
