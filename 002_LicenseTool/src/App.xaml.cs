/*
 * The command-line handler runs first, and if it reports done the app shuts down without a window.
 * Otherwise the main window opens, showing online activation when --ShowOnlineActivation is
 * passed.
 */
using System;
using System.Windows;

namespace LicenseTool {
  public partial class App : Application {

    private void Application_Startup(object sender, StartupEventArgs e) {
      var commandLineHandler = new CommandLine.Handler();
      var done = commandLineHandler.Run(e.Args);
      if (done) {
        Current.Shutdown();
        return;
      }
      ShutdownMode = ShutdownMode.OnMainWindowClose;

      var window = new MainWindow();
      if (e.Args.Length > 0 && e.Args.Contains("--ShowOnlineActivation")) {
        window.ShowOnlineActivation = true;
      }
      window.Show();
    }
  }
}
