/*
 * Static logging entry points for errors, information and warnings; the compiler fills caller with
 * the calling member's name via CallerMemberName unless a value is passed.
 */
using System;
using System.Runtime.CompilerServices;

namespace LicenseTool
{
    class Logger
    {
        public static void Error(string message, Exception ex, [CallerMemberName] string caller = "")
        {
        }

        public static void Error(string message, [CallerMemberName] string caller = "")
        {
        }

        public static void Info(string message, [CallerMemberName] string caller = "")
        {
        }

        public static void Warn(string message, [CallerMemberName] string caller = "")
        {
        }
    }
}
