/*
 * Checks how LicenseFiles names the manual-activation license file after its fingerprint file, and
 * how it finds a fingerprint file in the working folder.
 */
namespace LicenseTool.Tests
{
    [Collection(LicenseStoreCollection.Name)]
    public class LicenseFilesTests
    {
        [Fact]
        public void DefaultLicenseNameComesFromTheFingerprintName()
        {
            // PC_fingerprint.C2V, with this casing, maps to PC_License.v2c in the same folder.
            // PC.c2v lacks the _fingerprint part and gives null.
            Assert.Equal(Path.Combine("dir", "PC_License.v2c"),
                LicenseFiles.GetDefaultManualActivationLicenseFile(Path.Combine("dir", "PC_fingerprint.C2V")));
            Assert.Null(LicenseFiles.GetDefaultManualActivationLicenseFile("PC.c2v"));
        }

        [Fact]
        public void FingerprintFileInTheWorkingFolderIsFound()
        {
            using var store = new LicenseStore();
            var fingerprint = store.WorkFile("PC_Fingerprint.c2v", "<fingerprint />");
            var workingFolder = Directory.GetCurrentDirectory();
            // The current directory is process-wide, so it is switched only for the search and
            // restored in finally.
            Directory.SetCurrentDirectory(store.WorkPath);
            try
            {
                Assert.Equal(fingerprint, LicenseFiles.FindManualActivationFingerprintFile());
            }
            finally
            {
                Directory.SetCurrentDirectory(workingFolder);
            }
        }
    }
}
