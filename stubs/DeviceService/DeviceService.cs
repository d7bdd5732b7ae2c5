// Stand-in for the network devices (printers) whose web services the account controller (part 009:
// AccountSettingService, DeviceSettingService) calls. Each simulated device of the state file answers
// SOAP 1.1 on 127.0.0.1 at its own port: the login (a wrong user or password is refused), accounts with
// their counters (reset to 0 by reset_counter) and limits, accounting settings with media lists, the model, the security lock that
// guards changes (opened with the device's password), and system settings. Every call reads the state
// file and every change writes it back, so the add-pages command changes what the devices report.
//   DeviceService.exe [port ...]                             serve these devices (default: all)
//   DeviceService.exe add-pages <port> <account-id> <kind> <n>   kind: print-color, print-black,
//                                                            copy-color, copy-black, scan, fax
// The state file: DEVICESERVICE_STATE, else the setting StateFile (beside the program).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

static class DeviceService
{
	static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

	// The counters that pages are added to; the totals are reported as their sums.
	static readonly Dictionary<string, string> Kinds = new Dictionary<string, string> {
		{ "print-color", "PrintFullColor" }, { "print-black", "PrintMonoColor" },
		{ "copy-color", "CopyFullColor" }, { "copy-black", "CopyMonoColor" },
		{ "scan", "ScanOther" }, { "fax", "FaxTransmissionPages" },
	};
	static readonly (string Total, string[] Parts)[] Totals = {
		("PrintTotal", new[] { "PrintFullColor", "PrintMonoColor" }),
		("CopyTotal", new[] { "CopyFullColor", "CopyMonoColor" }),
		("ScanTotal", new[] { "ScanOther" }),
	};
	static readonly string[] Operations = { "create_user_token", "get_account_number", "get_account_list", "add_account", "delete_account",
		"reset_counter", "get_accounting_setting", "set_accounting_setting", "get_model_info", "unlock_security", "lock_security", "get_system_setting", "set_system_setting" };
	// The calls that need the security lock open.
	static readonly string[] Changes = { "add_account", "delete_account", "reset_counter", "set_accounting_setting" };

	static string stateFile;
	// User tokens given at login: the port of their device, and whether they opened its security lock.
	static readonly Dictionary<string, (string Port, bool Unlocked)> tokens = new Dictionary<string, (string, bool)> ();

	static int Main (string[] args)
	{
		stateFile = Environment.GetEnvironmentVariable ("DEVICESERVICE_STATE")
			?? Path.Combine (AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings ["StateFile"]);
		if (args.Length > 0 && args [0] == "add-pages")
			return AddPages (args);
		HttpListener listener = new HttpListener ();
		foreach (string port in args.Length > 0 ? args : XDocument.Load (stateFile).Root.Elements ("device").Select (d => (string)d.Attribute ("port")).ToArray ())
			listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		Console.WriteLine ("Device stand-in listening on " + string.Join (", ", listener.Prefixes) + "; state " + stateFile);
		while (true)
		{
			HttpListenerContext context = listener.GetContext ();
			try
			{
				Answer (context);
			}
			catch (Exception e)
			{
				Console.WriteLine ("Bad request: " + e.Message);
				context.Response.StatusCode = 400;
				context.Response.Close ();
			}
		}
	}

	static int AddPages (string[] args)
	{
		XDocument state = XDocument.Load (stateFile);
		XElement account = Device (state, args [1])?.Elements ("account").FirstOrDefault (a => (string)a.Element ("account_id") == args [2]);
		string counter;
		if (args.Length != 5 || account == null || !Kinds.TryGetValue (args [3], out counter))
		{
			Console.Error.WriteLine ("usage: DeviceService.exe add-pages <port> <account-id> <" + string.Join ("|", Kinds.Keys) + "> <n>, for a device and account of " + stateFile);
			return 1;
		}
		XElement item = account.Elements ("counter").FirstOrDefault (c => (string)c.Attribute ("item") == counter);
		if (item == null)
			account.Add (item = new XElement ("counter", new XAttribute ("item", counter), 0));
		item.Value = ((long)item + long.Parse (args [4])).ToString ();
		state.Save (stateFile);
		Console.WriteLine (counter + " of account " + args [2] + " on port " + args [1] + ": " + item.Value);
		return 0;
	}

	static XElement Device (XDocument state, string port)
	{
		return state.Root.Elements ("device").FirstOrDefault (d => (string)d.Attribute ("port") == port);
	}

