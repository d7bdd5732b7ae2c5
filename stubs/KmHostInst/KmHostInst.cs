// Stands in for the printer-installer helper KmHostInst32.exe / KmHostInst64.exe and the Windows
// print hosts it manages. Started by part 012's KmApiGate as "KmHostInst32.exe -pipe <name>", it
// serves that named pipe: three lines of login (user, domain, password), then one command line of
// ApiKmInst's at a time, each answered with "<nResult> <nErrorCode> <info>", one line per list
// entry (fields separated by tabs) and an empty line.
//
// The hosts are simulated in one XML state file, read on every command and written back after each
// change (not with -sim): KMHOSTINST_STATE names it, else KmHostInst.xml beside this program.
//   <hosts>
//     <domain name="CORP" user="Administrator" password="..."/>      admin login of a whole domain
//     <host name ip os servicepack version bits mac memory domain user password>
//       <driver name version environment="x86|x64" inf hardwareid manufacturer datafile/>
//       <printer name driver port share comment default="0|1" plugins colorpage/>
//       <port name address monitor description/>
// "-r" names a host by name or IP; none, or 127.0.0.1, is the host with ip 127.0.0.1. A host not in
// the file answers as unreachable (1722), a login that is neither the host's nor its domain's admin
// gets access denied (5); a host with no user takes any login. A host or printer with busy="1"
// answers every change to it with ERROR_BUSY (170).
// ADDDRV reads the INF it is given: the model from [Manufacturer] and its model sections, the
// version from DriverVer, the data file from the model's install section; a CatalogFile or a
// [SourceDisksFiles] file missing beside the INF fails it (2 unsigned, 18 no more files). A .kxp
// profile file is read as <kxp model="..."><profile name="..."/></kxp>.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Xml.Linq;

class KmHostInst
{
	static string user, domain, password;
	static Dictionary<string, string> opt;
	static XElement host;

