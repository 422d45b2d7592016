/*
 * Reads facts about the machine and the running process: display scaling, folders, OS version,
 * browser presence, hardware identity and OS language. Every call gathers its data fresh, and no
 * state is kept between calls. Hardware data comes from WMI queries and network adapters, and
 * version data from Environment.OSVersion. GetDeviceIdentity combines the MAC address and the BIOS
 * serial into one string.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;

namespace CaldeVan
{
    /// <summary>
    /// Provide information on system such as machine identity, OS version, country...
    /// </summary>
    public class SystemUtility
    {
        /// <summary>
        /// Get scaling factor of a window base on resolution screen. In order to solve the
        /// display problem due to the configuration of the Monitor screen, the Device has to
        /// multiply by the scaling factor to display on the screen
        /// </summary>
        /// <returns>Scaling factor.</returns>
        public static float GetScalingFactor()
        {
            // Divides the primary screen's width in physical pixels by its width in WPF
            // device-independent units, then scales to a percentage. For example, 1920 / 1280 =
            // 1.5 gives 150.
            return (float)(100f * Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth);
        }

        public static float GetScalingFactor2()
        {
            // Same ratio as GetScalingFactor without the factor of 100, so 1920 / 1280 gives 1.5.
            return (float)(Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth);
        }

        public static string GetExecutablePath
        {
            get
            {
                // Directory of the assembly that holds this class, which can differ from the
                // process's working directory.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public static string GetAppDataFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        public static bool IsEdgeInstalled()
        {
            // From major version 10 on, Edge counts as present without looking at the registry.
            if (Environment.OSVersion.Version.Major >= 10)
            {
                return true;
            }

            // Older systems are checked for a registered browser client. The match on "Edge" is
            // case-sensitive and can fall anywhere in the key name.
            var subKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
            String[] subKeys = subKey.GetSubKeyNames();

            foreach (string name in subKeys)
            {
                if (name.Contains("Edge")) return true;
            }

            return false;
        }

        public static string GetMacAddress()
        {
            // Takes the first adapter that is up, is not loopback and has at least 12 hex digits
            // (six bytes), in the order the system lists adapters.
            String address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => nic.GetPhysicalAddress().ToString())
                .FirstOrDefault(adr => adr.Length >= 12)?
                .ToLower();

            // Without an active adapter that has a physical address, the address is empty.
            if (address == null)
                return string.Empty;

            // Splits the first 12 hex digits into six pairs, so "001A2B3C4D5E" becomes
            // "00:1a:2b:3c:4d:5e". Longer addresses lose their extra bytes.
            return string.Join(":", Enumerable.Range(0, 6).Select(i => address.Substring(i * 2, 2)));
        }

        public static string GetSerialNumber()
        {
            // Initialize a search for all the computer's BIOS-based components.
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");

            ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();

            string serialNumber = string.Empty;

            // Get the Properties collection [of PropertyData objects] for the instance and enumerate it
            // to find the number of the system's BIOS.
            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                foreach (PropertyData property in managementObject.Properties)
                {
                    if (property.Name.Equals("SerialNumber"))
                    {
                        // If several BIOS objects exist, the last one read wins. A null value
                        // becomes an empty string through Convert.ToString.
                        serialNumber = Convert.ToString(property.Value);
                    }
                }
            }

            managementObjectSearcher.Dispose();

            return serialNumber;
        }

        /// <summary>
        /// Get windows version of current windows
        /// </summary>
        /// <returns>String content of windows version</returns>
        public static string GetWindowsVersion
        {
            get
            {
                using (ManagementObjectSearcher wmi = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject wmiObject in wmi.Get())
                    {
                        // Windows 11 also reports major version 10, so its name is taken from the
                        // WMI caption before the version numbers are read.
                        if (wmiObject.Properties["Caption"].Value.ToString().Contains("Windows 11"))
                        {
                            return "Windows_11";
                        }
                    }
                }

                // Versions 6.1, 6.2 and 6.3 map to Windows 7, 8 and 8.1. Any other version, such
                // as 6.0, falls through to an empty string.
                if (Environment.OSVersion.Version.Major == 6)
                {
                    if (Environment.OSVersion.Version.Minor == 1)
                        return "Windows_7";
                    if (Environment.OSVersion.Version.Minor == 2)
                        return "Windows_8";
                    if (Environment.OSVersion.Version.Minor == 3)
                        return "Windows_8.1";
                }
                else if (Environment.OSVersion.Version.Major == 10)
                    return "Windows_10";

                return "";
            }
        }

        public static string GetMachineName => Environment.MachineName;
        public static string GetDeviceManufacturer
        {
            get
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
                ManagementObjectCollection managementObjects = searcher.Get();

                string manufacturer = string.Empty;

                foreach (ManagementObject managementObject in managementObjects)
                {
                    foreach (PropertyData property in managementObject.Properties)
                    {
                        if (property.Name.Equals("Manufacturer"))
                        {
                            // As with the serial number, the last matching object wins.
                            manufacturer = property.Value.ToString();
                        }
                    }
                }

                searcher.Dispose();
                return manufacturer;
            }
        }

        public static string GetDeviceModel
        {
            get
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
                ManagementObjectCollection managementObjects = searcher.Get();

                string model = string.Empty;

                foreach (ManagementObject managementObject in managementObjects)
                {
                    foreach (PropertyData property in managementObject.Properties)
                    {
                        if (property.Name.Equals("Model"))
                        {
                            // Same last-wins lookup as for the manufacturer, on the Model
                            // property.
                            model = property.Value.ToString();
                        }
                    }
                }

                searcher.Dispose();
                return model;
            }
        }

        /// <summary>
        /// With no active adapter the MAC part is empty, so the string starts with the separator.
        /// </summary>
        public static string GetDeviceIdentity => GetMacAddress() + "-:|:-" + GetSerialNumber();
        /// <summary>
        /// InstalledUICulture is the language the OS was installed with, not the current user's
        /// display language. The result is a two-letter code such as "en".
        /// </summary>
        public static string GetSystemLanguage => CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;

    }

}
