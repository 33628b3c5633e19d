/*
 * Static helpers that pair the local key API (HaspApi.Instance) and the license service
 * (EmsApi.Instance) with logging. The product key check reads the installed key IDs, logs in with
 * the product key, fetches that key's info XML and keeps only the listed protectionKeyId values
 * found locally. Failures are handled differently per helper: key info falls back to an empty
 * string, product key info rethrows, and logout turns exceptions into LicenseException.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace LicenseTool.Api
{
    internal class LicenseHelperEx
    {
        /// <summary>
        /// Returns an empty array when no keys are installed, the info is empty or parsing fails; a
        /// null or empty product key throws.
        /// </summary>
        public static string[] CheckForActiveLicensesFromProductKey(ProductKey productKey)
        {
            if (ProductKey.IsNullOrEmpty(productKey))
                throw new ArgumentNullException(nameof(productKey));

            var licenseKeysOnStick = LicenseHelper.GetInstalledLicenseKeysNoThrow();
            if (licenseKeysOnStick == null || licenseKeysOnStick.Length == 0)
            {
                // no need to check for specific license keys if there are no keys on the license stick
                return [];
            }

            // The info query below relies on this login, since GetProductkeyInfo does not log in
            // itself.
            LicenseHelper.InternalLoginWithProductKey(productKey);

            // Called outside the try, so an exception that GetProductkeyInfo rethrows reaches the
            // caller instead of becoming an empty array.
            var productKeyInfoXml = GetProductkeyInfo(productKey);
            if (string.IsNullOrEmpty(productKeyInfoXml))
                return [];
            try
            {
                // Example: AID entries with protectionKeyId A, B, B and installed keys B, C give
                // [B]; Intersect also drops duplicates.
                var result = XElement.Parse(productKeyInfoXml).Descendants("AID")
                    .Select(i => (string)i.Attribute("protectionKeyId"))
                    .Intersect(licenseKeysOnStick)
                    .ToArray();

                if (result.Length == 0)
                    Logger.Warn("No license ID from that product key installed currently.",
                        nameof(CheckForActiveLicensesFromProductKey));
                else
                    Logger.Info("License IDs from product key installed locally: " + string.Join(", ", result),
                        nameof(CheckForActiveLicensesFromProductKey));

                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed", ex, nameof(CheckForActiveLicensesFromProductKey));
                return [];
            }
        }

        /// <summary>
        /// Returns an empty string for a missing ID or a thrown exception, but an empty or null API
        /// result is returned unchanged after logging.
        /// </summary>
        public static string GetLicenseKeyInfo(LicenseId licenseKeyId)
        {
            if (LicenseId.IsNullOrEmpty(licenseKeyId))
            {
                Logger.Error("No license key ID given.", nameof(GetLicenseKeyInfo));
                return string.Empty;
            }

            try
            {
                var keyInfoXml = HaspApi.Instance.GetKeyInfo(licenseKeyId.Value);
                if (string.IsNullOrEmpty(keyInfoXml))
                    Logger.Error("Unable to get information for license key " + licenseKeyId,
                        nameof(GetLicenseKeyInfo));
                return keyInfoXml;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed", ex, nameof(GetLicenseKeyInfo));
            }

            return string.Empty;
        }

        /// <summary>
        /// Service failures are logged and rethrown here, while an empty result only logs a
        /// warning.
        /// </summary>
        public static string GetProductkeyInfo(ProductKey productKey)
        {
            if (ProductKey.IsNullOrEmpty(productKey)) throw new ArgumentNullException(nameof(productKey));

            try
            {
                var keyInfoXml = EmsApi.Instance.GetProductKeyInfo(productKey.Value);
                if (string.IsNullOrEmpty(keyInfoXml))
                    Logger.Warn("Unable to retrieve info about product key " + productKey, nameof(GetProductkeyInfo));

                return keyInfoXml;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to retrieve info for " + productKey, e, nameof(GetProductkeyInfo));
                throw;
            }
        }

        /// <summary>
        /// A false result from the service is only logged, whereas an exception becomes a
        /// LicenseException for the caller.
        /// </summary>
        public static void Logout()
        {
            try
            {
                if (EmsApi.Instance.Logout())
                    Logger.Info("Successfully logged out.", nameof(Logout));
                else
                    Logger.Error("Failed to logout.", nameof(Logout));
            }
            catch (Exception e)
            {
                Logger.Error("Failed to logout.", e, nameof(Logout));
                throw new LicenseException("EMS Logout failed.");
            }
        }
    }
}
