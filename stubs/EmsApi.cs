/*
 * STAND-IN for the vendor's license server, which can't be had here. Like every stand-in for a
 * license server it refuses every request: the logins and the logout answer false; activation,
 * product key information and license updates answer nothing.
 */
namespace LicenseTool.Api
{
    internal class EmsApi : IEmsApi
    {
        private static readonly EmsApi s_instance = new EmsApi();

        public static IEmsApi Instance => s_instance;

        public string ActivateWithFingerprint(string productKey, string fingerprint)
        {
            return null;
        }

        public void EnableInternalAccess()
        {
            Logger.Info("Internal access to the license server enabled.");
        }

        public string GetProductKeyInfo(string productKey)
        {
            return null;
        }

        public string GetUpdateInfo(string c2v)
        {
            return null;
        }

        public bool LoginWithProductKey(string productKey)
        {
            return false;
        }

        public bool LoginWithUser(string username, string password)
        {
            return false;
        }

        public bool Logout()
        {
            return false;
        }
    }
}
