/*
 * Checks the key information and the product key lookup of LicenseHelperEx against a fresh
 * LicenseStore.
 */
using System.Xml.Linq;
using LicenseTool.Api;

namespace LicenseTool.Tests
{
    [Collection(LicenseStoreCollection.Name)]
    public class LicenseHelperExTests
    {
        [Fact]
        public async Task KeyInfoNamesAnInstalledKey()
        {
            using var store = new LicenseStore();
            await store.Install("K1");

            // The key information is XML whose root id attribute names the key. An empty license
            // id gives an empty string rather than XML.
            Assert.Equal("K1", (string) XElement.Parse(LicenseHelperEx.GetLicenseKeyInfo(new LicenseId("K1"))).Attribute("id"));
            Assert.Equal(string.Empty, LicenseHelperEx.GetLicenseKeyInfo(new LicenseId("")));
        }

        [Fact]
        public void ProductKeyUseWithoutInstalledKeysIsEmpty()
        {
            using var store = new LicenseStore();

            // With no key installed, the product key matches no active license.
            Assert.Empty(LicenseHelperEx.CheckForActiveLicensesFromProductKey(new ProductKey("K1")));
        }
    }
}
