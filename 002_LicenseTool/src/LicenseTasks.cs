/*
 * Moves each licensing operation off the UI thread with Task.Run, so pages can await it through
 * the RunAsync extensions. Most tasks make a single LicenseHelper call, reading a file's text
 * before the call or writing the returned text after it. Only RunInstallDriver catches exceptions.
 * In every other method a failure faults the returned task for the awaiting caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using LicenseTool.Api;

namespace LicenseTool
{

    /// <summary>
    /// Task wrapper for async licensing tasks.
    /// </summary>
    class LicenseTasks
    {
        public static Task AsyncRequestLicense(ProductKey productKey, Fingerprint fingerprint, string filename)
        {
            return Task.Run(() =>
            {
                var license = LicenseHelper.ActivateAndCreateLicense(fingerprint, productKey);
                // The license text is written to filename, creating the file or replacing its
                // contents.
                File.WriteAllText(filename, license.Value);
            });

        }

        public static Task<bool> CheckHaspDriver()
        {
            return Task.Run(() =>
            {
                // True means the driver is present. RunWithCheckDriver offers installation when
                // the result is false.
                return LicenseHelper.CheckHaspDriver();
            });
        }

        public static Task RunInstallDriver()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Launches the installer from the LicenseDriver subfolder of the program's
                    // folder and blocks this worker thread until the installer exits.
                    var proc = Process.Start(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "LicenseDriver", "CalneraLicenseDriver.exe"));
                    proc.WaitForExit();
                }
                catch(Exception ex)
                {
                    // The failure is logged with its full exception before being rethrown, because
                    // the UI shows only the message.
                    Logger.Error("Driver install failed", ex);
                    throw new LicenseException("Driver install failed", ex);
                }
            });
        }

        public static Task AsyncOnlineActivation(ProductKey productKey)
        {
            return Task.Run(() =>
            {
                LicenseHelper.OneStepActivateAndInstallLicense(productKey);
            });
        }

        public static Task<bool> AsyncLicenseUpdate(LicenseId licenseKey)
        {
            return Task.Run(() =>
            {
                // The helper's bool result is passed through unchanged.
                return LicenseHelper.OneStepCheckAndUpdateLicense(licenseKey);
            });
        }

        public static Task AsyncSaveFingerprint(string filename, bool copyTool)
        {
            return Task.Run(() =>
            {
                var fp = LicenseHelper.GetFingerprint();
                // Making the path absolute first matters for a bare name like
                // PC01_Fingerprint.c2v, where GetDirectoryName would otherwise return an empty
                // string instead of a real folder.
                filename = Path.GetFullPath(filename);
                File.WriteAllText(filename, fp.Value);
                if(copyTool)
                {
                    // The tool lands in the same folder as the saved fingerprint.
                    LicenseFiles.CopyOfflineActivationTool(Path.GetDirectoryName(filename));
                }
            });
        }

        public static Task AsyncInstallLicenseUpdate(string filename)
        {
            return Task.Run(() =>
            {
                // The whole file text is wrapped unchanged and applied by the helper.
                var v2c = new VendorToCustomer(File.ReadAllText(filename));
                LicenseHelper.ApplyLicenseUpdate(v2c);
            });
        }

        public static Task AsyncSaveTransferRecipient(string filename)
        {
            return Task.Run(() =>
            {
                var recipient = LicenseHelper.InternalGetRecipientInfo();
                File.WriteAllText(filename, recipient);
            });
        }

        public static Task AsyncTransferLicense(LicenseId licenseId, string recipient, string filename)
        {
            return Task.Run(() =>
            {
                // The returned transfer text is written to filename, replacing any existing
                // content.
                var h2h = LicenseHelper.InitiateLicenseTransfer(licenseId, recipient);
                File.WriteAllText(filename, h2h);
            });

        }
    }
}
