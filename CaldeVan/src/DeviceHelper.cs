/*
 * Queries WMI for Plug and Play entities whose DeviceID starts with USB. It keeps those that look
 * like storage, ADB, disk or smart card devices and returns each as a USBDeviceInfo built from
 * five WMI properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace CaldeVan
{
    public class DeviceHelper
    {
        public static List<USBDeviceInfo> GetUsbDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection results;
            // In WQL, LIKE with % matches any DeviceID beginning with USB.
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_PnPEntity where DeviceID Like ""USB%"""))
            {
                results = searcher.Get();
            }

            foreach (var item in results)
            {
                USBDeviceInfo deviceInfo = new USBDeviceInfo((string)item.GetPropertyValue("DeviceID"), (string)item.GetPropertyValue("PNPDeviceID"), (string)item.GetPropertyValue("Description"), (string)item.GetPropertyValue("Name"), (string)item.GetPropertyValue("InstallDate"));
                // An entry is kept if its PnpDeviceID contains USBSTOR or its Description contains
                // one of the three phrases. A null Description counts as no match through ?. and
                // ?? false.
                if (deviceInfo.PnpDeviceID.Contains("USBSTOR") || new string[] { "ADB Device", "Disk drive", "Smartcard Reader" }.Any(s => deviceInfo.Description?.Contains(s) ?? false))
                    devices.Add(deviceInfo);
            }

            results.Dispose();

            return devices;
        }
    }
}
