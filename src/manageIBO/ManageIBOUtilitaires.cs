using System.Collections.Generic;
using System.IO;
using EA;

namespace CimSyntaxGen.manageIBO
{
    /// <summary>
    /// helpers on the IsBasedOn (IBO) links between profile elements and the elements they are based on
    /// </summary>
    class ManageIBOUtilitaires
    {
        public static StreamWriter reportlog = null;
        public static Repository repo = null;
        private static ConstantDefinition CD = new ConstantDefinition();

        public ManageIBOUtilitaires(StreamWriter log)
        {
            reportlog = log;
        }

        /// <summary>
        /// writes to the report log each element of the package and its sub packages with the element it is based on
        /// </summary>
        public void PrintIBOElements(Repository repository, Package package)
        {
            reportlog.WriteLine("IBO elements of package " + package.Name);
            List<Element> elements = new List<Element>();
            RDFLAutilitaires.getAllElements(package, elements, "all");
            foreach (Element elt in elements)
            {
                string guid = getParentGuid(elt);
                Element ibo = guid == "" ? null : repository.GetElementByGuid(guid);
                reportlog.WriteLine("\t" + elt.Name + " (" + elt.ElementGUID + ") IsBasedOn " +
                    (ibo == null ? "nothing" : ibo.Name + " (" + guid + ")"));
            }
            reportlog.Flush();
        }

        /// <summary>
        /// collects recursively the elements whose stereotype is one of the given ones, or that have none
        /// </summary>
        public static List<Element> getAllElements(Package package, List<Element> resultList, List<string> stereotypes)
        {
            return RDFLAutilitaires.getStereotypedElements(package, resultList, stereotypes);
        }

        /// <summary>
        /// collects recursively the elements whose type is one of the given ones
        /// </summary>
        public static List<Element> getAllElementsByType(Package package, List<Element> resultList, List<string> types)
        {
            foreach (string type in types)
            {
                RDFutilitaires.getTypedElements(package, resultList, type);
            }
            return resultList;
        }

        public static List<Package> getAllPackages(Package package, List<Package> resultList)
        {
            return RDFLAutilitaires.getAllPackages(package, resultList);
        }

        /// <summary>
        /// the element and its ancestors through its generalizations
        /// </summary>
        public static List<Element> getAllParents(Element elt, List<Element> resultList)
        {
            resultList.Add(elt);
            List<long> mothers = new List<long>();
            RDFutilitaires.GetMothersClass(elt.ElementID, mothers);
            foreach (long id in mothers)
            {
                resultList.Add(repo.GetElementByID((int)id));
            }
            return resultList;
        }

        public static Element getTheotherend(Element elt, Connector con)
        {
            return RDFutilitaires.getTheotherend(repo, elt, con);
        }

        public static string getParentGuid(Element elt)
        {
            return RDFutilitaires.getParentGuid(elt);
        }

        /// <summary>
        /// a name without its namespace qualifier (prefix:name gives name)
        /// </summary>
        public static string RemoveQual(string name)
        {
            return name.Substring(name.IndexOf(':') + 1);
        }
    }
}
