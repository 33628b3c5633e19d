/*
 * STAND-IN for the vendor's license driver installer, which can't be had here. It installs the
 * driver of the license runtime stand-in (stubs/HaspApi.cs): it creates that runtime's store
 * folder, the one named by the environment variable CALNERA_LICENSE_STORE, else
 * calnera-license-store under LocalApplicationData.
 */
namespace LicenseTool.LicenseDriver
{
    internal static class Program
    {
        private static int Main()
        {
            var storePath = Environment.GetEnvironmentVariable("CALNERA_LICENSE_STORE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "calnera-license-store");
            Directory.CreateDirectory(storePath);
            Console.WriteLine("The license driver is installed.");
            return 0;
        }
    }
}
