// Stand-in for the framework's System.Management (WMI), which Mono does not implement.
// Only the members the programs call. It evaluates the WQL they send (columns or *,
// Win32_Printer, Win32_PrintJob and Win32_PrinterDriver, '=' and 'Like' with %, joined by
// 'or') over the real printer queues and their jobs, read from CUPS through libcups, and the
// installed drivers of the Windows DLL stand-in (the file "drivers" in WIN32_STATE_DIR, one
// driver a line: version|name|environment|...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementPath
    {
        public static ManagementPath DefaultPath { get; } = new ManagementPath();
    }

    public class ManagementScope
    {
        /// <summary>
        /// The path is ignored and Connect does nothing in this stub, whereas the real
        /// ManagementScope connects to the WMI namespace its path names.
        /// </summary>
        public ManagementScope(ManagementPath path) { }

        public void Connect() { }
    }

    public class SelectQuery
    {
        public string QueryString { get; set; }
    }

    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> m_properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            m_properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                if (!m_properties.TryGetValue(propertyName, out object value))
                    throw new ManagementException("Not found");
                return value;
            }
        }

        public void Dispose() { }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> m_objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_objects = objects;
        }

        public int Count => m_objects.Count;

        public IEnumerator GetEnumerator() => m_objects.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string m_query;

        public ManagementObjectSearcher(string queryString)
        {
            m_query = queryString;
        }

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query) : this(query.QueryString) { }

        public void Dispose() { }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(m_query, @"^\s*select\s+(.+?)\s+from\s+(\w+)(?:\s+where\s+(.+))?\s*$",
                                  RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            string[] columns = m.Groups[1].Value.Split(',').Select(c => c.Trim()).ToArray();
            var conditions = new List<Func<Dictionary<string, object>, bool>>();
            if (m.Groups[3].Success)
            {
                // Only terms joined by 'or' are read here, so a where clause using 'and', which
                // WQL accepts, ends in "Invalid query"; Like also turns only % into a wildcard,
                // not WQL's _ or bracketed sets.
                foreach (string sTerm in Regex.Split(m.Groups[3].Value, @"\s+or\s+", RegexOptions.IgnoreCase))
                {
                    Match c = Regex.Match(sTerm, @"^\s*(\w+)\s*(=|like)\s*'([^']*)'\s*$", RegexOptions.IgnoreCase);
                    if (!c.Success)
                        throw new ManagementException("Invalid query");
                    string sPattern = c.Groups[2].Value == "="
                        ? Regex.Escape(c.Groups[3].Value)
                        : string.Join(".*", c.Groups[3].Value.Split('%').Select(Regex.Escape));
                    string sProperty = c.Groups[1].Value;
                    conditions.Add(row => row.TryGetValue(sProperty, out object v) &&
                                          Regex.IsMatch(v?.ToString() ?? "", "^" + sPattern + "$", RegexOptions.IgnoreCase));
                }
            }
            var result = new List<ManagementObject>();
            foreach (var row in Rows(m.Groups[2].Value))
            {
                if (conditions.Count > 0 && !conditions.Any(cond => cond(row)))
                    continue;
                var selected = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var kv in row)
                    if (columns[0] == "*" || columns.Contains(kv.Key, StringComparer.OrdinalIgnoreCase))
                        selected[kv.Key] = kv.Value;
                result.Add(new ManagementObject(selected));
            }
            return new ManagementObjectCollection(result);
        }

        private static IEnumerable<Dictionary<string, object>> Rows(string sClass)
        {
            if (sClass.Equals("Win32_Printer", StringComparison.OrdinalIgnoreCase))
                return Cups.Printers();
            if (sClass.Equals("Win32_PrintJob", StringComparison.OrdinalIgnoreCase))
                return Cups.Jobs();
            if (sClass.Equals("Win32_PrinterDriver", StringComparison.OrdinalIgnoreCase))
                return PrinterDrivers();
            // A class other than these three gives no rows in this stub, unlike WMI, which reports
            // an unknown class with a ManagementException.
            return Enumerable.Empty<Dictionary<string, object>>();
        }

        /// <summary>Named "name,version,environment" as Windows names them.</summary>
        private static IEnumerable<Dictionary<string, object>> PrinterDrivers()
        {
            string sDrivers = System.IO.Path.Combine(Environment.GetEnvironmentVariable("WIN32_STATE_DIR") ?? ".", "drivers");
            if (!System.IO.File.Exists(sDrivers))
                yield break;
            foreach (string[] fields in System.IO.File.ReadAllLines(sDrivers).Select(l => l.Split('|')).Where(f => f.Length > 2))
            {
                yield return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["Name"] = fields[1] + "," + fields[0] + "," + fields[2],
                    ["SupportedPlatform"] = fields[2],
                    ["Version"] = fields[0],
                };
            }
        }
    }

    /// <summary>The printer queues, read through libcups.</summary>
    internal static class Cups
    {
        [DllImport("libcups.so.2")]
        private static extern int cupsGetDests(out IntPtr dests);

        [DllImport("libcups.so.2")]
        private static extern void cupsFreeDests(int count, IntPtr dests);

        [DllImport("libcups.so.2")]
        private static extern int cupsGetJobs(out IntPtr jobs, string name, int myjobs, int whichjobs);

        [DllImport("libcups.so.2")]
        private static extern void cupsFreeJobs(int count, IntPtr jobs);

        [DllImport("libcups.so.2")]
        private static extern IntPtr cupsGetOption(string name, int count, IntPtr options);

        [StructLayout(LayoutKind.Sequential)]
        private struct cups_dest_t
        {
            public IntPtr name, instance;
            public int is_default, num_options;
            public IntPtr options;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct cups_job_t
        {
            public int id;
            public IntPtr dest, title, user, format;
            public int state, size, priority;
            public long completed_time, creation_time, processing_time;
        }

        /// <summary>The jobs not yet done, named "printer, id" as Windows names them.</summary>
        public static List<Dictionary<string, object>> Jobs()
        {
            var rows = new List<Dictionary<string, object>>();
            int count = cupsGetJobs(out IntPtr jobs, null, 0, 0);
            int size = Marshal.SizeOf(typeof(cups_job_t));
            for (int i = 0; i < count; i++)
            {
                var job = (cups_job_t)Marshal.PtrToStructure(jobs + i * size, typeof(cups_job_t));
                rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["Name"] = Marshal.PtrToStringAnsi(job.dest) + ", " + job.id,
                    ["JobId"] = job.id,
                    ["Document"] = Marshal.PtrToStringAnsi(job.title),
                });
            }
            cupsFreeJobs(count, jobs);
            return rows;
        }

        public static List<Dictionary<string, object>> Printers()
        {
            var rows = new List<Dictionary<string, object>>();
            int count = cupsGetDests(out IntPtr dests);
            int size = Marshal.SizeOf(typeof(cups_dest_t));
            for (int i = 0; i < count; i++)
            {
                var dest = (cups_dest_t)Marshal.PtrToStructure(dests + i * size, typeof(cups_dest_t));
                if (dest.instance != IntPtr.Zero)
                    continue;
                string sName = Marshal.PtrToStringAnsi(dest.name);
                rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["Name"] = sName,
                    ["DeviceID"] = sName,
                    ["PortName"] = Marshal.PtrToStringAnsi(cupsGetOption("device-uri", dest.num_options, dest.options)),
                    ["DriverName"] = Marshal.PtrToStringAnsi(cupsGetOption("printer-make-and-model", dest.num_options, dest.options)),
                });
            }
            cupsFreeDests(count, dests);
            return rows;
        }
    }
}
