/*
 * Contract for local key access: listing keys, key and license manager info, session checks, C2V
 * and H2H export, V2C apply, fingerprint.
 */
namespace LicenseTool.Api
{
    internal interface IHaspApi {
        bool HasVendorLib();
        bool? HasActiveSessions(string haspId);
        void ApplyV2C(string v2c);
        string GetC2V(string haspId);
        string GetFingerprint();
        string GetH2H(string haspId, string recipientId);
        string GetKeyInfo(string haspId);
        string[] GetKeys();
        string GetLicenseManagerInfo();
    }
}
