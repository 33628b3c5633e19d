/*
 * Contract for the license service client: login by product key or user, activation with a
 * fingerprint, product key and update queries, and logout.
 */
namespace LicenseTool.Api
{
    internal interface IEmsApi {
        string ActivateWithFingerprint(string productKey, string fingerprint);
        void EnableInternalAccess();
        string GetProductKeyInfo(string productKey);
        string GetUpdateInfo(string c2v);
        bool LoginWithProductKey(string productKey);
        bool LoginWithUser(string username, string password);
        bool Logout();
    }
}
