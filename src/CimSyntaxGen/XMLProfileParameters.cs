using System.Collections;
using System.Collections.Generic;

namespace CimSyntaxGen
{
    /// <summary>
    /// the profile parameters of parameters.xml used by the RDF export
    /// </summary>
    public class XMLProfileParameters
    {
        public List<string> ListStereoNamespaceExport = new List<string>();
        public List<string> ListStereoNamespace = new List<string>();
        public List<string> ListCimstereos = ConstantDefinition.Cimstereos;
        public string Prefix = "";
        public bool forXml = false;
        /// <summary>by sub-profile stereotype: [0] its prefix, [1] its namespace URI</summary>
        public Dictionary<string, string[]> urisbystereo = new Dictionary<string, string[]>();
        public string copyrightnotice = "";

        /// <summary>
        /// reads the sub-profile stereotypes, their namespaces and which of them are exported
        /// </summary>
        public void majIndicateurs()
        {
            XMLParser xmlp = new XMLParser();
            Prefix = xmlp.GetXmlValueProfData("Prefix");
            ListStereoNamespace.Clear();
            ListStereoNamespaceExport.Clear();
            urisbystereo.Clear();
            foreach (string stereo in xmlp.GetXmlValueProfData("ListStereoNamespace").Split('|'))
            {
                if (stereo == "") continue;
                ArrayList profstereo = xmlp.GetXmlProfstereo(stereo);
                ListStereoNamespace.Add(stereo);
                urisbystereo[stereo] = new string[] { stereo, (string)profstereo[1] };
                if ((string)profstereo[2] != "Unchecked") ListStereoNamespaceExport.Add(stereo);
            }
        }

        /// <summary>
        /// the notes of elements are written in full whatever their stereotypes
        /// </summary>
        public bool hasFullDesc(string stereos)
        {
            return true;
        }
    }
}
