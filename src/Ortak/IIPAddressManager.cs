/*
 * Contract for a platform service that returns the device's IP address as text.
 */
namespace DalsaVio.Ortak
{
    public interface IIPAddressManager
    {
        string GetIPAddress();
    }
}
