/*
 * Runs the console mode. Run parses the arguments into switch objects, then shows help, opens the
 * advanced view as a dialog, activates with a product key, or updates a license and returns true;
 * it returns false when no action matched. Before printing, it attaches to the parent process's
 * console through Kernel32. The checks run in a fixed order, so help wins over the other actions,
 * the advanced view over activation, and activation over update.
 */
using System;
using LicenseTool.Api;

namespace LicenseTool.CommandLine
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    class Handler
    {
        [DllImport("Kernel32.dll", EntryPoint = "AttachConsole")]
        private static extern bool AttachConsole(int processId);

        [DllImport("kernel32.dll", EntryPoint = "FreeConsole")]
        private static extern bool FreeConsole();

        public bool Run(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            var product = new Argument("-productkey", true);
            var license = new Argument("-licensekey", true);
            var activate = new Argument("-activate");
            var update = new Argument("-update");
            var help = new Argument("-help");
            var advanced = new Argument("-advanced", false);
            var internalApi = new Argument("-internal", false);

            Parser.Parse(args, product, license, activate, update, help, advanced, internalApi);

            // Enabled before any action is handled, so it applies to whichever action follows.
            if (internalApi.Specified)
            {
                EmsApi.Instance.EnableInternalAccess();
            }

            if (help.Specified)
            {
                AttachConsole();
                Console.WriteLine("\ncalnera Licensing Tool\n");
                Console.WriteLine("Parameters:");
                Console.WriteLine("-productkey <product key>");
                Console.WriteLine("-licensekey <license or HASP key id>");
                Console.WriteLine("-activate : activate license for the given product key");
                Console.WriteLine("-update : update given license key (if update is available)");
                return true;
            }

            if (advanced.Specified)
            {
                ShowAdvancedWindow();
                return true;
            }

            // Both switches must be given. If -productkey comes last with nothing after it, Value
            // stays null and is still passed to ProductKey.
            if (product.Specified & activate.Specified)
            {
                var productKey = new ProductKey(product.Value);
                AttachConsole();
                Console.WriteLine("\ncalnera Licensing Tool\n");
                Console.WriteLine($"activating with product key {productKey}... ");
                LicenseHelper.OneStepActivateAndInstallLicense(productKey);
                return true;
            }

            if (license.Specified & update.Specified)
            {
                var licenseId = new LicenseId(license.Value);
                AttachConsole();
                Console.WriteLine("\ncalnera Licensing Tool\n");
                Console.WriteLine($"fetching license updates for license key id {licenseId}... ");
                LicenseHelper.OneStepCheckAndUpdateLicense(licenseId);
                return true;
            }

            return false;
        }

        // Apart from Run and never inlined into it, so that Run loads no desktop assembly unless
        // -advanced is given.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowAdvancedWindow()
        {
            new AdvancedWindow().ShowDialog();
        }

        private static void AttachConsole()
        {
            // Passes -1, which asks Windows to attach to the parent process's console; the boolean
            // result is ignored.
            AttachConsole(-1);
        }
    }
}
