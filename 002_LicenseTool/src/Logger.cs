/*
 * Static logging entry points for errors, information and warnings; the compiler fills caller with
 * the calling member's name via CallerMemberName unless a value is passed.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace LicenseTool
{
    //! Access to logger
    class Logger
    {
        private readonly static ILog s_log
                = LogManager.GetLogger("LicenseTool");

        // The log file of both programs, which their "Show log file" opens.
        public static string LogFile { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "calnera-license.log");

        // Both programs log to LogFile and to the console, which the command line attaches.
        static Logger()
        {
            var layout = new PatternLayout("%date %-5level %message%newline%exception");
            var file = new FileAppender
            {
                File = LogFile,
                Layout = layout
            };
            file.ActivateOptions();
            var console = new ConsoleAppender { Layout = layout };
            console.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Logger).Assembly), file, console);
        }

        public static void Error(string message, Exception ex, [CallerMemberName] string caller = "")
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
