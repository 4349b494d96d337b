/*
 * Adds a WS-Security UsernameToken to a SOAP message. Generate parses the envelope text and finds
 * or creates its Header. It appends a Security element holding the user name, the password as
 * plain text, a fresh random nonce and the UTC creation time, then returns the whole document as a
 * string.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace CyraVex.External.DB
{
    /// <summary>
    /// WS-Security for a SOAP request: puts a UsernameToken (user, plain-text password, nonce and
    /// creation time) into the envelope's header, making the header when there is none.
    /// </summary>
    internal class WSSecurity
    {
        /// <summary>
        /// These are the namespace and type identifiers of the OASIS WS-Security 1.0 standards,
        /// written into element names and attributes as they stand.
        /// </summary>
        const string WSSE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        const string WSU = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        const string PASSWORD_TEXT = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";
        const string NONCE_BASE64 = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";

        public string Generate(string soap, string userName, string password)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(soap);
            XmlElement envelope = doc.DocumentElement;
            XmlElement header = null;
            // Takes the last child element named Header, whatever its prefix or namespace.
            foreach (XmlNode node in envelope.ChildNodes)
                if (node is XmlElement && node.LocalName == "Header")
                    header = (XmlElement)node;
            if (header == null)
                header = (XmlElement)envelope.PrependChild(doc.CreateElement(envelope.Prefix, "Header", envelope.NamespaceURI));
            XmlElement security = (XmlElement)header.AppendChild(doc.CreateElement("wsse", "Security", WSSE));
            XmlElement token = (XmlElement)security.AppendChild(doc.CreateElement("wsse", "UsernameToken", WSSE));
            token.AppendChild(doc.CreateElement("wsse", "Username", WSSE)).InnerText = userName;
            XmlElement pw = (XmlElement)token.AppendChild(doc.CreateElement("wsse", "Password", WSSE));
            pw.SetAttribute("Type", PASSWORD_TEXT);
            pw.InnerText = password;
            // Sixteen bytes from the cryptographic generator give each call its own nonce, which
            // is sent in Base64.
            byte[] nonce = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(nonce);
            XmlElement nonceElement = (XmlElement)token.AppendChild(doc.CreateElement("wsse", "Nonce", WSSE));
            nonceElement.SetAttribute("EncodingType", NONCE_BASE64);
            nonceElement.InnerText = Convert.ToBase64String(nonce);
            // T and Z are copied literally by the custom format, and using UtcNow makes the Z
            // suffix true. The time is precise to the second.
            token.AppendChild(doc.CreateElement("wsu", "Created", WSU)).InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            return doc.OuterXml;
        }
    }
}
