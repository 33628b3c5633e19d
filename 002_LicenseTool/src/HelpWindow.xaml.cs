/*
 * Shows the FAQ in a help window, reading it as UTF-8 markdown from the application resource
 * FAQ.md. At most one such window exists at a time. ShowHelpWindow creates the window on its first
 * call and afterwards only activates it. OnClosed clears the instance, so the next call builds a
 * new window, because a closed WPF window can't be shown again.
 */
using Markdig;
using System;
using System.IO;
using System.Text;
using System.Windows;

namespace LicenseTool {
  using Markdig.Wpf;
  public partial class HelpWindow : Window {
    private static HelpWindow m_instance = null;
    private HelpWindow() {
      InitializeComponent();
      try {
        var uriFaqMd = new Uri("/FAQ.md", UriKind.Relative);
        var resource = Application.GetResourceStream(uriFaqMd);
        var markdown = string.Empty;
        using (var reader = new StreamReader(resource.Stream, Encoding.UTF8)) {
          markdown = reader.ReadToEnd();
        }
        m_viewer.Markdown = markdown;
      } catch {
      }
    }

    protected override void OnClosed(EventArgs e) {
      base.OnClosed(e);
      m_instance = null;
    }

    public static void ShowHelpWindow() {
      if (m_instance == null) {
        m_instance = new HelpWindow();
        m_instance.Show();
      } else {
        m_instance.Activate();
      }
    }
  }
}
