/*
 * Common base of the small license values (product key, license id, license, fingerprint): holds
 * the text, prints it, and tells whether a value is missing.
 */
namespace LicenseTool.Api
{
    internal abstract class LicenseValue
    {
        protected LicenseValue(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static bool IsNullOrEmpty(LicenseValue value)
        {
            return value == null || string.IsNullOrEmpty(value.Value);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
