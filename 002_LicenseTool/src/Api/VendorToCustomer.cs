namespace LicenseTool.Api
{
    /// <summary>
    /// A license (or license update) as the license server sends it to this computer.
    /// </summary>
    internal class VendorToCustomer : LicenseValue
    {
        public VendorToCustomer(string value) : base(value)
        {
        }
    }
}
