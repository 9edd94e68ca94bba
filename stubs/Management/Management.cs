// Stand-in for System.Management (WMI), which throws NotImplementedException under Mono. It
// simulates remote machines from state files: the folder named by the environment variable
// RDCLIENT_WMI_STATE holds one <host>.xml per host name (case-insensitive; "." is this machine).
// No file: the host is unreachable (COMException 0x800706BA). With user/password set, any other
// account gets access denied (UnauthorizedAccessException). Each change is written back.
// <host user="u" password="p" os="..." apps="n">   os: Win32Shutdown/Reboot/Shutdown set loggedoff/rebooted/shutdown;
//                                             with apps (open applications) only a forced Win32Shutdown does
//   <vm name="ElementName" guid="Name" state="EnabledState">   2 running, 3 off, 6 saved, 32779 fast saved
//     <snapshot id="InstanceID" name="ElementName" state="EnabledState when taken"/>   last one = most current
//   </vm>
//   <process>command line</process>           appended by Win32_Process.Create
//   <adapter mac="AA:BB:CC:DD:EE:FF"/>         Win32_NetworkAdapterConfiguration, MSNdis_EthernetCurrentAddress
// </host>
// Hyper-V methods that change state answer 4096 with a job that is already completed.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management
{
    public enum ImpersonationLevel { Impersonate = 3 }
    public enum AuthenticationLevel { Unchanged = -1 }
    public class ObjectGetOptions { }
    public class EnumerationOptions { public TimeSpan Timeout { get; set; } }
    public class ManagementException : Exception { public ManagementException(string m) : base(m) { } }
    public class ObjectQuery { public ObjectQuery(string q) { QueryString = q; } public string QueryString { get; set; } }
    public class ManagementPath { public ManagementPath(string p) { Path = p; } public string Path { get; set; } }

    /// <summary>
    /// Only Username and Password are read, and only when a state file names a user. Timeout,
    /// locale, authority, privileges and the impersonation and authentication levels change nothing
    /// here, unlike System.Management, which passes them to the WMI connection.
    /// </summary>
    public class ConnectionOptions
    {
        public TimeSpan Timeout { get; set; }
        public string Locale { get; set; }
        public bool EnablePrivileges { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope() { }
        public ManagementScope(string path, ConnectionOptions options = null) { Path = new ManagementPath(path); Options = options ?? Options; }
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; } = new ConnectionOptions();
        public void Connect() { Sim.Load(this, out _, out _); }
    }

    public class ManagementBaseObject : IDisposable
    {
        internal Dictionary<string, object> P = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public object this[string name]
        {
            get { return P.TryGetValue(name, out var v) ? v : throw new ManagementException("Not found"); }
            set { P[name] = value; }
        }
        /// <summary>
        /// Dispose does nothing here, whereas in System.Management it releases the underlying WMI
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementScope S;
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options) { S = scope; Path = path; }
        public ManagementPath Path { get; }
        internal string Class => Regex.Match(Path.Path, @"(?:^|:)(\w+)(?:\.|$)").Groups[1].Value;
        internal string Key => Sim.Key(this);
        // Only jobs are read by path; every job is complete.
        public void Get() { Sim.Load(S, out _, out _); P["JobState"] = (ushort)7; P["ErrorCode"] = (ushort)0; P["ErrorDescription"] = ""; }
        public ManagementObjectCollection GetRelated(string relatedClass) => Sim.Related(this, relatedClass);
        /// <summary>
        /// Every argument after relatedClass is ignored, so no relationship, role or qualifier
        /// filter applies, unlike in System.Management.
        /// </summary>
        public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier,
            string relatedQualifier, string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options) => Sim.Related(this, relatedClass);
        /// <summary>
        /// Returns an empty object that accepts any parameter name, while System.Management returns
        /// the method's in-parameters as the class defines them.
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName) => new ManagementBaseObject();
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options) => Sim.Invoke(this, methodName, inParameters ?? new ManagementBaseObject());
        /// <summary>
        /// The args array is ignored and never receives out values, whereas System.Management
        /// passes its items as in-parameters in order and writes the out-parameters back into it.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args) => InvokeMethod(methodName, null, null)["ReturnValue"];
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(scope, path, options) { }
        public ManagementObjectCollection GetInstances() => Sim.Instances(S, Class);
    }

    public class ManagementObjectSearcher : IDisposable
    {
        ManagementScope s; ObjectQuery q;
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { s = scope; q = query; }
        /// <summary>
        /// Get never reads Options, so Timeout has no effect here, unlike in System.Management.
        /// </summary>
        public EnumerationOptions Options { get; } = new EnumerationOptions();
        // SELECT ... FROM class [WHERE prop = 'text' | TRUE | number]
        public ManagementObjectCollection Get()
        {
            var m = Regex.Match(q.QueryString, @"^\s*SELECT .+? FROM (\w+)(?: WHERE (\w+) *= *(.+?))?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ManagementException("Invalid query");
            var r = Sim.Instances(s, m.Groups[1].Value);
            if (m.Groups[2].Success)
            {
                string v = m.Groups[3].Value;
                if (v[0] == '\'') v = Regex.Replace(v.Substring(1, v.Length - 2), @"\\(.)", "$1");
                r.L.RemoveAll(o => !string.Equals(o[m.Groups[2].Value].ToString(), v, StringComparison.OrdinalIgnoreCase));
            }
            return r;
        }
        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        internal List<ManagementBaseObject> L = new List<ManagementBaseObject>();
        public ManagementObjectEnumerator GetEnumerator() => new ManagementObjectEnumerator { L = L };
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator
        {
            internal List<ManagementBaseObject> L; int i = -1;
            public ManagementBaseObject Current => L[i];
            object IEnumerator.Current => Current;
            public bool MoveNext() => ++i < L.Count;
            public void Reset() => i = -1;
        }
    }

    static class Sim
    {
        internal static XElement Load(ManagementScope s, out string file, out string ns)
        {
            var m = Regex.Match(s.Path.Path, @"^\\\\([^\\]+)\\(.*)$");
            string host = m.Groups[1].Value == "." ? Environment.MachineName : m.Groups[1].Value;
            ns = m.Groups[2].Value.ToLowerInvariant();
            string dir = Environment.GetEnvironmentVariable("RDCLIENT_WMI_STATE");
            file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").FirstOrDefault(x =>
                string.Equals(Path.GetFileNameWithoutExtension(x), host, StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null) throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            var x = XElement.Load(file);
            if (m.Groups[1].Value != "." && x.Attribute("user") is { } u &&
                (!string.Equals(u.Value, s.Options.Username, StringComparison.OrdinalIgnoreCase) || (string)x.Attribute("password") != s.Options.Password))
                throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
            return x;
        }

        static ManagementObject Obj(ManagementScope s, string cls, string key, params object[] props)
        {
            var o = new ManagementObject(s, new ManagementPath($"{s.Path.Path}:{cls}.Name=\"{key}\""), null);
            for (int i = 0; i < props.Length; i += 2) o[(string)props[i]] = props[i + 1];
            return o;
        }

        static ManagementObject Vm(ManagementScope s, XElement v) => Obj(s, "Msvm_ComputerSystem", (string)v.Attribute("guid"),
            "ElementName", (string)v.Attribute("name"), "Name", (string)v.Attribute("guid"),
            "EnabledState", (ushort)(int)v.Attribute("state"), "Description", "Microsoft Virtual Machine");

        internal static ManagementObjectCollection Instances(ManagementScope s, string cls)
        {
            var x = Load(s, out _, out string ns);
            if (ns != (cls.StartsWith("Msvm_") || cls.StartsWith("CIM_") ? @"root\virtualization\v2" : cls.StartsWith("MSNdis_") ? @"root\wmi" : @"root\cimv2"))
                throw new ManagementException("Invalid class");
            var r = new ManagementObjectCollection();
            var macs = x.Elements("adapter").Select(a => ((string)a.Attribute("mac")).Split(':', '-').Select(b => Convert.ToByte(b, 16)).ToArray());
            switch (cls)
            {
                case "Msvm_ComputerSystem": r.L.AddRange(x.Elements("vm").Select(v => Vm(s, v))); break;
                case "Msvm_VirtualSystemManagementService":
                case "Msvm_VirtualSystemSnapshotService":
                case "Win32_OperatingSystem": r.L.Add(Obj(s, cls, cls)); break;
                case "CIM_SettingData": r.L.AddRange(x.Elements("vm").Select(v => Obj(s, "Msvm_VirtualSystemSettingData", (string)v.Attribute("guid")))); break;
                case "Win32_NetworkAdapterConfiguration": r.L.AddRange(macs.Select(m => Obj(s, cls, "", "MACAddress", BitConverter.ToString(m).Replace('-', ':'), "IPEnabled", true))); break;
                case "MSNdis_EthernetCurrentAddress":
                    r.L.AddRange(macs.Select(m => Obj(s, cls, "", "NdisCurrentAddress", m))); break;
            }
            return r;
        }

        // Msvm_ShutdownComponent, or else the snapshot related by Msvm_MostCurrentSnapshotInBranch.
        internal static ManagementObjectCollection Related(ManagementObject vm, string cls)
        {
            var r = new ManagementObjectCollection();
            var v = FindVm(Load(vm.S, out _, out _), vm.Key);
            if (cls == "Msvm_ShutdownComponent") r.L.Add(Obj(vm.S, cls, vm.Key));
            else if (v.Elements("snapshot").LastOrDefault() is { } n)
                r.L.Add(Obj(vm.S, cls, (string)n.Attribute("id"), "InstanceID", (string)n.Attribute("id"), "ElementName", (string)n.Attribute("name")));
            return r;
        }

        static XElement FindVm(XElement x, string guid) =>
            x.Elements("vm").FirstOrDefault(v => (string)v.Attribute("guid") == guid) ?? throw new ManagementException("Not found");

        internal static string Key(object o) { var a = (o as ManagementObject)?.Path.Path.Split('"') ?? o.ToString().Split('"'); return a[a.Length - 2]; }

        internal static ManagementBaseObject Invoke(ManagementObject o, string method, ManagementBaseObject a)
        {
            // REF and embedded-instance parameters take a path or text; an object there is a type mismatch.
            if (a.P.Values.Any(p => p is ManagementBaseObject)) throw new ManagementException("Type mismatch");
            var x = Load(o.S, out string f, out _);
            var r = new ManagementBaseObject();
            uint rc = 4096;
            XElement v, n;
            switch (o.Class + "." + method)
            {
                case "Msvm_ComputerSystem.RequestStateChange":
                    v = FindVm(x, o.Key);
                    uint want = Convert.ToUInt32(a["RequestedState"]);
                    if ((uint)v.Attribute("state") == want) rc = 32775;
                    else v.SetAttributeValue("state", want == 4 ? 3 : want);
                    break;
                case "Msvm_ShutdownComponent.InitiateShutdown":
                    v = FindVm(x, o.Key);
                    rc = (int)v.Attribute("state") == 2 ? 0u : 32775;
                    if (rc == 0) v.SetAttributeValue("state", 3);
                    break;
                case "Msvm_VirtualSystemManagementService.GetSummaryInformation":
                    rc = 0;
                    r["SummaryInformation"] = ((string[])a["SettingData"]).Select(p => { var s = new ManagementBaseObject(); s["EnabledState"] = (ushort)(int)FindVm(x, Key(p)).Attribute("state"); return s; }).ToArray();
                    break;
                case "Msvm_VirtualSystemSnapshotService.CreateSnapshot":
                    v = FindVm(x, Key(a["AffectedSystem"]));
                    v.Add(new XElement("snapshot", new XAttribute("id", Guid.NewGuid().ToString().ToUpperInvariant()),
                        new XAttribute("name", $"{v.Attribute("name").Value} - ({DateTime.Now:G})"), v.Attribute("state")));
                    break;
                case "Msvm_VirtualSystemSnapshotService.ApplySnapshot":
                case "Msvm_VirtualSystemSnapshotService.DestroySnapshot":
                    string id = Key(a[method == "ApplySnapshot" ? "Snapshot" : "AffectedSnapshot"]);
                    n = x.Descendants("snapshot").FirstOrDefault(e => (string)e.Attribute("id") == id) ?? throw new ManagementException("Not found");
                    v = n.Parent;
                    if (method == "DestroySnapshot") n.Remove();
                    else if ((int)v.Attribute("state") == 2) rc = 32775;
                    else { v.SetAttributeValue("state", (int)n.Attribute("state") == 2 ? 6 : (int)n.Attribute("state")); n.Remove(); v.Add(n); }
                    break;
                case "Win32_OperatingSystem.Win32Shutdown":
                case "Win32_OperatingSystem.Reboot":
                case "Win32_OperatingSystem.Shutdown":
                    rc = 0;
                    int fl = method == "Reboot" ? 2 : method == "Shutdown" ? 1 : Convert.ToInt32(a["Flags"]);
                    if (x.Attribute("apps") == null || (fl & 4) != 0)
                        x.SetAttributeValue("os", (fl & 9) != 0 ? "shutdown" : (fl & 2) != 0 ? "rebooted" : "loggedoff");
                    break;
                case "Win32_Process.Create":
                    rc = 0;
                    x.Add(new XElement("process", a["CommandLine"]));
                    r["ProcessId"] = (uint)(1000 + x.Elements("process").Count());
                    break;
                default: throw new ManagementException("Invalid method");
            }
            if (rc != 32775) x.Save(f);
            r["ReturnValue"] = rc;
            if (rc == 4096) r["Job"] = $"{o.S.Path.Path}:Msvm_ConcreteJob.InstanceID=\"{Guid.NewGuid()}\"";
            return r;
        }
    }
}
