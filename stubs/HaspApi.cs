/*
 * STAND-IN for the vendor's license runtime (license driver, license manager, license keys), which
 * can't be had here. It keeps each installed license key as a file <id>.v2c, holding the last
 * license applied to it, in a store folder: the one named by the environment variable
 * CALNERA_LICENSE_STORE (read at each call), else calnera-license-store under LocalApplicationData.
 * The driver counts as installed while that folder exists; every other call needs it. Fingerprint,
 * C2V, recipient information, key information and H2H are its own small XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace LicenseTool.Api
{
    internal class HaspApi : IHaspApi
    {
        private static readonly HaspApi s_instance = new HaspApi();

        public static IHaspApi Instance => s_instance;

        public bool HasVendorLib()
        {
            return Directory.Exists(StorePath());
        }

        public bool? HasActiveSessions(string haspId)
        {
            return File.Exists(KeyFile(haspId)) ? false : null;
        }

        public void ApplyV2C(string v2c)
        {
            var license = ParseOrNull(v2c);
            var keyId = (string) license?.Attribute("key");
            if (string.IsNullOrEmpty(keyId))
                throw new LicenseException("The file does not hold a license.");

            var recipient = (string) license.Attribute("recipient");
            if (recipient != null && recipient != Environment.MachineName)
                throw new LicenseException("The license is meant for " + recipient + ", not for this computer.");

            File.WriteAllText(KeyFile(keyId), v2c);
        }

        public string GetC2V(string haspId)
        {
            InstalledKeyFile(haspId);
            return new XElement("c2v",
                new XAttribute("key", haspId),
                new XAttribute("machine", Environment.MachineName)).ToString();
        }

        public string GetFingerprint()
        {
            return new XElement("fingerprint",
                new XAttribute("machine", Environment.MachineName),
                GetKeys().Select(id => new XElement("key", new XAttribute("id", id)))).ToString();
        }

        public string GetH2H(string haspId, string recipientId)
        {
            var keyFile = InstalledKeyFile(haspId);
            var machine = (string) ParseOrNull(recipientId)?.Attribute("machine");
            if (string.IsNullOrEmpty(machine))
                throw new LicenseException("The recipient information is not valid.");

            var h2h = new XElement("h2h",
                new XAttribute("key", haspId),
                new XAttribute("recipient", machine),
                XElement.Parse(File.ReadAllText(keyFile))).ToString();
            // The license leaves this computer.
            File.Delete(keyFile);
            return h2h;
        }

        public string GetKeyInfo(string haspId)
        {
            var keyFile = KeyFile(haspId);
            if (!File.Exists(keyFile))
                return string.Empty;

            return new XElement("keyinfo",
                new XAttribute("id", haspId),
                new XAttribute("applied", File.GetLastWriteTimeUtc(keyFile))).ToString();
        }

        public string[] GetKeys()
        {
            return Directory.GetFiles(CheckedStorePath(), "*.v2c")
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(id => id, StringComparer.Ordinal)
                .ToArray();
        }

        public string GetLicenseManagerInfo()
        {
            CheckedStorePath();
            return new XElement("recipient", new XAttribute("machine", Environment.MachineName)).ToString();
        }

        private static string StorePath()
        {
            return Environment.GetEnvironmentVariable("CALNERA_LICENSE_STORE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "calnera-license-store");
        }

        private static string CheckedStorePath()
        {
            var store = StorePath();
            if (!Directory.Exists(store))
                throw new LicenseException("The license driver is not installed.");
            return store;
        }

        private static string KeyFile(string haspId)
        {
            return Path.Combine(CheckedStorePath(), haspId + ".v2c");
        }

        private static string InstalledKeyFile(string haspId)
        {
            var keyFile = KeyFile(haspId);
            if (!File.Exists(keyFile))
                throw new LicenseException("License key " + haspId + " is not installed.");
            return keyFile;
        }

        private static XElement ParseOrNull(string xml)
        {
            try
            {
                return XElement.Parse(xml);
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
