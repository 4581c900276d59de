/*
 * Holds update settings read either from an XML string or from the application's appSettings,
 * depending on which constructor runs. Both loaders catch and log every exception, so a bad field
 * leaves that property and all later ones unset instead of throwing. Write saves the raw string
 * that was passed to the XML constructor.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Configuration;

namespace ParameterTool.Auto_Updater
{
    class Manifest
    {
        public Manifest()
        {
            Load();
        }

        public Manifest(string data)
        {
            Load(data);
        }

        public Version Version { get; private set; }

        public int CheckInterval { get; private set; }

        public string RemoteConfigUri { get; private set; }

        public string SecurityToken { get; private set; }

        public string ParameterToolUri { get; private set; }

        public string FWMR12Uri { get; private set; }

        public string[] ParameterPayloads { get; private set; }

        public string ParameterToolPayload { get; private set; }

        string _data;

        void Load(string data)
        {
            _data = data;
            try
            {
                XDocument xmlDoc = XDocument.Parse(data);
                // A wrong root name returns before any property is set, so Version stays null and
                // CheckInterval stays 0.
                if (xmlDoc.Root.Name.LocalName != "Config")
                {
                    Log.Write("Root XML element '{0}' is not recognized, stopping.", xmlDoc.Root.Name);
                    return;
                }
                // For example, version="1.2.3" on the root gives Version 1.2.3. A missing
                // attribute throws here, and the exception is logged.
                Version = new Version(xmlDoc.Root.Attribute("version").Value);
                CheckInterval = Int32.Parse(xmlDoc.Root.Element("CheckInterval").Value);
                ParameterToolUri = xmlDoc.Root.Element("ParameterToolUri").Value;
                ParameterToolPayload = xmlDoc.Root.Element("ParameterToolPayload").Value;
            }
            catch (Exception e)
            {
                Log.Write("Error: {0}", e.Message);
            }
        }

        void Load()
        {
            try
            {
                Version = new Version(ConfigurationManager.AppSettings["Version"]);
                CheckInterval = Int32.Parse(ConfigurationManager.AppSettings["CheckInterval"]);
                // The BaseUri and Payload keys fill the same properties as the XML elements do.
                ParameterToolUri = ConfigurationManager.AppSettings["BaseUri"];
                ParameterToolPayload = ConfigurationManager.AppSettings["Payload"];
            }
            catch (Exception e)
            {
                Log.Write("Error: {0}", e.Message);
            }

        }

        public void Write(string path)
        {
            File.WriteAllText(path, _data);
        }
    }
}
