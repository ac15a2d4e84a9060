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
            ConstantDefinition CD = new ConstantDefinition();
            Package parent = package.ParentID == 0 ? package : repo.GetPackageByID(package.ParentID);
            profpack = (Package)parent.Packages.AddNew(package.Name + "Profile", "Package");
            profpack.Update();
            parent.Packages.Refresh();
            Connector dependency = (Connector)profpack.Element.Connectors.AddNew("", "Dependency");
            dependency.Stereotype = CD.GetIsBasedOnStereotype();
            dependency.StereotypeEx = CD.GetIsBasedOnStereotype();
            dependency.SupplierID = package.Element.ElementID;
            dependency.Update();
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
                    if ((ibo == null) || HasDependency(elt, ibo, CD)) continue;
                    Connector dependency = (Connector)elt.Connectors.AddNew("", "Dependency");
                    dependency.Stereotype = CD.GetIsBasedOnStereotype();
                    dependency.StereotypeEx = CD.GetIsBasedOnStereotype();
                    dependency.SupplierID = ibo.ElementID;
                    dependency.Update();
                }
            }
        }

        private static bool HasDependency(Element elt, Element ibo, ConstantDefinition CD)
        {
            foreach (Connector con in elt.Connectors)
            {
                if ((con.Type == "Dependency") && (con.Stereotype == CD.GetIsBasedOnStereotype()) && (con.ClientID == elt.ElementID) && (con.SupplierID == ibo.ElementID))
                    return true;
            }
            return false;
        }
    }
}
