/*
 * Holds the shared state of the status banner: a message, optional details, a background brush,
 * the banner's visibility and whether the log link is shown. Pages change this state only through
 * Clear, SetProgress, SetError and SetConfirmation, and each of these sets all five values. Every
 * property setter raises PropertyChanged so bound elements refresh. A single instance is created
 * in the static constructor and exposed as Instance.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace LicenseTool
{
    /// <summary>
    /// UI Feedback for licensing pages
    /// </summary>
    public class UIFeedbackHandler : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor is private and runs Clear, so the first state matches a cleared banner:
        /// collapsed, without text and with the default background.
        /// </summary>
        UIFeedbackHandler()
        {
            Clear();
        }

        #region Singleton
        /// <summary>
        /// Created once in the static constructor, so every page shares the same banner state.
        /// </summary>
        private static UIFeedbackHandler m_instance;
        static UIFeedbackHandler()
        {
            m_instance = new UIFeedbackHandler();
        }
        public static UIFeedbackHandler Instance
        {
            get { return m_instance; }
        }
        #endregion

        #region Properties
        private string m_message;
        public string Message
        {
            get { return m_message; }
            private set
            {
                m_message = value;
                OnPropertyChanged("Message");
            }
        }

        private string m_details;
        public string Details
        {
            get { return m_details; }
            private set
            {
                m_details = value;
                OnPropertyChanged("Details");
            }
        }

        /// <summary>
        /// Alpha 47 out of 255 makes each brush a light translucent tint over whatever lies behind
        /// the banner.
        /// </summary>
        private static Brush Default = new SolidColorBrush(Color.FromArgb(47, 204, 204, 204));
        private static Brush Progress = new SolidColorBrush(Color.FromArgb(47, 60, 146, 202));
        private static Brush Error = new SolidColorBrush(Color.FromArgb(47, 255, 0, 0));
        private static Brush Confirm = new SolidColorBrush(Color.FromArgb(47, 0, 255, 0));

        private Brush m_background;
        public Brush Background
        {
            get { return m_background; }
            private set
            {
                m_background = value;
                OnPropertyChanged("Background");
            }
        }

        /// <summary>
        /// The banner starts collapsed, so it takes no layout space until a message is set.
        /// </summary>
        private Visibility m_visible = Visibility.Collapsed;

        public Visibility Visibility
        {
            get { return m_visible; }
            private set
            {
                m_visible = value;
                OnPropertyChanged("Visibility");
            }
        }

        private Visibility m_showLog = Visibility.Hidden;

        public Visibility ShowLog
        {
            get { return m_showLog; }
            private set
            {
                m_showLog = value;
                OnPropertyChanged("ShowLog");
            }
        }

        #endregion


        #region Functions
        public event PropertyChangedEventHandler PropertyChanged;
        
        public void Clear()
        {
            Visibility = Visibility.Collapsed;
            // Clear collapses the whole banner, whereas ShowLog is only hidden.
            ShowLog = Visibility.Hidden;
            Message = null;
            Details = null;
            Background = Default;
        }
        public void SetProgress(string message, string details = null)
        {
            Message = message;
            Details = details;
            Background = Progress;
            ShowLog = Visibility.Hidden;
            Visibility = Visibility.Visible;
        }
        public void SetError(string message, string details)
        {
            Message = message;
            Details = details;
            Background = Error;
            // Only SetError makes ShowLog visible.
            ShowLog = Visibility.Visible;
            Visibility = Visibility.Visible;
        }
        public void SetConfirmation(string message, string details)
        {
            Message = message;
            Details = details;
            Background = Confirm;
            ShowLog = Visibility.Hidden;
            Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Property names are passed as string literals, so renaming a property means updating its
        /// string here as well.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
