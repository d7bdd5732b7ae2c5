using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;

namespace Fenvevo.Core.Adaptors.Soap
{
    /// <summary>
    /// Base of the hand-adapted web-service proxies: posts a SoapRequest to Url over HTTP and
    /// reads the answer's body element into the type the proxy asks for. A SOAP fault is thrown
    /// as a SoapException; a device that does not answer, as the WebException of the call.
    /// </summary>
    public class SoapClientService
    {
        public SoapClientService(string url)
        {
            Url = url;
        }

        public string Url { get; set; }

        /// <summary>Milliseconds a call waits for the answer.</summary>
        public int Timeout { get; set; } = 100000;

        protected object Invoke(SoapRequest request, Type responseType)
        {
            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(Url);
            http.Method = "POST";
            http.ContentType = "text/xml; charset=utf-8";
            http.Headers.Add("SOAPAction", "\"" + request.Action + "\"");
            http.Timeout = Timeout;
            byte[] body = Encoding.UTF8.GetBytes(request.Envelope.OuterXml);
            http.ContentLength = body.Length;
            using (Stream stream = http.GetRequestStream())
                stream.Write(body, 0, body.Length);

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)http.GetResponse();
            }
            catch (WebException e)
            {
                // A fault comes with status 500 and is read like any other answer.
                if (e.Response == null)
                    throw;
                response = (HttpWebResponse)e.Response;
            }
            XmlDocument answer = new XmlDocument();
            using (response)
            using (Stream stream = response.GetResponseStream())
                answer.Load(stream);
            return ReadResponse(answer, responseType);
        }

        internal static object ReadResponse(XmlDocument answer, Type responseType)
        {
            XmlNamespaceManager names = new XmlNamespaceManager(answer.NameTable);
            names.AddNamespace("soap", SoapRequest.EnvelopeNamespace);
            XmlElement element = answer.SelectSingleNode("/soap:Envelope/soap:Body/*", names) as XmlElement;
            if (element == null)
                throw new SoapException("The answer has no SOAP body", SoapException.ClientFaultCode);
            if (element.LocalName == "Fault" && element.NamespaceURI == SoapRequest.EnvelopeNamespace)
            {
                XmlNode code = element.SelectSingleNode("faultcode");
                XmlNode text = element.SelectSingleNode("faultstring");
                throw new SoapException(text == null ? "SOAP fault" : text.InnerText,
                    new XmlQualifiedName(code == null ? "Server" : code.InnerText, SoapRequest.EnvelopeNamespace));
            }
            using (XmlNodeReader reader = new XmlNodeReader(element))
                return SoapRequest.GetSerializer(responseType, element.LocalName, element.NamespaceURI).Deserialize(reader);
        }
    }
}
