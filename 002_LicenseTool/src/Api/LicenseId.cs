/*
 * License value naming one installed license key; it adds nothing to LicenseValue.
 */
namespace LicenseTool.Api
{
    internal class LicenseId : LicenseValue
    {
        public LicenseId(string value) : base(value)
        {
        }
    }
}
