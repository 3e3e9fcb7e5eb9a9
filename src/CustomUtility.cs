/*
 * Small device helpers.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

public static class CustomUtility
{
    /// <summary>
    /// The first IPv4 address of this machine's network interfaces that are up, other than
    /// loopback; 127.0.0.1 when there is none.
    /// </summary>
    public static string GetIPAddress()
    {
        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
            {
                continue;
            }
            foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
            {
                if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.Address.ToString();
                }
            }
        }
        return "127.0.0.1";
    }
}
