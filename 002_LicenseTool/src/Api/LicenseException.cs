/*
 * Exception for a failed license step, optionally wrapping the exception that caused it.
 */
using System;

namespace LicenseTool.Api
{
    internal class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }

        public LicenseException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
