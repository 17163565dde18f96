// Stand-in for the Plugin.Connectivity package (Xam.Plugin.Connectivity), which NuGet does not serve
// here: the phone's network state, read from this machine's network interfaces.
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
