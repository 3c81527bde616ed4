using System.Net;
using System.Net.NetworkInformation;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Represents a single network interface as configured on the computer.
    /// </summary>
    /// <remarks>
    /// While the number of <see cref="LogicalInterface"/> instances available depends on the number of physical interfaces on the computer,
    /// the actual number of <see cref="LogicalInterface"/> instances is not always one-to-one with the number of physical interface instances available.
    /// <para>
    /// Each physical interface instance can represent one or more logical interfaces.
    /// </para>
    /// </remarks>
    public struct LogicalInterface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalInterface"/> structure.
        /// </summary>
        /// <param name="ipAddress">The IP address of the logical interface.</param>
        /// <param name="subnetMask">The IP subnet mask of the logical interface.</param>
        /// <param name="macAddress">The MAC address of the logical interface.</param>
        public LogicalInterface(IPAddress ipAddress, IPAddress subnetMask, PhysicalAddress macAddress)
        {
            IPAddress = ipAddress;
            SubnetMask = subnetMask;
            MACAddress = macAddress;
        }

        /// <summary>
        /// Gets the IP address of the logical interface.
        /// </summary>
        /// <remarks>
        /// To convert a string containing an IP address to an <see cref="System.Net.IPAddress"/> instance,
        /// use the static <see cref="IPAddress.Parse"/> method.
        /// </remarks>
        public readonly IPAddress IPAddress;

        /// <summary>
        /// Gets the IP subnet mask of the logical interface.
        /// </summary>
        public readonly IPAddress SubnetMask;

        /// <summary>
        /// Gets unique identifier for a network card or other network interface device.
        /// </summary>
        public readonly PhysicalAddress MACAddress;

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // The MAC bytes are printed as uppercase hex pairs joined by dashes, for example
            // 00-1A-2B.
            byte[] mac = MACAddress.GetAddressBytes();
            string s = IPAddress.ToString() + " (" + SubnetMask.ToString() + ")";
            // An empty MAC address leaves only the IP address and subnet mask, with no trailing
            // separator.
            if (mac.Length > 0)
            {
                // The first byte is written without a leading dash, so the dashes fall only
                // between bytes.
                s += " : " + mac[0].ToString("X2");
                for (int i = 1; i < mac.Length; i++)
                    s += '-' + mac[i].ToString("X2");
            }
            return s;
        }
    }
}
