/*
 * Wraps the open and save file dialogs for the licensing file types and supplies default file
 * names for them. Each public Get...File method picks a suggested name and a filter string, then
 * passes both to GetFileFromFileDialog. That method returns the confirmed path, or null when the
 * dialog is cancelled. FindManualActivationFingerprintFile and
 * GetDefaultManualActivationLicenseFile work as a pair: the first locates an existing file ending
 * in the fingerprint suffix, and the second turns such a path into a matching license path.
 * CopyOfflineActivationTool copies an executable from the program's folder next to a saved file.
 */
using System.Linq;
using LicenseTool.Api;
using Microsoft.Win32;
using System;
using System.IO;
using System.Diagnostics;

namespace LicenseTool
{
    /// <summary>
    /// UI file handling.
    /// </summary>
    class LicenseFiles
    {
        /// <summary>
        /// The suffix serves three purposes: with a leading "*" it is the search pattern, it builds
        /// the suggested save name, and it is stripped to derive license names. Changing it affects
        /// all three.
        /// </summary>
        const string FINGERPRINT_SUFFIX = "_Fingerprint.c2v";

        public static string GetManualActivationFingerprintFile(bool saveAs = false, string fileName = null)
        {
            // When saving, a machine named PC01 gets the suggestion PC01_Fingerprint.c2v. When
            // opening, no name is preset.
            fileName = saveAs ? Environment.MachineName + FINGERPRINT_SUFFIX : null;
            return GetFileFromFileDialog(saveAs, "Fingerprint Files (*.c2v)|*.c2v|All Files (*.*)|*", fileName);
        }

        public static string GetManualActivationLicenseFile(bool saveAs, string fileName = null)
        {
            // A name from the caller takes priority. Otherwise saving suggests License.v2c and
            // opening presets nothing.
            fileName = fileName ?? (saveAs ? "License.v2c" : null);
            return GetFileFromFileDialog(saveAs, "License Files (*.v2c;*.v2cp)|*.v2c;*.v2cp|All Files (*.*)|*", fileName);
        }

        /// <summary>
        ///Find a fingerprint file (*_Fingerprint.c2v) in the exe folder or the current working directory.
        /// </summary>
        public static string FindManualActivationFingerprintFile()
        {
            string result = null;
            try
            {
                // The folder of the running executable is searched first, and the first match in
                // enumeration order wins. Any exception ends the search, keeping whatever result
                // was found so far.
                result = Directory
                    .EnumerateFiles(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName  ), "*" + FINGERPRINT_SUFFIX)
                    .FirstOrDefault();

                // The current working directory is searched only when the executable's folder has
                // no match.
                result ??= Directory
                    .EnumerateFiles(Directory.GetCurrentDirectory(), "*" + FINGERPRINT_SUFFIX)
                    .FirstOrDefault();
            }
            catch { }

            // Null means that no fingerprint file was found or that the search threw.
            return result;
        }

        /// <summary>
        ///Compute default license file name based on the given finger print file name. *_License.v2c.
        /// </summary>
        public static string GetDefaultManualActivationLicenseFile(string fingerprintFile)
        {
            string licenseFile = null;

            try
            {
                // Only a name ending with the suffix, compared case-insensitively, yields a
                // result. Any other input, including null, returns null.
                if (fingerprintFile != null && fingerprintFile.EndsWith(FINGERPRINT_SUFFIX, StringComparison.OrdinalIgnoreCase))
                {
                    // The range slice removes exactly the suffix length, so
                    // C:\x\PC01_fingerprint.C2V becomes C:\x\PC01_License.v2c.
                    licenseFile = fingerprintFile[..^FINGERPRINT_SUFFIX.Length] + "_License.v2c";
                }
            }
            catch { }

            return licenseFile;
        }

        private static string GetFileFromFileDialog(bool saveAs, string filter, string fileName = null)
        {
            // False opens an existing file; true asks for a save path.
            FileDialog dialog = !saveAs ? new OpenFileDialog() : new SaveFileDialog();
            dialog.Filter = filter;


            string initialDirectory = null;
            // A preset name may include a directory. Splitting it lets the dialog open in that
            // folder with only the bare name filled in. If the path is malformed, the folder stays
            // unset and the name is used as given.
            if (fileName != null)
            {
                try
                {
                    var fullPath = Path.GetFullPath(fileName);
                    initialDirectory = Path.GetDirectoryName(fullPath);
                    fileName = Path.GetFileName(fullPath);
                }
                catch
                {
                    initialDirectory = null;
                }
            }

            // Each preset is guarded separately, so a value the dialog rejects does not prevent
            // the dialog from showing.
            if (!string.IsNullOrEmpty(initialDirectory))
            {
                try
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                catch { }
            }
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    dialog.FileName = fileName;
                }
                catch { }
            }

            // ShowDialog returns a nullable bool. Only an explicit true returns the chosen path;
            // cancelling yields null.
            if (dialog.ShowDialog() == true)
            {
                return dialog.FileName;
            }
            else
                return null;
        }

        public static string GetTransferRecipientFile(bool saveAs, string fileName = null)
        {
            // When saving, the suggestion is the machine name plus _Recipient.id, such as
            // PC01_Recipient.id. When opening, no name is preset.
            fileName = saveAs ? Environment.MachineName + "_Recipient.id" : null;
            return GetFileFromFileDialog(saveAs, "Recipient Files (*.id)|*.id|All Files (*.*)|*", fileName);
        }

        public static string GetTransferLicenseFile(bool saveAs, LicenseId licenseKeyId = null)
        {
            // When saving, the suggested name is the license id value followed by
            // _RehostLicense.h2h.
            string fileName = saveAs ? (licenseKeyId.Value + "_RehostLicense.h2h") : null;
            return GetFileFromFileDialog(saveAs, "Rehost License Files (*.h2h)|*.h2h|All Files (*.*)|*", fileName);
        }

        public static void CopyOfflineActivationTool(string targetDirectory)
        {
            try
            {
                string source = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName ), "OfflineActivation", "SoldaNex.exe");
                string target = Path.Combine(targetDirectory, "SoldaNex.exe");
                // The copy is skipped when the source is absent or the target already exists, so
                // an existing copy is never overwritten.
                if(File.Exists(source) && !File.Exists(target))
                {
                    File.Copy(source, target);
                }
            }
            catch(Exception ex)
            {
                // Any failure, such as access being denied, reaches callers as a LicenseException
                // wrapping the original exception.
                throw new LicenseException("Error while copying online activation tool", ex);
            }
        }

    }
}
