/*
 * Confirmation dialog: the Yes handler sets DialogResult to true, which closes it and makes
 * ShowDialog return true.
 */
using System.Windows;

namespace LicenseTool {
  /// <summary>
  /// Interaction logic for InstallDriverDialog.xaml
  /// </summary>
  public partial class InstallDriverDialog : Window {
    public InstallDriverDialog() {
      InitializeComponent();
    }

    void OnYes_Click(object sender, RoutedEventArgs e) {
      DialogResult = true;
    }
  }
}
