// Stand-in for the Xam.Plugin.Connectivity library, which no package registry here serves.
// IsConnected is read from this machine's network state: an interface that is up, loopback included.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MakineBaglantisi();

        class MakineBaglantisi : IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(a => a.OperationalStatus == OperationalStatus.Up);
        }
    }
}
