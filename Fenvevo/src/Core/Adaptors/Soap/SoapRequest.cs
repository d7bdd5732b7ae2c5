using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Fenvevo.Core.Adaptors.Soap
{
    /// <summary>
    /// A SOAP 1.1 request: the envelope whose body holds the operation element (prefix:method in
    /// the service's namespace) with one child element per parameter, and, when there is a user
    /// token, a header carrying it as prefix:user_token.
    /// </summary>
    public class SoapRequest
    {
        public const string EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();

        private readonly XmlDocument document = new XmlDocument();
        private readonly XmlElement operation;

        public SoapRequest(string prefix, string method, string namespaceUri, string token)
        {
            Method = method;
            Namespace = namespaceUri;
            XmlElement envelope = document.CreateElement("soap", "Envelope", EnvelopeNamespace);
            document.AppendChild(envelope);
            if (!string.IsNullOrEmpty(token))
            {
                XmlElement header = document.CreateElement("soap", "Header", EnvelopeNamespace);
                header.AppendChild(document.CreateElement(prefix, "user_token", namespaceUri)).InnerText = token;
                envelope.AppendChild(header);
            }
            operation = document.CreateElement(prefix, method, namespaceUri);
            envelope.AppendChild(document.CreateElement("soap", "Body", EnvelopeNamespace)).AppendChild(operation);
        }

        public string Method { get; private set; }

        public string Namespace { get; private set; }

        /// <summary>The SOAPAction of the operation: its namespace and name.</summary>
        public string Action
        {
            get { return Namespace + "/" + Method; }
        }

        public XmlDocument Envelope
        {
            get { return document; }
        }

        /// <summary>
        /// Adds the parameter as prefix:name: a null value is left out, each item of a list
        /// becomes an element of its own, any other value is written as XmlSerializer writes it
        /// (enums by their XML names, objects as their child elements).
        /// </summary>
        public void addParam(string prefix, string ns, string name, object value)
        {
            if (value == null)
                return;
            if (value is IEnumerable && !(value is string))
            {
                foreach (object item in (IEnumerable)value)
                    addParam(prefix, ns, name, item);
                return;
            }
            XmlDocument part = new XmlDocument();
            using (XmlWriter writer = part.CreateNavigator().AppendChild())
            {
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add(prefix, ns);
                GetSerializer(value.GetType(), name, ns).Serialize(writer, value, namespaces);
            }
            operation.AppendChild(document.ImportNode(part.DocumentElement, true));
        }

        internal static XmlSerializer GetSerializer(Type type, string name, string ns)
        {
            string key = type.AssemblyQualifiedName + "|" + ns + "|" + name;
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(key, out serializer))
                    serializers[key] = serializer = new XmlSerializer(type, new XmlRootAttribute(name) { Namespace = ns });
                return serializer;
            }
        }
    }
}
