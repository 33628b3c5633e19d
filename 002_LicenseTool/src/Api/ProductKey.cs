/*
 * License value holding a product key; it adds nothing to LicenseValue.
 */
namespace LicenseTool.Api
{
    internal class ProductKey : LicenseValue
    {
        public ProductKey(string value) : base(value)
        {
        }
    }
}
