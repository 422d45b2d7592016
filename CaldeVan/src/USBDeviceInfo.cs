/*
 * Holds five text fields of one Plug and Play device, all given once to the constructor. The
 * setters are internal, so outside the assembly the values are read-only.
 */
namespace CaldeVan
{
    /// <summary>
    /// One Plug and Play entity as WMI's Win32_PnPEntity describes it.
    /// </summary>
    public class USBDeviceInfo
    {
        /// <summary>
        /// Each argument is stored as given, with no check, so any field may be null.
        /// </summary>
        public USBDeviceInfo(string deviceID, string pnpDeviceID, string description, string name, string installDate)
        {
            DeviceID = deviceID;
            PnpDeviceID = pnpDeviceID;
            Description = description;
            Name = name;
            InstallDate = installDate;
        }

        public string DeviceID
        {
            get;
            internal set;
        }

        public string PnpDeviceID
        {
            get;
            internal set;
        }

        public string Description
        {
            get;
            internal set;
        }

        public string Name
        {
            get;
            internal set;
        }

        public string InstallDate
        {
            get;
            internal set;
        }
    }
}
