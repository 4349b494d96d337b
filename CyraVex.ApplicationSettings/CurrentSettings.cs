using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace CyraVex.ApplicationSettings
{
    /// <summary>
    /// The current user's program settings, key and text value, kept in the settings file
    /// Settings.xml. Set changes the values in memory; Update writes them to the file.
    /// </summary>
    public class CurrentSettings
    {
        private const string SETTINGS_FILE = "Settings.xml";

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public CurrentSettings()
        {
            using (SettingsStream stream = SettingsStream.Open(SETTINGS_FILE, SettingsStream.OpenMode.Read))
            {
                if (stream != null)
                    foreach (XElement setting in XDocument.Load(XmlReader.Create(stream, new XmlReaderSettings { CheckCharacters = false })).Root.Elements("Setting"))
                        values[(string)setting.Attribute("Key")] = setting.Value;
            }
        }

        /// <summary>Null when the key has no value.</summary>
        public string Get(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>A null value removes the key.</summary>
        public void Set(string key, string value)
        {
            if (value == null)
                values.Remove(key);
            else
                values[key] = value;
        }

        public void Update()
        {
            XElement root = new XElement("Settings");
            foreach (KeyValuePair<string, string> pair in values)
                root.Add(new XElement("Setting", new XAttribute("Key", pair.Key), pair.Value));
            // Values may hold control characters (the login form's separators 0x01 and 0x02),
            // written as character references.
            using (SettingsStream stream = new SettingsStream(SETTINGS_FILE, SettingsStream.OpenMode.Write))
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { CheckCharacters = false, Indent = true }))
                new XDocument(root).Save(writer);
        }
    }
}
