/*
 * Reports whether the device currently has any network connection.
 */
using Plugin.Connectivity;

namespace Secretary_Info
{
    public static class NetworkCheck
    {
        public static bool IsInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
