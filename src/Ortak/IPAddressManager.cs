/*
 * The assembly attribute registers IPAddressManager with the Xamarin.Forms DependencyService as
 * the IIPAddressManager implementation.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalsaVio.Ortak.IPAddressManager))]
namespace DalsaVio.Ortak
{
    /// <summary>
    /// The device's first IPv4 address on an interface that is up, loopback last.
    /// </summary>
    public class IPAddressManager : IIPAddressManager
    {
        public string GetIPAddress()
        {
            // Sorting by a bool works because false orders before true. OrderBy is stable, so
            // apart from that, interfaces keep the order the system lists them in.
            var adresler = NetworkInterface.GetAllNetworkInterfaces()
                .Where(a => a.OperationalStatus == OperationalStatus.Up)
                .OrderBy(a => a.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                .SelectMany(a => a.GetIPProperties().UnicastAddresses)
                .Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork);
            // Gives "" rather than null when no interface that is up has an IPv4 address.
            return adresler.Select(u => u.Address.ToString()).FirstOrDefault() ?? "";
        }
    }
}
