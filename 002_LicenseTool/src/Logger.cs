using System.Runtime.CompilerServices;
using log4net;

namespace LicenseTool
{
    //! Access to logger
    class Logger
    {
        private readonly static ILog s_log
                = LogManager.GetLogger("LicenseTool");

        public static void Error(string message, System.Exception ex, [CallerMemberName] string caller = "")
        {
            var msg = (string.IsNullOrEmpty(caller) ? "" : caller + ": ") + message;
            s_log.Error(msg, ex);
        }
        public static void Error(string message, [CallerMemberName] string caller = "")
        {
            var msg = (string.IsNullOrEmpty(caller) ? "" : caller + ": ") + message;
            s_log.Error(msg);
        }

        public static void Info(string message, [CallerMemberName] string caller = "")
        {
            var msg = (string.IsNullOrEmpty(caller) ? "" : caller + ": ") + message;
            s_log.Info(msg);
        }

        public static void Warn(string message, [CallerMemberName] string caller = "")
        {
            var msg = (string.IsNullOrEmpty(caller) ? "" : caller + ": ") + message;
            s_log.Warn(msg);
        }
    }
}
