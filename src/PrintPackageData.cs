/*
 * Prints the IBO elements of the package selected in the tree by passing it to
 * ManageIBOUtilitaires.PrintIBOElements. Before printing, the constructor reads the namespace
 * setting from the profile data, collects the package's Class elements, and ensures the primitive
 * stereotype is in the shared stereotype list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CimSyntaxGen.manageIBO;
using System.Windows.Forms;
using EA;

namespace CimSyntaxGen
{
    class PrintPackageData
    {
        private static Package aPackage;
        public StreamWriter reportlog = null;
        private Repository repo;
        public static List<string> Cimstereos = new List<string> { "Class", "Datatype", "Primitive", "Compound", "enumeration", "ACC", "ABIE", "MBIE", "Norberel", "Shortcircuit", "Operation" };
        public PrintPackageData(Repository repository)
        {
            repo = repository;

            ConstantDefinition Constantes = new ConstantDefinition();
            aPackage = repository.GetTreeSelectedPackage();

            reportlog = Main.reportlog;
            ManageIBOUtilitaires manageIBO = new ManageIBOUtilitaires(reportlog);

            List<Element> aListClass = new List<Element>();
            XMLParser parsedXML = new XMLParser(repository);

            // namespace list from profile
            string schemanamespace = parsedXML.GetXmlValueProfData("ListStereoNamespace");
            // This is a reference to the static ConstantDefinition.Cimstereos list, not a copy, so
            // the Add below changes that list for all later users; the Contains check keeps
            // repeated runs from adding duplicates.
            List<string> aListStereoNamespace = ConstantDefinition.Cimstereos;


            ManageIBOUtilitaires.getAllElementsByType(aPackage, aListClass,new List<string>() { "Class" });
            if (!aListStereoNamespace.Contains(Constantes.GetPrimitiveStereotype()))
                aListStereoNamespace.Add(Constantes.GetPrimitiveStereotype());
            manageIBO.PrintIBOElements(repo, aPackage);

        }
        /// <summary>
        /// Returns the first package in the map named exactly paname, or null.
        /// </summary>
        private EA.Package GetPackagebyName(EA.Repository repo, Dictionary<Int64, EA.Package> dicpackbyid, string paname)
        {
            EA.Package workPackage = null;
            foreach (EA.Package pack in dicpackbyid.Values)
            {
                if (pack.Name == paname)
                {
                    {
                        workPackage = pack;
                        break;
                    }
                }
            }
            return workPackage;
        }
    }
}
