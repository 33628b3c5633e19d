/*
 * Runs the command line Handler against the stub license runtime and server. The cases are help
 * output, an activation that the server refuses, an update when none is available, and arguments
 * that name no action. Each case checks the boolean result of Run, a thrown LicenseException or
 * the state of the store.
 */
using LicenseTool.Api;
using LicenseTool.CommandLine;

namespace LicenseTool.Tests
{
    /// <summary>
    /// Tests in the same collection don't run in parallel. That matters because these tests set the
    /// process-wide store variable and the console.
    /// </summary>
    [Collection(LicenseStoreCollection.Name)]
    public class CommandLineTests
    {
        [Fact]
        public void HelpPrintsTheParameters()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is process-wide, so it is redirected only for this call and restored
            // in finally, even if Run throws.
            Console.SetOut(output);
            try
            {
                // Activation throws here, as the next test shows. A true result without an
                // exception therefore means that -help keeps the other arguments from running.
                Assert.True(new Handler().Run(["-help", "-productkey", "K1", "-activate"]));
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("-productkey <product key>", output.ToString());
            Assert.Contains("-update : update given license key", output.ToString());
        }

        [Fact]
        public void ActivateEndsInTheServersRefusal()
        {
            using var store = new LicenseStore();

            // The stub server refuses the login, so the exception's message names the product key
            // and no license is installed.
            var error = Assert.Throws<LicenseException>(() => new Handler().Run(["-productkey", "K1", "-activate"]));
            Assert.Contains("K1", error.Message);
            Assert.Empty(LicenseHelper.GetInstalledLicenseKeysNoThrow());
        }

        [Fact]
        public async Task UpdateWithoutAnUpdateLeavesTheLicense()
        {
            using var store = new LicenseStore();
            // The server offers no update for K1, so Run returns true and the key file still holds
            // exactly the text installed here.
            var license = await store.Install("K1");

            Assert.True(new Handler().Run(["-licensekey", "K1", "-update"]));
            Assert.Equal(license, File.ReadAllText(Path.Combine(store.StorePath, "K1.v2c")));
        }

        [Fact]
        public void ArgumentsNamingNoActionReturnFalse()
        {
            // Passing no arguments, a product key without an action, or actions without any key
            // makes Run return false without throwing.
            Assert.False(new Handler().Run([]));
            Assert.False(new Handler().Run(["-productkey", "K1"]));
            Assert.False(new Handler().Run(["-update", "-activate"]));
        }
    }
}
