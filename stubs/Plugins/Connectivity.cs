// Stand-in for Xam.Plugin.Connectivity, which no package registry serves: IsConnected asks the
// machine whether any network interface is up.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
