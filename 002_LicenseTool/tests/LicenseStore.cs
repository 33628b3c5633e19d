/*
 * A fresh license store for one test: a temporary folder named by CALNERA_LICENSE_STORE, which the
 * runtime stand-in reads (the driver counts as installed while it exists), and a work folder
 * beside it for the files that the test writes and reads.
 */
namespace LicenseTool.Tests
{
    [CollectionDefinition(Name)]
    public class LicenseStoreCollection
    {
        public const string Name = "LicenseStore";
    }

    internal sealed class LicenseStore : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "calnera-tests-" + Guid.NewGuid().ToString("N"));

        public LicenseStore(bool driverInstalled = true)
        {
            StorePath = Path.Combine(m_root, "store");
            WorkPath = Directory.CreateDirectory(Path.Combine(m_root, "work")).FullName;
            if (driverInstalled)
                Directory.CreateDirectory(StorePath);
            Environment.SetEnvironmentVariable("CALNERA_LICENSE_STORE", StorePath);
        }

        public string StorePath { get; }

        public string WorkPath { get; }

        public string WorkFile(string name, string content = null)
        {
            var path = Path.Combine(WorkPath, name);
            if (content != null)
                File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Installs a license for the key as a license file would, and returns its text.
        /// </summary>
        public async Task<string> Install(string keyId)
        {
            var license = $"<license key=\"{keyId}\" />";
            await LicenseTasks.AsyncInstallLicenseUpdate(WorkFile(keyId + ".v2c", license));
            return license;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CALNERA_LICENSE_STORE", null);
            Directory.Delete(m_root, true);
        }
    }
}