	static void Answer (HttpListenerContext context)
	{
		XElement envelope;
		using (StreamReader reader = new StreamReader (context.Request.InputStream))
			envelope = XDocument.Parse (reader.ReadToEnd ()).Root;
		XElement call = envelope.Element (Soap + "Body").Elements ().First ();
		XNamespace ns = call.Name.Namespace;
		string op = call.Name.LocalName, port = context.Request.Url.Port.ToString ();
		string token = (string)envelope.Element (Soap + "Header")?.Elements ().FirstOrDefault (e => e.Name.LocalName == "user_token");
		XDocument state = XDocument.Load (stateFile);
		XElement device = Device (state, port);
		XElement answer = new XElement (ns + (op + "Response"));
		string result = "SUCCESS";
		bool changed = false;
		(string Port, bool Unlocked) session;
		bool loggedIn = token != null && tokens.TryGetValue (token, out session) && session.Port == port;

		Func<string, string> arg = name => (string)call.Element (ns + name);
		if (!Operations.Contains (op))
		{
			Send (context, 500, new XElement (Soap + "Fault", new XElement ("faultcode", "soap:Client"), new XElement ("faultstring", "Unknown operation " + op)));
			return;
		}
		if (op == "create_user_token")
		{
			if (arg ("user_name") == (string)device.Attribute ("user") && arg ("password") == (string)device.Attribute ("password"))
			{
				token = Guid.NewGuid ().ToString ("N");
				tokens [token] = (port, false);
				answer.Add (new XElement (ns + "user_token", new XElement (ns + "token", token)));
			}
			else
				result = "AUTHENTICATION_ERROR";
		}
		else if (!loggedIn)
			result = "AUTHENTICATION_ERROR";
		else if (Changes.Contains (op) && !tokens [token].Unlocked)
			result = "SECURITY_LOCKED";
		else
		{
			XElement account = device.Elements ("account").FirstOrDefault (a => (string)a.Element ("account_id") == (arg ("account_id") ?? (string)call.Element (ns + "account")?.Element (ns + "account_id")));
			switch (op)
			{
			case "get_account_number":
				answer.Add (new XElement (ns + "number", device.Elements ("account").Count ()));
				break;
			case "get_account_list":
				foreach (XElement a in device.Elements ("account"))
				{
					XElement copy = In (ns, a);
					foreach (var total in Totals)
						copy.Add (new XElement (ns + "counter", new XAttribute ("item", total.Total),
							a.Elements ("counter").Where (c => total.Parts.Contains ((string)c.Attribute ("item"))).Sum (c => (long)c)));
					answer.Add (copy);
				}
				break;
			case "add_account":
				if (account != null)
					result = "ALREADY_EXISTS";
				else
				{
					XElement added = Plain (call.Element (ns + "account"));
					added.Elements ("counter").Remove ();
					device.Add (added);
					changed = true;
				}
				break;
			case "delete_account":
				if (account == null)
					result = "NOT_FOUND";
				else
				{
					account.Remove ();
					changed = true;
				}
				break;
			case "reset_counter":
				if (account == null)
					result = "NOT_FOUND";
				else
				{
					account.Elements ("counter").Remove ();
					changed = true;
				}
				break;
			case "get_accounting_setting":
				answer.Add (In (ns, new XElement ("setting", device.Element ("accounting").Elements ())));
				break;
			case "set_accounting_setting":
				device.Element ("accounting").ReplaceNodes (Plain (call.Element (ns + "setting")).Elements ());
				changed = true;
				break;
			case "get_model_info":
				answer.Add (new XElement (ns + "model_name", (string)device.Attribute ("model")), new XElement (ns + "generation", (string)device.Attribute ("generation")));
				break;
			case "unlock_security":
				if (arg ("password") == (string)device.Attribute ("password"))
					tokens [token] = (port, true);
				else
					result = "AUTHENTICATION_ERROR";
				break;
			case "lock_security":
				tokens [token] = (port, false);
				break;
			case "get_system_setting":
				XElement stored = device.Elements ("system_setting").FirstOrDefault (s => (string)s.Attribute ("type") == arg ("type"));
				answer.Add (In (ns, stored?.Element ("information") ?? new XElement ("information")));
				break;
			case "set_system_setting":
				device.Elements ("system_setting").Where (s => (string)s.Attribute ("type") == arg ("type")).Remove ();
				device.Add (new XElement ("system_setting", new XAttribute ("type", arg ("type")), Plain (call.Element (ns + "information"))));
				changed = true;
				break;
			}
			if (changed)
				state.Save (stateFile);
		}
		answer.AddFirst (new XElement (ns + "result", result));
		Console.WriteLine (port + " " + op + ": " + result);
		Send (context, 200, answer);
	}

	static void Send (HttpListenerContext context, int status, XElement body)
	{
		byte[] bytes = Encoding.UTF8.GetBytes (new XElement (Soap + "Envelope", new XAttribute (XNamespace.Xmlns + "soap", Soap), new XElement (Soap + "Body", body)).ToString ());
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/xml; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write (bytes, 0, bytes.Length);
		context.Response.Close ();
	}

	// The element with every element under it in the namespace ns (In) or in none (Plain).
	static XElement In (XNamespace ns, XElement e)
	{
		return new XElement (ns + e.Name.LocalName, e.Attributes ().Where (a => !a.IsNamespaceDeclaration), e.Nodes ().Select (n => n is XElement c ? In (ns, c) : n));
	}

	static XElement Plain (XElement e)
	{
		return In (XNamespace.None, e);
	}
}
