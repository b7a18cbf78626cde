// Stand-in for System.Management (WMI): only what FacePortalSDK.GetMacAddress calls, Dispose releasing nothing.
// The class Win32_NetworkAdapterConfiguration is answered from this machine's network interfaces.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    /// <summary>
    /// Other WMI classes throw NotSupportedException here, unlike WMI, which returns their
    /// instances.
    /// </summary>
    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (!string.Equals(path, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("WMI class not provided: " + path);
            List<ManagementObject> list = new List<ManagementObject>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                ManagementObject mo = new ManagementObject();
                mo.Properties["MACAddress"] = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
                // IPEnabled here means the interface is up with a unicast address, while WMI
                // reports whether TCP/IP is bound and enabled on the adapter.
                mo.Properties["IPEnabled"] = ni.OperationalStatus == OperationalStatus.Up && ni.GetIPProperties().UnicastAddresses.Count > 0;
                list.Add(mo);
            }
            return new ManagementObjectCollection(list);
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : ReadOnlyCollection<ManagementObject>, IDisposable
    {
        internal ManagementObjectCollection(IList<ManagementObject> list) : base(list) { }

        public void Dispose() { }
    }

    public class ManagementObject : IDisposable
    {
        // WMI property names are case-insensitive.
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName] => Properties[propertyName];

        public void Dispose() { }
    }
}
