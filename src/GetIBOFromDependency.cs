/*
 * Copies each element's is-based-on dependency target into a tagged value, then logs the result.
 * The constructor does all the work. It takes the package selected in the tree and gathers its
 * elements, filtered by the Cimstereos list. For each element, it finds the first outgoing
 * connector with the is-based-on stereotype and writes that connector's supplier GUID into the IBO
 * tag, creating the tag when it is absent. It then prints the IBO elements of that package through
 * ManageIBOUtilitaires.
 */
using CimSyntaxGen.manageIBO;
using System;
using System.Collections.Generic;
using System.IO;
using EA;
using System.Windows.Forms;

namespace CimSyntaxGen
{
    class GetIBOFromDependency
    {
        /// <summary>
        /// Static, so each construction overwrites the package shared by all instances.
        /// </summary>
        private static Package aPackage;
        public StreamWriter reportlog = null;
        private Repository repo;
        /// <summary>
        /// Stereotype filter handed to getAllElements; it is public and mutable, so changes made
        /// elsewhere alter which elements get processed.
        /// </summary>
        public static List<string> Cimstereos = new List<string> { "Class", "Datatype", "Primitive", "Compound", "enumeration", "ACC", "ABIE", "MBIE", "Norberel", "Shortcircuit", "Operation" };
        public GetIBOFromDependency(Repository repository)
        {
            repo = repository;

            ConstantDefinition Constantes = new ConstantDefinition();
            aPackage = repository.GetTreeSelectedPackage();

            reportlog = Main.reportlog;
            ManageIBOUtilitaires manageIBO = new ManageIBOUtilitaires(reportlog);
            List<Element> aListClass = new List<Element>();

            ManageIBOUtilitaires.getAllElements(aPackage, aListClass, Cimstereos);


            Dictionary<Int64, EA.Package> dicPackbyid = new Dictionary<Int64, EA.Package>();
            RDFutilitaires.buildDicrepobyid(repo, dicPackbyid);
            // Re-fetches the selected package by ID from the repository-wide map; an ID absent
            // from the map throws KeyNotFoundException here, before any element is touched.
            var workingPackage = dicPackbyid[aPackage.PackageID];


            foreach (EA.Element elt in aListClass)
            {
                // Failures are caught per element: the message is shown and the loop goes on to
                // the next element, so tags already updated stay saved.
                try
                {
                    for (Int16 indexconn = 0; indexconn < elt.Connectors.Count; indexconn++)
                    {
                        EA.Connector con = (EA.Connector)elt.Connectors.GetAt(indexconn);

                        if (con.Stereotype == Constantes.GetIsBasedOnStereotype())
                        {
                            // Only connectors where this element is the client count, so incoming
                            // is-based-on links from other elements are ignored.
                            if (con.ClientID == elt.ElementID)
                            {
                                var ibo = repo.GetElementByID(con.SupplierID);

                                bool ValueExist = false;
                                foreach (EA.TaggedValue tv in elt.TaggedValues)
                                {
                                    if (tv.Name == Constantes.GetIBOTagValue())
                                    {
                                        // The existing tag is overwritten in place; the break
                                        // stops at the first tag with that name, leaving any
                                        // duplicates unchanged.
                                        tv.Value = ibo.ElementGUID;
                                        tv.Update();
                                        ValueExist = true;
                                        break;
                                    }

                                }
                                if (!ValueExist)
                                {
                                    // AddNew alone does not persist the tag; Update saves it and
                                    // Refresh reloads the collection so later reads see it.
                                    EA.TaggedValue atag = (EA.TaggedValue)elt.TaggedValues.AddNew(Constantes.GetIBOTagValue(), ibo.ElementGUID);
                                    atag.Update();
                                    elt.TaggedValues.Refresh();
                                    elt.Update();
                                }

                                // Stops at the first matching connector, so an element with two
                                // is-based-on links gets the GUID of whichever one the collection
                                // lists first.
                                break;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);

                }

            }
            MessageBox.Show(" fin traitement de tous les elements debut log");
            // Runs only after the whole loop, so the log reflects the updated tags.
            manageIBO.PrintIBOElements(repo, workingPackage);
        }

        /// <summary>
        /// Linear scan that returns the first package, in the map's enumeration order, whose name
        /// matches paname exactly, or null when none does.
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
