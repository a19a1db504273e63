// Stand-in for the licence client and its server (not the real licensing code): every check is
// refused, so a command ends at its licence check. No key, setting or date passes it.
namespace Talnelia.Licensing.Client
{
    public interface ILicenseClient
    {
        bool IsLicenseStatusOK(bool showDialog, bool allowTrial);
    }
}

namespace Talnelia.Licensing
{
    using Talnelia.Licensing.Client;

    public static class Startup
    {
        public static ILicenseClient CreateLicenseClient(string registryPath, string productName, int version)
        {
            return new RefusingLicenseClient();
        }

        private class RefusingLicenseClient : ILicenseClient
        {
            public bool IsLicenseStatusOK(bool showDialog, bool allowTrial)
            {
                return false;
            }
        }
    }
}