	static void Main(string[] args)
	{
		string pipeName = args[Array.IndexOf(args, "-pipe") + 1];
		using (NamedPipeServerStream pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1))
		{
			pipe.WaitForConnection();
			StreamReader reader = new StreamReader(pipe, new UTF8Encoding(false));
			StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
			user = reader.ReadLine() ?? "";
			domain = reader.ReadLine() ?? "";
			password = reader.ReadLine() ?? "";
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				List<string> entries = new List<string>();
				string status;
				try { status = Run(line, entries); }
				catch (Exception ex) { status = "0 1 " + ex.Message.Replace('\n', ' ').Replace('\r', ' '); }
				writer.WriteLine(status);
				foreach (string entry in entries)
					writer.WriteLine(entry);
				writer.WriteLine();
				writer.Flush();
				if (line.Trim().ToUpper() == "QUIT")
					break;
			}
		}
	}

	static string StatePath()
	{
		string path = Environment.GetEnvironmentVariable("KMHOSTINST_STATE");
		return string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KmHostInst.xml") : path;
	}

	static string Run(string line, List<string> entries)
	{
		opt = Parse(line, out string cmd);
		switch (cmd)
		{
			case "QUIT": return Ok("");
			case "GETMODELNAMEFROMKXP":
				if (!File.Exists(O("-kxpfile"))) return Fail(2, "The profile file was not found.");
				return Ok(A(XDocument.Load(O("-kxpfile")).Root, "model"));
			case "GETPROFLISTFROMKXP":
				if (!File.Exists(O("-kxpfile"))) return Fail(2, "The profile file was not found.");
				entries.AddRange(Profiles(O("-kxpfile")));
				return Ok(entries.Count.ToString());
		}

		XDocument state = XDocument.Load(StatePath());
		string remote = O("-r").TrimStart('\\');
		if (remote == "")
			remote = "127.0.0.1";
		host = state.Root.Elements("host").FirstOrDefault(h => Eq(A(h, "name"), remote) || A(h, "ip") == remote);
		if (host == null)
			return Fail(1722, "The RPC server is unavailable.");
		if (!LoggedOn(state.Root))
			return Fail(5, "Access is denied.");

		string result = Command(cmd, entries, out bool changed);
		if (changed && !opt.ContainsKey("-sim"))
		{
			string temp = StatePath() + "." + System.Diagnostics.Process.GetCurrentProcess().Id;
			state.Save(temp);
			File.Copy(temp, StatePath(), true);
			File.Delete(temp);
		}
		return result;
	}

	static string Command(string cmd, List<string> entries, out bool changed)
	{
		changed = false;
		string env = Env(O("-env"));
		XElement printer = Find("printer", O("-oldp") != "" ? O("-oldp") : O("-p"));
		if (A(printer ?? host, "busy") == "1" || A(host, "busy") == "1")
			if (new[] { "ADD", "SET", "RMV", "ENABLE", "DISABLE" }.Any(cmd.StartsWith))
				return Fail(170, "The requested resource is in use.");
		switch (cmd)
		{
			case "GETOSVERSION2":
				return Ok(string.Join("\t", A(host, "name"), A(host, "bits"), A(host, "os"), A(host, "servicepack"), A(host, "ip"),
					A(host, "mac"), Num(A(host, "spmajor")), Num(A(host, "spminor")), Num(A(host, "memory")), A(host, "version")));
			case "CHECKRPC":
			case "STARTSVCTEST":
				return Ok("");
			case "ENUMDRIVERS":
				foreach (XElement d in host.Elements("driver").Where(d => env == "" || A(d, "environment") == env))
					entries.Add(DriverEntry(d));
				return Ok(entries.Count.ToString());
			case "ENUMDEVICES":
				foreach (XElement p in host.Elements("printer"))
				{
					if (O("-i") == "" || Eq(A(Driver(A(p, "driver"), HostEnv()), "inf"), O("-i")))
						entries.Add(PrinterEntry(p));
				}
				return Ok(entries.Count.ToString());
			case "ENUMPORTS":
				foreach (XElement pt in host.Elements("port"))
					entries.Add(string.Join("\t", A(pt, "name"), A(pt, "address"), A(pt, "monitor"), A(pt, "description")));
				return Ok(entries.Count.ToString());
			case "ISDRIVERINSTALLED":
				XElement installed = host.Elements("driver").FirstOrDefault(d => Eq(A(d, "name"), O("-d")) && (env == "" || A(d, "environment") == env));
				return installed != null ? Ok(A(installed, "version")) : Fail(1797, "The printer driver is unknown.");
			case "ADDDRV":
				return AddDriver(O("-i"), O("-d"), env == "" ? HostEnv() : env, out changed);
			case "RMVDRV":
				List<XElement> drivers = host.Elements("driver").Where(d => Eq(A(d, "name"), O("-d")) && (env == "" || A(d, "environment") == env)).ToList();
				if (drivers.Count == 0)
					return Fail(1797, "The printer driver is unknown.");
				if (drivers.Any(d => A(d, "environment") == HostEnv()) && host.Elements("printer").Any(p => Eq(A(p, "driver"), O("-d"))))
					return Fail(3001, "The printer driver is in use.");
				drivers.ForEach(d => d.Remove());
				changed = true;
				return Ok("");
			case "ADDTCPPORT":
			case "ADDLOCALPORT":
				if (Find("port", O("-pt")) != null)
					return Fail(183, "The port already exists.");
				bool tcp = cmd == "ADDTCPPORT";
				host.Add(new XElement("port", new XAttribute("name", O("-pt")), new XAttribute("address", O("-ip")),
					new XAttribute("monitor", tcp ? "TCPMON.DLL" : "Local Port"), new XAttribute("description", tcp ? "Standard TCP/IP Port" : "Local Port")));
				changed = true;
				return Ok(O("-pt"));
			case "ADDPRN":
				if (printer != null)
					return Fail(1802, "The printer already exists.");
				if (Driver(O("-d"), HostEnv()) == null && O("-i") != "")
				{
					string added = AddDriver(O("-i"), O("-d"), HostEnv(), out changed);
					if (!added.StartsWith("1 "))
						return added;
				}
				if (Driver(O("-d"), HostEnv()) == null)
					return Fail(1797, "The printer driver is unknown.");
				if (Find("port", O("-pt")) == null)
					return Fail(1796, "The specified port is unknown.");
				printer = new XElement("printer", new XAttribute("name", O("-p")), new XAttribute("driver", O("-d")), new XAttribute("port", O("-pt")),
					new XAttribute("share", O("-sh")), new XAttribute("comment", O("-cmt")), new XAttribute("default", "0"));
				host.Add(printer);
				SetDefault(printer);
				changed = true;
				return Ok(O("-p"));
		}

		if (printer == null)
			return Fail(1801, "The printer name is invalid.");
		string kxp = O("-kxpfile");
		string sdkName = "sdk:" + O("-n") + ":" + O("-db");
		switch (cmd)
		{
			case "GETPRNINFO":
				return Ok(PrinterEntry(printer));
			case "SETPRN":
				if (!Eq(O("-p"), A(printer, "name")) && Find("printer", O("-p")) != null)
					return Fail(1802, "The printer already exists.");
				if (opt.ContainsKey("-pt") && Find("port", O("-pt")) == null)
					return Fail(1796, "The specified port is unknown.");
				printer.SetAttributeValue("name", O("-p"));
				printer.SetAttributeValue("share", O("-sh"));
				printer.SetAttributeValue("comment", O("-cmt"));
				if (opt.ContainsKey("-pt"))
					printer.SetAttributeValue("port", O("-pt"));
				SetDefault(printer);
				changed = true;
				return Ok("");
			case "RMVPRN":
				printer.Remove();
				if (opt.ContainsKey("-f") && !host.Elements("printer").Any(p => Eq(A(p, "driver"), A(printer, "driver"))))
					host.Elements("driver").Where(d => Eq(A(d, "name"), A(printer, "driver"))).Remove();
				changed = true;
				return Ok("");
			case "GETPRNDATA":
			case "GETPRNDATASDK":
				if (cmd == "GETPRNDATASDK" && kxp != "")
				{
					XElement settings = printer.Element("settings") ?? new XElement("settings", new XElement("features"));
					settings.Save(kxp);
					return Ok(kxp);
				}
				XElement data = Find(printer, "data", cmd == "GETPRNDATA" ? O("-db") : sdkName);
				return data != null ? Ok(A(data, "value")) : Fail(2, "The value was not found.");
			case "SETPRNDATA":
			case "SETPRNDATASDK":
				if (cmd == "SETPRNDATASDK" && kxp != "")
				{
					if (!File.Exists(kxp))
						return Fail(2, "The profile file was not found.");
					printer.Elements("settings").Remove();
					printer.Add(XElement.Load(kxp));
				}
				else
				{
					string name = cmd == "SETPRNDATA" ? O("-db") : sdkName;
					Find(printer, "data", name)?.Remove();
					printer.Add(new XElement("data", new XAttribute("name", name), new XAttribute("value", O("-dbv"))));
				}
				changed = true;
				return Ok("");
			case "ADDPROF":
				if (!File.Exists(kxp))
					return Fail(2, "The profile file was not found.");
				foreach (string profile in Profiles(kxp).Where(n => Find(printer, "profile", n) == null))
					printer.Add(new XElement("profile", new XAttribute("name", profile)));
				changed = true;
				return Ok("");
			case "SETDEFPROF":
				if (Find(printer, "profile", O("-pd")) == null)
					return Fail(2, "The profile was not found.");
				printer.SetAttributeValue("defaultprofile", O("-pd"));
				changed = true;
				return Ok("");
			case "ISPLUGON":
				return Ok(Plugins(printer).Contains(O("-m"), StringComparer.OrdinalIgnoreCase) ? "1" : "0");
			case "ENABLEPLUGIN":
			case "DISABLEPLUGIN":
				List<string> plugins = Plugins(printer).Where(n => !Eq(n, O("-m"))).ToList();
				if (cmd == "ENABLEPLUGIN")
					plugins.Add(Path.GetFileNameWithoutExtension(O("-plugdll").Replace('\\', '/')));
				printer.SetAttributeValue("plugins", string.Join(",", plugins));
				changed = true;
				return Ok("");
			case "ISCOLORPAGECOUNTENABLED":
				return Ok(A(printer, "colorpage") == "1" ? "1" : "0");
			case "ENABLECOLORPAGE":
			case "DISABLECOLORPAGE":
				printer.SetAttributeValue("colorpage", cmd == "ENABLECOLORPAGE" ? "1" : "0");
				changed = true;
				return Ok("");
		}
		return Fail(1, "Unknown command " + cmd);
	}

	static string AddDriver(string inf, string name, string env, out bool changed)
	{
		changed = false;
		if (!File.Exists(inf))
			return Fail(2, "The INF file was not found.");
		Dictionary<string, List<string[]>> sections = ReadInf(inf);
		string folder = Path.GetDirectoryName(Path.GetFullPath(inf));
		string[] catalog = Section(sections, "Version").FirstOrDefault(k => Eq(k[0], "CatalogFile"));
		if (catalog != null && !File.Exists(Path.Combine(folder, catalog[1])))
			return Fail(2, "The driver package is not signed: " + catalog[1] + " was not found.");
		string[] missing = Section(sections, "SourceDisksFiles").FirstOrDefault(f => !File.Exists(Path.Combine(folder, f[0])));
		if (missing != null)
			return Fail(18, "There are no more files: " + missing[0] + " was not found.");
		foreach (string[] mfg in Section(sections, "Manufacturer"))
		{
			string[] models = mfg[1].Split(',');
			foreach (string model in models.Select((m, i) => i == 0 ? m.Trim() : models[0].Trim() + "." + m.Trim()))
			{
				string[] entry = Section(sections, model).FirstOrDefault(m => Eq(Expand(sections, m[0]), name));
				if (entry == null)
					continue;
				string[] install = entry[1].Split(',');
				string[] dataFile = Section(sections, install[0].Trim()).FirstOrDefault(k => Eq(k[0], "DataFile"));
				string[] driverVer = Section(sections, "Version").FirstOrDefault(k => Eq(k[0], "DriverVer"));
				string version = driverVer != null && driverVer[1].Contains(",") ? driverVer[1].Split(',')[1].Trim() : "0.0.0.0";

				XElement driver = Driver(name, env);
				if (driver != null && opt.ContainsKey("-verchk") && !opt.ContainsKey("-f") && Ver(A(driver, "version")) > Ver(version))
					return Ok(A(driver, "version"));
				driver?.Remove();
				host.Add(new XElement("driver", new XAttribute("name", name), new XAttribute("version", version), new XAttribute("environment", env),
					new XAttribute("inf", inf), new XAttribute("hardwareid", install.Length > 1 ? install[1].Trim() : ""),
					new XAttribute("manufacturer", Expand(sections, mfg[0])), new XAttribute("datafile", dataFile != null ? Expand(sections, dataFile[1]) : "")));
				changed = true;
				return Ok(version);
			}
		}
		return Fail(1797, "The printer driver is not in the INF file.");
	}

	static Dictionary<string, List<string[]>> ReadInf(string path)
	{
		Dictionary<string, List<string[]>> sections = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
		List<string[]> current = null;
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Split(';')[0].Trim();
			if (line.StartsWith("[") && line.EndsWith("]"))
				sections[line.Trim('[', ']').Trim()] = current = new List<string[]>();
			else if (current != null && line.Contains("="))
				current.Add(new[] { line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim() });
		}
		return sections;
	}

	static List<string[]> Section(Dictionary<string, List<string[]>> sections, string name)
	{
		return sections.TryGetValue(name, out List<string[]> lines) ? lines : new List<string[]>();
	}

	// A quoted text, or a %key% of the [Strings] section.
	static string Expand(Dictionary<string, List<string[]>> sections, string text)
	{
		text = text.Trim().Trim('"');
		if (text.Length > 1 && text.StartsWith("%") && text.EndsWith("%"))
		{
			string[] value = Section(sections, "Strings").FirstOrDefault(k => Eq(k[0], text.Trim('%')));
			if (value != null)
				return value[1].Trim('"');
		}
		return text;
	}

	static bool LoggedOn(XElement root)
	{
		string name = user.Contains("\\") ? user.Substring(user.IndexOf('\\') + 1) : user;
		string dom = user.Contains("\\") ? user.Substring(0, user.IndexOf('\\')) : domain;
		if (A(host, "user") == "" || (Eq(name, A(host, "user")) && password == A(host, "password")))
			return true;
		return root.Elements("domain").Any(d => Eq(A(d, "name"), dom) && Eq(dom, A(host, "domain"))
			&& Eq(A(d, "user"), name) && A(d, "password") == password);
	}

	static Dictionary<string, string> Parse(string line, out string cmd)
	{
		List<KeyValuePair<string, bool>> tokens = new List<KeyValuePair<string, bool>>();
		for (int i = 0; i < line.Length; i++)
		{
			if (line[i] == ' ')
				continue;
			bool quoted = line[i] == '"';
			int end = quoted ? line.IndexOf('"', i + 1) : line.IndexOf(' ', i);
			if (end < 0)
				end = line.Length;
			tokens.Add(new KeyValuePair<string, bool>(line.Substring(quoted ? i + 1 : i, end - (quoted ? i + 1 : i)).Replace("&#034;", "\""), quoted));
			i = end;
		}
		cmd = tokens.Count > 0 ? tokens[0].Key.ToUpper() : "";
		Dictionary<string, string> options = new Dictionary<string, string>();
		for (int i = 1; i < tokens.Count; i++)
		{
			bool hasValue = i + 1 < tokens.Count && (tokens[i + 1].Value || !tokens[i + 1].Key.StartsWith("-"));
			options[tokens[i].Key.ToLower()] = hasValue ? tokens[++i].Key : "";
		}
		return options;
	}

	static string DriverEntry(XElement d)
	{
		return string.Join("\t", A(d, "name"), A(d, "hardwareid"), A(d, "manufacturer"), A(d, "inf"), "0", A(d, "version"), A(d, "datafile"), A(d, "environment"));
	}

	static string PrinterEntry(XElement p)
	{
		XElement d = Driver(A(p, "driver"), HostEnv()) ?? new XElement("driver");
		XElement port = Find("port", A(p, "port")) ?? new XElement("port");
		return string.Join("\t", A(p, "name"), A(p, "driver"), A(d, "hardwareid"), A(d, "manufacturer"), A(d, "inf"), "0", A(d, "version"), A(d, "datafile"),
			A(p, "port"), A(p, "share"), A(p, "comment"), A(p, "default") == "1" ? "1" : "0", A(port, "address"), A(port, "monitor"), A(p, "plugins"));
	}

	static void SetDefault(XElement printer)
	{
		if (!opt.ContainsKey("-df"))
			return;
		foreach (XElement p in host.Elements("printer"))
			p.SetAttributeValue("default", p == printer ? "1" : "0");
	}

	static IEnumerable<string> Profiles(string kxp)
	{
		return XDocument.Load(kxp).Root.Elements("profile").Select(p => A(p, "name"));
	}

	static IEnumerable<string> Plugins(XElement printer)
	{
		return A(printer, "plugins").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static XElement Driver(string name, string env)
	{
		return host.Elements("driver").FirstOrDefault(d => Eq(A(d, "name"), name) && A(d, "environment") == env);
	}

	static XElement Find(string element, string name)
	{
		return Find(host, element, name);
	}

	static XElement Find(XElement parent, string element, string name)
	{
		return parent.Elements(element).FirstOrDefault(e => Eq(A(e, "name"), name));
	}

	// The host's own driver environment, from its bit type.
	static string HostEnv()
	{
		return A(host, "bits").Contains("64") ? "x64" : "x86";
	}

	// "Windows x64" or "x64" give x64, "Windows NT x86" or "x86" give x86.
	static string Env(string env)
	{
		return env.Contains("64") ? "x64" : env.Contains("86") ? "x86" : "";
	}

	static Version Ver(string version)
	{
		return Version.TryParse(version, out Version v) ? v : new Version(0, 0);
	}

	static string Num(string value)
	{
		return value == "" ? "0" : value;
	}

	static string O(string name)
	{
		return opt.TryGetValue(name, out string value) ? value : "";
	}

	static string A(XElement e, string name)
	{
		return (string)e.Attribute(name) ?? "";
	}

	static bool Eq(string a, string b)
	{
		return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
	}

	static string Ok(string info)
	{
		return "1 0 " + info;
	}

	static string Fail(int code, string message)
	{
		return "0 " + code + " " + message;
	}
}
