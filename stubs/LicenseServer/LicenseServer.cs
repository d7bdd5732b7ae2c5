// Stand-in for the licence activation web service that the licensing tool (part 016) calls through
// its SOAP client ActServer: it answers every operation on 127.0.0.1 (port from the setting Port,
// or the first argument) with the refusal LicError "Refused" and an error message. It never
// activates, registers or deactivates anything.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

static class LicenseServer
{
	static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
	static readonly XNamespace Licensing = "http://galtarix.com/vrs/licensing";

	// The out parameters of each operation, in the order of its response.
	static readonly (string Op, string[] Outs)[] Operations = {
		("Ping", null),
		("Activate", new[] { "strActivationCode", "strErrorMessage" }),
		("Activate_4_10", new[] { "strActivationCode", "strErrorMessage" }),
		("Activate_4_10_1", new[] { "dateActivation", "strActivationCode", "strErrorMessage" }),
		("Register_4_10", new[] { "strErrorMessage" }),
		("Deactivate", new[] { "strErrorMessage" }),
		("Deactivate_4_10", new[] { "strErrorMessage" }),
	};

	static void Main (string[] args)
	{
		string port = args.Length > 0 ? args [0] : ConfigurationManager.AppSettings ["Port"];
		HttpListener listener = new HttpListener ();
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		Console.WriteLine ("Licence server stand-in listening on 127.0.0.1:" + port);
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

	static void Answer (HttpListenerContext context)
	{
		XElement call;
		using (StreamReader reader = new StreamReader (context.Request.InputStream))
			call = XDocument.Parse (reader.ReadToEnd ()).Root.Element (Soap + "Body").Elements ().First ();
		string op = call.Name.LocalName;
		var operation = Operations.FirstOrDefault (o => o.Op == op);
		XElement answer;
		if (operation.Op == null)
		{
			context.Response.StatusCode = 500;
			answer = new XElement (Soap + "Fault", new XElement ("faultcode", "soap:Client"),
				new XElement ("faultstring", "Unknown operation " + op));
		}
		else
		{
			string message = op + " refused: this licence server grants no licences.";
			answer = new XElement (Licensing + (op + "Response"));
			if (operation.Outs != null)
			{
				answer.Add (new XElement (Licensing + (op + "Result"), "Refused"));
				foreach (string name in operation.Outs)
					answer.Add (new XElement (Licensing + name, name == "dateActivation" ? "0001-01-01T00:00:00"
						: name == "strErrorMessage" ? message : ""));
			}
			Console.WriteLine (string.Join (" ", new[] { op }.Concat (call.Elements ().Select (e => e.Value))));
		}
		byte[] body = Encoding.UTF8.GetBytes (new XDocument (new XElement (Soap + "Envelope",
			new XAttribute (XNamespace.Xmlns + "soap", Soap), new XElement (Soap + "Body", answer))).ToString ());
		context.Response.ContentType = "text/xml; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write (body, 0, body.Length);
		context.Response.Close ();
	}
}
