using System;
using System.Collections;
using System.Xml;
using EA;

namespace CimSyntaxGen
{
    /// <summary>
    /// reads and writes the parameters.xml file of the resource folder:
    /// Config (options, "Checked"/"Unchecked"), ProfData (profile data), ProfStereos (one ProfStereo by sub-profile stereotype) and Log
    /// </summary>
    public class XMLParser
    {
        private Repository repo;

        public XMLParser()
        {
        }

        public XMLParser(Repository repository)
        {
            repo = repository;
        }

        public static string GetParametersPath()
        {
            return Environment.GetEnvironmentVariable("APPDATA") + Constants.CIMSYNTAXGEN_RES_PATH + "\\parameters.xml";
        }

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(GetParametersPath());
            return doc;
        }

        private string GetValue(string section, string name)
        {
            XmlNode node = Load().SelectSingleNode("/parameters/" + section + "/" + name);
            return node == null ? "" : node.InnerText;
        }

        public string GetXmlValueConfig(string name)
        {
            return GetValue("Config", name);
        }

        public string GetXmlValueProfData(string name)
        {
            return GetValue("ProfData", name);
        }

        /// <summary>
        /// writes a profile data value back to parameters.xml, adding the name if it is missing
        /// </summary>
        public void SetXmlValueProfData(string name, string value)
        {
            XmlDocument doc = Load();
            XmlNode profdata = doc.SelectSingleNode("/parameters/ProfData");
            XmlNode node = profdata.SelectSingleNode(name) ?? profdata.AppendChild(doc.CreateElement(name));
            node.InnerText = value;
            doc.Save(GetParametersPath());
        }

        /// <summary>
        /// [0] the stereotype, [1] its namespace, [2] "Checked" when it is published
        /// </summary>
        public ArrayList GetXmlProfstereo(string stereo)
        {
            XmlElement node = (XmlElement)Load().SelectSingleNode("/parameters/ProfStereos/ProfStereo[@name='" + stereo + "']");
            if (node == null)
            {
                return new ArrayList { stereo, "", "Checked" };
            }
            return new ArrayList { stereo, node.GetAttribute("namespace"), node.GetAttribute("publish") };
        }

        public void AddXmlLog(string type, string text)
        {
            XmlDocument doc = Load();
            XmlNode log = doc.SelectSingleNode("/parameters/Log") ?? doc.DocumentElement.AppendChild(doc.CreateElement("Log"));
            XmlElement entry = doc.CreateElement("Entry");
            entry.SetAttribute("type", type);
            entry.InnerText = text;
            log.AppendChild(entry);
            doc.Save(GetParametersPath());
        }
    }
}
