/*
 * Drives LicenseTasks end to end, with a fresh LicenseStore for each test. It covers saving
 * fingerprint and recipient files, installing license files, transferring a key away and back,
 * requesting, activating and updating licenses, and checking and installing the driver. Results
 * are read back from the XML files written and from the list of installed keys. Every refusal is
 * expected as a LicenseException.
 */
using System.Xml.Linq;
using LicenseTool.Api;

namespace LicenseTool.Tests
{
    [Collection(LicenseStoreCollection.Name)]
    public class LicenseTasksTests
    {
        /// <summary>
        /// Reads the machine attribute of an XML file's root element; it throws if the file is
        /// missing or is not XML.
        /// </summary>
        private static string Machine(string file) => (string) XElement.Load(file).Attribute("machine");

        [Fact]
        public async Task FingerprintFileNamesThisMachine()
        {
            using var store = new LicenseStore();
            // WorkFile without content only builds the path, so the file exists afterwards only if
            // AsyncSaveFingerprint wrote it.
            var file = store.WorkFile(Environment.MachineName + "_Fingerprint.c2v");

            await LicenseTasks.AsyncSaveFingerprint(file, true);

            Assert.Equal(Environment.MachineName, Machine(file));
        }

        [Fact]
        public async Task InstalledLicenseFilesAreListed()
        {
            using var store = new LicenseStore();
            // The keys are installed out of order, but the key list is sorted ordinally, so K1
            // comes before K2.
            await store.Install("K2");
            await store.Install("K1");

            Assert.Equal(["K1", "K2"], LicenseHelper.GetInstalledLicenseKeysNoThrow());
        }

        [Fact]
        public async Task LicenseFileThatIsNotOneThrows()
        {
            using var store = new LicenseStore();

            // Text that is not XML and a license element without a key attribute are both rejected
            // before anything is written, so the store stays empty.
            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncInstallLicenseUpdate(store.WorkFile("a.v2c", "no license")));
            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncInstallLicenseUpdate(store.WorkFile("b.v2c", "<license />")));
            Assert.Empty(LicenseHelper.GetInstalledLicenseKeysNoThrow());
        }

        [Fact]
        public async Task RecipientFileNamesThisMachine()
        {
            using var store = new LicenseStore();
            var file = store.WorkFile("Recipient.id");

            // The recipient file holds this computer's recipient information, and its machine
            // attribute is read back.
            await LicenseTasks.AsyncSaveTransferRecipient(file);

            Assert.Equal(Environment.MachineName, Machine(file));
        }

        [Fact]
        public async Task TransferredLicenseLeavesAndComesBack()
        {
            using var store = new LicenseStore();
            await store.Install("K1");
            await LicenseTasks.AsyncSaveTransferRecipient(store.WorkFile("Recipient.id"));
            var h2h = store.WorkFile("K1_RehostLicense.h2h");

            // The recipient text comes from the file just saved, that is, from this computer. The
            // transfer writes the h2h file and removes K1 from the store.
            await LicenseTasks.AsyncTransferLicense(new LicenseId("K1"), File.ReadAllText(store.WorkFile("Recipient.id")), h2h);
            Assert.Empty(LicenseHelper.GetInstalledLicenseKeysNoThrow());

            // The h2h carries the key and names this computer as recipient, so installing it puts
            // K1 back.
            await LicenseTasks.AsyncInstallLicenseUpdate(h2h);
            Assert.Equal(["K1"], LicenseHelper.GetInstalledLicenseKeysNoThrow());
        }

        [Fact]
        public async Task TransferErrorsThrow()
        {
            using var store = new LicenseStore();
            // An h2h addressed to another machine must be refused on install.
            var otherMachine = store.WorkFile("other.h2h", "<h2h key=\"K1\" recipient=\"other-machine\"><license key=\"K1\" /></h2h>");

            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncInstallLicenseUpdate(otherMachine));
            // K9 is not installed, so the transfer fails before any h2h file is written, as the
            // last assert checks.
            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncTransferLicense(
                new LicenseId("K9"), "<recipient machine=\"other-machine\" />", store.WorkFile("K9.h2h")));
            Assert.Empty(LicenseHelper.GetInstalledLicenseKeysNoThrow());
            Assert.False(File.Exists(store.WorkFile("K9.h2h")));
        }

        [Fact]
        public async Task RequestedLicenseIsRefusedAndNoFileWritten()
        {
            // With no driver installed, requesting a license for this fingerprint still ends in a
            // LicenseException, and the license file must not be created.
            using var store = new LicenseStore(driverInstalled: false);
            var license = store.WorkFile("PC_License.v2c");

            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncRequestLicense(
                new ProductKey("K1"), new Fingerprint("PC_Fingerprint", "<fingerprint machine=\"PC\" />"), license));
            Assert.False(File.Exists(license));
        }

        [Fact]
        public async Task OnlineActivationIsRefused()
        {
            using var store = new LicenseStore();

            // The stub server refuses the login, so one-step activation throws.
            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncOnlineActivation(new ProductKey("K1")));
        }

        [Fact]
        public async Task OnlineUpdateWithoutAnUpdateReturnsFalse()
        {
            using var store = new LicenseStore();
            await store.Install("K1");

            // For an installed key the server offers no update, so the result is false. For K9,
            // which is not installed, the check throws.
            Assert.False(await LicenseTasks.AsyncLicenseUpdate(new LicenseId("K1")));
            await Assert.ThrowsAsync<LicenseException>(() => LicenseTasks.AsyncLicenseUpdate(new LicenseId("K9")));
        }

        [Fact]
        public async Task DriverCheckFollowsTheStore()
        {
            // The driver counts as installed exactly while the store folder exists, and
            // LicenseStore creates that folder only when driverInstalled is true.
            using (new LicenseStore(driverInstalled: false))
                Assert.False(await LicenseTasks.CheckHaspDriver());
            using (new LicenseStore())
                Assert.True(await LicenseTasks.CheckHaspDriver());
        }

        [Fact]
        public async Task DriverInstallWithoutItsInstallerThrows()
        {
            // No LicenseStore is set up here; RunInstallDriver is expected to fail with a
            // LicenseException.
            await Assert.ThrowsAsync<LicenseException>(LicenseTasks.RunInstallDriver);
        }
    }
}
