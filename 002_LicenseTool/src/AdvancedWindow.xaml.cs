/*
 * Gives a step-by-step view of the licensing operations. The window registers itself as a log4net
 * appender on the root logger, so log messages land in the result text box, and it removes itself
 * when closed. Text boxes and file loads fill the fields for product key, license ID, fingerprint,
 * received license data and recipient info. Each action reads these fields, stores any result
 * back, and most clear the output first. updateButtonEnablements then enables only the buttons
 * whose required fields are set.
 */
using log4net.Core;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool {
  using Api;
  using log4net;
  using log4net.Appender;
  using log4net.Repository.Hierarchy;
  using System.Linq;

  public partial class AdvancedWindow
    : Window
    , IAppender {
    /// <summary>
    /// State shared by the handlers; each starts unset until a text box, a file load or a helper
    /// result fills it, and updateButtonEnablements reads them all.
    /// </summary>
    private ProductKey m_productKey;
    private Fingerprint m_fingerPrint;
    private LicenseId m_licenseKeyId;
    private VendorToCustomer m_receivedV2C;
    /// <summary>
    /// Changed only by the login and logout handlers; it gates product key info and step-wise
    /// activation.
    /// </summary>
    private bool m_loggedIn = false;
    /// <summary>
    /// Recipient host information text, from InternalGetRecipientInfo or a loaded .id file; it is
    /// required for rehosting and saving info.
    /// </summary>
    private string m_recipient;
    public AdvancedWindow() {
      // Add this window as an appender to log all log4net output to this dialog
      Hierarchy hierarchy = (Hierarchy) LogManager.GetRepository();
      // Attaching to the root means events from every logger in this repository are passed to
      // DoAppend while the window is open.
      hierarchy.Root.AddAppender(this);

      // load GUI components and values
      InitializeComponent();

      if (!ProductKey.IsNullOrEmpty(m_productKey)) {
        m_productKeyTextbox.Text = m_productKey.Value;
      }

      if (!LicenseId.IsNullOrEmpty(m_licenseKeyId)) {
        m_haspIdTextBox.Text = m_licenseKeyId.Value;
      }

      updateButtonEnablements();

      Logger.Warn("Using Advanced View");
    }

    /// <summary>
    /// Appends only the message text of each event, without level or time, so the box shows the log
    /// output alongside the action results.
    /// </summary>
    public void DoAppend(LoggingEvent loggingEvent) {
      // Output log4net log lines to the result textbox
      m_resultTextBox.AppendText(loggingEvent.MessageObject.ToString() + Environment.NewLine);
    }

    private void Window_Closed(object sender, EventArgs e) {
      // Remove this window as an appender -> log4net output is no longer needed
      Hierarchy hierarchy = (Hierarchy) LogManager.GetRepository();
      // Undoes the registration made in the constructor, so later log events no longer reach this
      // window's text box.
      hierarchy.Root.RemoveAppender(this);
    }

    /// <summary>
    /// Called at the start of most actions so the box shows only that action's result and log
    /// lines.
    /// </summary>
    public void ClearOutput() {
      m_resultTextBox.Text = string.Empty;
    }

    private void m_getFingerprintButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      m_fingerPrint = LicenseHelper.GetFingerprint();
      if (!Fingerprint.IsNullOrEmpty(m_fingerPrint)) {
        m_resultTextBox.Text = m_fingerPrint.Value;
      }
      updateButtonEnablements();
    }

    private void m_loginButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      m_loggedIn = LicenseHelper.InternalLoginWithProductKey(m_productKey);
      updateButtonEnablements();
    }
    private void m_logoutButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      LicenseHelperEx.Logout();
      m_loggedIn = false;
      updateButtonEnablements();
    }

    /// <summary>
    /// Recomputes every button from the current fields. Login, one-click activation and key-use
    /// check need a product key. Step-wise activation needs a login plus a fingerprint. Applying or
    /// saving a license needs received license data. Rehost needs both a license ID and recipient
    /// info, so with an ID typed but no info loaded it stays disabled.
    /// </summary>
    private void updateButtonEnablements() {
      m_loginButton.IsEnabled = !ProductKey.IsNullOrEmpty(m_productKey);
      m_oneClickactivateButton.IsEnabled = !ProductKey.IsNullOrEmpty(m_productKey);

      m_getProductkeyInfoButton.IsEnabled = m_loggedIn;
      m_activateButton.IsEnabled = m_loggedIn && !Fingerprint.IsNullOrEmpty(m_fingerPrint);
      m_updateAccButton.IsEnabled = !VendorToCustomer.IsNullOrEmpty(m_receivedV2C);
      m_checkUpdateButton.IsEnabled = !LicenseId.IsNullOrEmpty(m_licenseKeyId);
      m_oneClickUpdateButton.IsEnabled = !LicenseId.IsNullOrEmpty(m_licenseKeyId);
      m_checkKeyUseButton.IsEnabled = !ProductKey.IsNullOrEmpty(m_productKey);
      m_saveFingerprintbutton.IsEnabled = !Fingerprint.IsNullOrEmpty(m_fingerPrint);
      m_saveLicensebutton.IsEnabled = !VendorToCustomer.IsNullOrEmpty(m_receivedV2C);
      m_rehostButton.IsEnabled = !LicenseId.IsNullOrEmpty(m_licenseKeyId) && !string.IsNullOrEmpty(m_recipient);
      m_saveInfoButton.IsEnabled = !string.IsNullOrEmpty(m_recipient);

      m_keyInfoButton.IsEnabled = !LicenseId.IsNullOrEmpty(m_licenseKeyId);
    }

    private void m_getProductkeyInfoButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      string productKeyInformations = LicenseHelperEx.GetProductkeyInfo(m_productKey);
      if (!string.IsNullOrEmpty(productKeyInformations)) {
        m_resultTextBox.Text = productKeyInformations;
      }
    }

    private void m_activateButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      // The returned license data replaces any earlier one and enables apply and save; a null
      // result leaves the box empty through ?.Value.
      m_receivedV2C = LicenseHelper.InternalActivateLicenseWithProductKey(m_fingerPrint, m_productKey);
      m_resultTextBox.Text = m_receivedV2C?.Value;
      updateButtonEnablements();
    }

    private void m_updateAccButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      LicenseHelper.ApplyLicenseUpdate(m_receivedV2C);
    }

    private void m_localkeysButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      string[] licenseKeyIds = LicenseHelper.GetInstalledLicenseKeysNoThrow();

      if (licenseKeyIds.Length > 0) {
        // Only the first installed ID is used. Setting the text fires m_haspIdTextBox_TextChanged,
        // which updates m_licenseKeyId and the buttons. With no keys the box is left unchanged.
        m_haspIdTextBox.Text = licenseKeyIds.First();
      }
    }

    private void m_checkUpdateButton_Click(object sender, RoutedEventArgs e) {
      // save the received VendorToCustomer to provide a possibility to write it to a file
      m_receivedV2C = LicenseHelper.InternalCheckForLicenseKeyUpdate(m_licenseKeyId);
      m_resultTextBox.Text = m_receivedV2C.Value;
      updateButtonEnablements();
    }

    private void m_haspIdTextBox_TextChanged(object sender, TextChangedEventArgs e) {
      // Rebuilt on every edit so the stored ID always matches the box content.
      m_licenseKeyId = new LicenseId(m_haspIdTextBox.Text);
      updateButtonEnablements();
    }

    private void m_productKeyTextbox_TextChanged(object sender, TextChangedEventArgs e) {
      // Same pattern as the license ID box: each edit replaces the key and re-evaluates the
      // buttons.
      m_productKey = new ProductKey(m_productKeyTextbox.Text);
      updateButtonEnablements();
    }

    private void m_oneClickactivateButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      LicenseHelper.OneStepActivateAndInstallLicense(m_productKey);
      updateButtonEnablements();
    }

    private void m_oneClickUpdateButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      LicenseHelper.OneStepCheckAndUpdateLicense(m_licenseKeyId);
      updateButtonEnablements();
    }

    private void m_checkKeyUseButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      LicenseHelperEx.CheckForActiveLicensesFromProductKey(m_productKey);
    }

    private void m_saveFingerprintbutton_Click(object sender, RoutedEventArgs e) {
      if (Fingerprint.IsNullOrEmpty(m_fingerPrint)) {
        return;
      }
      SaveFileDialog dlg = new SaveFileDialog {
        FileName = $"{Environment.MachineName} Fingerprint.c2v",
        Filter = "Fingerprint Files(*.c2v)|*.c2v|All Files(*.*)|*"
      };

      if (dlg.ShowDialog() == true) {
        File.WriteAllText(dlg.FileName, m_fingerPrint.Value);
      }
    }

    private void m_loadFingerprintButton_Click(object sender, RoutedEventArgs e) {
      OpenFileDialog dlg = new OpenFileDialog() {
        Filter = "Fingerprint Files (*.c2v)|*.c2v|All Files (*.*)|*",
      };

      if (dlg.ShowDialog() == true) {
        m_resultTextBox.Text = "";

        // The file name without extension becomes the fingerprint's first argument, e.g. "PC1
        // Fingerprint.c2v" gives "PC1 Fingerprint"; the file content becomes its value.
        m_fingerPrint = new Fingerprint(Path.GetFileNameWithoutExtension(dlg.FileName), File.ReadAllText(dlg.FileName));
        m_resultTextBox.Text = m_fingerPrint.Value;
        updateButtonEnablements();
      }
    }

    private void m_saveLicensebutton_Click(object sender, RoutedEventArgs e) {
      if (VendorToCustomer.IsNullOrEmpty(m_receivedV2C)) {
        return;
      }
      SaveFileDialog dlg = new SaveFileDialog {
        FileName = "License.v2c",
        Filter = "License Files (*.v2c)|*.v2c|All Files (*.*)|*"
      };

      if (dlg.ShowDialog() == true) {
        File.WriteAllText(dlg.FileName, m_receivedV2C.Value);
      }
    }

    private void m_loadLicensebutton_Click(object sender, RoutedEventArgs e) {
      OpenFileDialog dlg = new OpenFileDialog() {
        Filter = "License Files (*.v2c)|*.v2c|Rehost License Files (*.h2h)|*.h2h|All Files (*.*)|*"
      };
      if (dlg.ShowDialog() == true) {
        m_resultTextBox.Text = "";

        // The filter also offers .h2h rehost files; whatever is read is stored as received license
        // data, enabling apply and save.
        m_receivedV2C = new VendorToCustomer(File.ReadAllText(dlg.FileName));
        m_resultTextBox.Text = m_receivedV2C.Value;
        updateButtonEnablements();
      }
    }

    private void m_rehostButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      // On an empty result the handler returns early, so the buttons keep their previous state.
      string h2h = LicenseHelper.InitiateLicenseTransfer(m_licenseKeyId, m_recipient);

      if (string.IsNullOrEmpty(h2h)) {
        return;
      }

      // The transfer text is shown before the save dialog, so it stays visible if saving is
      // cancelled; exceptions from the dialog or the write are logged instead of propagating.
      try {
        m_resultTextBox.Text = h2h;
        SaveFileDialog dlg = new SaveFileDialog {
          FileName = $"{m_licenseKeyId}-RehostLicense.h2h",
          Filter = "Rehost License Files (*.h2h)|*.h2h|All Files (*.*)|*"
        };

        if (dlg.ShowDialog() == true) {
          File.WriteAllText(dlg.FileName, h2h);
        }
      }
      catch (Exception ex) {
        Logger.Error("Failed", ex);
      }
      updateButtonEnablements();
    }

    private void m_getInfoButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      try {
        // Exceptions are caught and their full text is shown in the result box. A non-empty
        // recipient enables rehost and save info.
        m_recipient = LicenseHelper.InternalGetRecipientInfo();
        if (!string.IsNullOrEmpty(m_recipient)) {
          m_resultTextBox.Text = m_recipient;
        }
      }
      catch (Exception ex) {
        m_resultTextBox.Text = ex.ToString();
      }
      updateButtonEnablements();
    }

    private void m_saveInfoButton_Click(object sender, RoutedEventArgs e) {
      if (string.IsNullOrEmpty(m_recipient)) {
        return;
      }
      SaveFileDialog dlg = new SaveFileDialog {
        FileName = $"{Environment.MachineName} Host Information.id",
        Filter = "Host Information Files (*.id)|*.id|All Files (*.*)|*"
      };

      if (dlg.ShowDialog() == true) {
        File.WriteAllText(dlg.FileName, m_recipient);
      }
    }

    private void m_loadInfoButton_Click(object sender, RoutedEventArgs e) {
      OpenFileDialog dlg = new OpenFileDialog() {
        Filter = "Host Information Files (*.id)|*.id|All Files (*.*)|*",
      };

      if (dlg.ShowDialog() == true) {
        m_resultTextBox.Text = "";
        // The file content is taken unchanged as the recipient info, which rehost later passes to
        // InitiateLicenseTransfer.
        m_recipient = File.ReadAllText(dlg.FileName);
        m_resultTextBox.Text = m_recipient;
        updateButtonEnablements();
      }
    }

    private void m_keyInfoButton_Click(object sender, RoutedEventArgs e) {
      ClearOutput();
      string licenseKeyInformations = LicenseHelperEx.GetLicenseKeyInfo(m_licenseKeyId);
      if (!string.IsNullOrEmpty(licenseKeyInformations)) {
        m_resultTextBox.Text = licenseKeyInformations;
      }
    }
  }
}
