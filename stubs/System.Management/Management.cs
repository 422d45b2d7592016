// Stand-in for System.Management (WMI), whose calls all throw under Mono. It stands for the WMI
// service: instances are files in the folder named by the setting LORLATOR_WMI, one subfolder a
// class, one file an instance, holding "Name=Value" lines.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }

        public string Name { get; }
        public object Value { get; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        readonly List<PropertyData> m_Properties = new List<PropertyData>();

        internal void Add(string name, object value) { m_Properties.Add(new PropertyData(name, value)); }

        /// <summary>
        /// A property the instance lacks reads as null, as an unset WMI property does.
        /// </summary>
        public PropertyData this[string name] => m_Properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) ?? new PropertyData(name, null);

        public IEnumerator GetEnumerator() { return m_Properties.GetEnumerator(); }
    }

    public class ManagementBaseObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        /// <summary>
        /// Through the indexer, any missing name gives null here, unlike System.Management, where
        /// reading a property the class does not define throws ManagementException.
        /// </summary>
        public object GetPropertyValue(string propertyName) { return Properties[propertyName].Value; }

        internal static ManagementObject Read(string file)
        {
            ManagementObject instance = new ManagementObject();
            // Every value is kept as the trimmed text after the first '=', so numbers and booleans
            // read as strings, where WMI gives each property its CIM type.
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    instance.Properties.Add(line.Substring(0, i).Trim(), line.Substring(i + 1).Trim());
            }
            return instance;
        }

        internal static string[] Files(string className)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("LORLATOR_WMI") ?? "", className);
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).ToArray() : new string[0];
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        readonly List<ManagementObject> m_Items;

        internal ManagementObjectCollection(List<ManagementObject> items) { m_Items = items; }

        public IEnumerator<ManagementObject> GetEnumerator() { return m_Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }

        public void Dispose() { }
    }

    /// <summary>
    /// Answers "SELECT * FROM Class" with an optional "WHERE Prop LIKE 'pattern'" (% any text).
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string m_Query;

        public ManagementObjectSearcher(string queryString) { m_Query = queryString; }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(m_Query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s+LIKE\s+[""'](.*)[""'])?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query");

            List<ManagementObject> items = ManagementBaseObject.Files(m.Groups[1].Value).Select(ManagementBaseObject.Read).ToList();
            if (m.Groups[2].Success)
            {
                // Only % is a wildcard here; _ and brackets are matched as plain text, unlike
                // WQL's LIKE, where _ stands for any one character and brackets for a set of
                // characters.
                Regex like = new Regex("^" + string.Join(".*", m.Groups[3].Value.Split('%').Select(Regex.Escape)) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                items = items.Where(o => like.IsMatch(o.GetPropertyValue(m.Groups[2].Value)?.ToString() ?? "")).ToList();
            }
            return new ManagementObjectCollection(items);
        }

        public void Dispose() { }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryString) { QueryString = queryString; }

        public string QueryString { get; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent) { NewEvent = newEvent; }

        public ManagementBaseObject NewEvent { get; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// Polls the class folder every WITHIN seconds on its own thread and raises
    /// __InstanceCreationEvent or __InstanceDeletionEvent for files that appear or go.
    /// </summary>
    public class ManagementEventWatcher
    {
        readonly bool m_Creation;
        readonly string m_Class;
        readonly TimeSpan m_Within;
        volatile bool m_Running;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            Match m = Regex.Match(query.QueryString, @"FROM\s+(__Instance(Creation|Deletion)Event)\s+WITHIN\s+([\d.]+)\s+WHERE\s+TargetInstance\s+ISA\s+'(\w+)'", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Unsupported event query");

            m_Creation = m.Groups[2].Value.Equals("Creation", StringComparison.OrdinalIgnoreCase);
            m_Within = TimeSpan.FromSeconds(double.Parse(m.Groups[3].Value, Globalization.CultureInfo.InvariantCulture));
            m_Class = m.Groups[4].Value;
        }

        public void Start()
        {
            Dictionary<string, ManagementObject> known = Snapshot(null);
            m_Running = true;
            new Thread(() =>
            {
                while (m_Running)
                {
                    Thread.Sleep(m_Within);
                    if (!m_Running)
                        break;

                    Dictionary<string, ManagementObject> now = Snapshot(known);
                    IEnumerable<ManagementObject> changed = m_Creation
                        ? now.Where(f => !known.ContainsKey(f.Key)).Select(f => f.Value)
                        : known.Where(f => !now.ContainsKey(f.Key)).Select(f => f.Value);
                    foreach (ManagementObject instance in changed.ToList())
                    {
                        ManagementBaseObject e = new ManagementBaseObject();
                        e.Properties.Add("TargetInstance", instance);
                        EventArrived?.Invoke(this, new EventArrivedEventArgs(e));
                    }
                    known = now;
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Does not wait for the thread, which may itself be in a handler that stops the watcher.
        /// </summary>
        public void Stop() { m_Running = false; }

        Dictionary<string, ManagementObject> Snapshot(Dictionary<string, ManagementObject> known)
        {
            Dictionary<string, ManagementObject> result = new Dictionary<string, ManagementObject>();
            foreach (string file in ManagementBaseObject.Files(m_Class))
            {
                try { result[file] = known != null && known.ContainsKey(file) ? known[file] : ManagementBaseObject.Read(file); }
                catch (IOException) { }
            }
            return result;
        }
    }
}
