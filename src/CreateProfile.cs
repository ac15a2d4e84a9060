/*
 * Creates a profile package and ties it to its source package by an IsBasedOn dependency, and adds
 * such dependencies to the elements of each model whose GUIDBasedOn tag names an element of the
 * repository. Both paths build the connector through AddIsBasedOn, where the client is the element
 * whose collection gets it and the supplier is set by id.
 */
using EA;

namespace CimSyntaxGen
{
    /// <summary>
    /// creates a new profile package beside a package, based (IsBasedOn) on it
    /// </summary>
    class CreateProfile
    {
        public Package profpack;

        public CreateProfile(Repository repo, Package package)
        {
            // A root package has no parent, so its profile is created inside it rather than beside
            // it.
            Package parent = package.ParentID == 0 ? package : repo.GetPackageByID(package.ParentID);
            profpack = (Package)parent.Packages.AddNew(package.Name + "Profile", "Package");
            profpack.Update();
            // Refresh makes the new package visible in the parent's collection.
            parent.Packages.Refresh();
            WithIBODependency.AddIsBasedOn(profpack.Element, package.Element);
        }
    }

    /// <summary>
    /// adds an IsBasedOn dependency from each element carrying the IBO tag to the element that tag names
    /// </summary>
    class WithIBODependency
    {
        public WithIBODependency(Repository repo)
        {
            ConstantDefinition CD = new ConstantDefinition();
            foreach (Package model in repo.Models)
            {
                foreach (Element elt in RDFutilitaires.getAllElements(model, new System.Collections.Generic.List<Element>(), "all"))
                {
                    Element ibo = repo.GetElementByGuid(RDFutilitaires.getParentGuid(elt));
                    // Elements whose tag names no element, or that already have this dependency,
                    // are skipped, so a second run adds no duplicates.
                    if ((ibo == null) || HasDependency(elt, ibo, CD)) continue;
                    AddIsBasedOn(elt, ibo);
                }
            }
        }

        /// <summary>
        /// adds an IsBasedOn dependency from client to supplier
        /// </summary>
        public static void AddIsBasedOn(Element client, Element supplier)
        {
            string isbasedon = new ConstantDefinition().GetIsBasedOnStereotype();
            Connector dependency = (Connector)client.Connectors.AddNew("", "Dependency");
            dependency.Stereotype = isbasedon;
            // Both are set so that checks on either one find it: HasDependency tests Stereotype,
            // getPackagesOrigineIBO tests StereotypeEx.
            dependency.StereotypeEx = isbasedon;
            dependency.SupplierID = supplier.ElementID;
            dependency.Update();
        }

        private static bool HasDependency(Element elt, Element ibo, ConstantDefinition CD)
        {
            foreach (Connector con in elt.Connectors)
            {
                // Only a dependency from elt to this same element counts; one to another element
                // does not stop a new one.
                if ((con.Type == "Dependency") && (con.Stereotype == CD.GetIsBasedOnStereotype()) && (con.ClientID == elt.ElementID) && (con.SupplierID == ibo.ElementID))
                    return true;
            }
            return false;
        }
    }
}
