/*
 * The license logic behind the pages, the command line and the advanced view. It reaches the
 * license runtime only through HaspApi and the license server only through EmsApi. Each outcome is
 * logged; a step that fails throws a LicenseException whose message the pages show.
 */
using System;
using System.Runtime.CompilerServices;

namespace LicenseTool.Api
{
    internal static class LicenseHelper
    {
        public static Fingerprint GetFingerprint()
        {
            var fingerprint = Run(() => new Fingerprint(Environment.MachineName, HaspApi.Instance.GetFingerprint()),
                "Unable to read the fingerprint of this computer.");
            Logger.Info("Fingerprint of " + fingerprint.Id + " read.");
            return fingerprint;
        }

        /// <summary>
        /// Logs in at the license server; a refusal is logged and returned as false.
        /// </summary>
        public static bool InternalLoginWithProductKey(ProductKey productKey)
        {
            var loggedIn = Run(() => EmsApi.Instance.LoginWithProductKey(productKey.Value),
                "Login with product key " + productKey + " failed.");
            if (loggedIn)
                Logger.Info("Logged in with product key " + productKey + ".");
            else
                Logger.Error("The license server refused the login with product key " + productKey + ".");
            return loggedIn;
        }

        public static VendorToCustomer InternalActivateLicenseWithProductKey(Fingerprint fingerprint, ProductKey productKey)
        {
            var failure = "Activation of product key " + productKey + " failed.";
            var license = Run(() => new VendorToCustomer(EmsApi.Instance.ActivateWithFingerprint(productKey.Value, fingerprint.Value)),
                failure);
            if (VendorToCustomer.IsNullOrEmpty(license))
            {
                Logger.Error(failure);
                throw new LicenseException(failure);
            }

            Logger.Info("Product key " + productKey + " activated.");
            return license;
        }

        /// <summary>
        /// Login and activation only, with no call to the license runtime: the offline activation
        /// tool runs it on a computer without the license driver.
        /// </summary>
        public static VendorToCustomer ActivateAndCreateLicense(Fingerprint fingerprint, ProductKey productKey)
        {
            if (!InternalLoginWithProductKey(productKey))
                throw new LicenseException("Login with product key " + productKey + " failed.");

            return InternalActivateLicenseWithProductKey(fingerprint, productKey);
        }

        public static void ApplyLicenseUpdate(VendorToCustomer license)
        {
            Run(() => HaspApi.Instance.ApplyV2C(license.Value), "Unable to install the license.");
            Logger.Info("License installed.");
        }

        public static void OneStepActivateAndInstallLicense(ProductKey productKey)
        {
            ApplyLicenseUpdate(ActivateAndCreateLicense(GetFingerprint(), productKey));
        }

        public static string[] GetInstalledLicenseKeysNoThrow()
        {
            try
            {
                var keys = HaspApi.Instance.GetKeys();
                Logger.Info("Installed license keys: " + string.Join(", ", keys));
                return keys;
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to list the installed license keys.", ex);
                return [];
            }
        }

        /// <summary>
        /// Never null: an empty value means that there is no update.
        /// </summary>
        public static VendorToCustomer InternalCheckForLicenseKeyUpdate(LicenseId licenseId)
        {
            var update = Run(() => new VendorToCustomer(EmsApi.Instance.GetUpdateInfo(HaspApi.Instance.GetC2V(licenseId.Value))),
                "Unable to check license key " + licenseId + " for updates.");
            Logger.Info((VendorToCustomer.IsNullOrEmpty(update) ? "No update" : "An update") + " for license key " + licenseId + ".");
            return update;
        }

        public static bool OneStepCheckAndUpdateLicense(LicenseId licenseId)
        {
            var update = InternalCheckForLicenseKeyUpdate(licenseId);
            if (VendorToCustomer.IsNullOrEmpty(update))
                return false;

            ApplyLicenseUpdate(update);
            return true;
        }

        /// <summary>
        /// Moves the license off this computer: returns the license for the recipient (H2H).
        /// </summary>
        public static string InitiateLicenseTransfer(LicenseId licenseId, string recipient)
        {
            var failure = "Unable to transfer license key " + licenseId + ".";
            if (Run(() => HaspApi.Instance.HasActiveSessions(licenseId.Value), failure) == true)
            {
                var inUse = "License key " + licenseId + " is in use and can't be transferred.";
                Logger.Error(inUse);
                throw new LicenseException(inUse);
            }

            var h2h = Run(() => HaspApi.Instance.GetH2H(licenseId.Value, recipient), failure);
            Logger.Info("License key " + licenseId + " transferred.");
            return h2h;
        }

        public static string InternalGetRecipientInfo()
        {
            var recipient = Run(() => HaspApi.Instance.GetLicenseManagerInfo(),
                "Unable to read the recipient information of this computer.");
            Logger.Info("Recipient information read.");
            return recipient;
        }

        public static bool CheckHaspDriver()
        {
            var installed = Run(() => HaspApi.Instance.HasVendorLib(), "Unable to check the license driver.");
            if (installed)
                Logger.Info("License driver installed.");
            else
                Logger.Warn("License driver not installed.");
            return installed;
        }

        /// <summary>
        /// Runs one step: a failure is logged under the caller's name and thrown as a
        /// LicenseException (one from the runtime keeps its own message).
        /// </summary>
        private static T Run<T>(Func<T> step, string failure, [CallerMemberName] string caller = "")
        {
            try
            {
                return step();
            }
            catch (LicenseException ex)
            {
                Logger.Error(failure, ex, caller);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(failure, ex, caller);
                throw new LicenseException(failure, ex);
            }
        }

        private static void Run(Action step, string failure, [CallerMemberName] string caller = "")
        {
            Run(() => { step(); return true; }, failure, caller);
        }
    }
}
