/*
 * Wraps the EA calls that create model items: each helper adds the item by its owner's AddNew,
 * sets what AddNew takes no argument for, then calls Update, which EA needs to save it.
 */
using EA;
using Attribute = EA.Attribute;

/// <summary>
/// builds model items in the EA stand-in as a user of EA would
/// </summary>
public static class Model
{
    public static Element Class(Package pack, string name, string stereotype)
    {
        Element e = (Element)pack.Elements.AddNew(name, "Class");
        e.Stereotype = stereotype;
        e.Update();
        return e;
    }

    public static Attribute Attribute(Element e, string name, string type)
    {
        Attribute a = (Attribute)e.Attributes.AddNew(name, type);
        a.Update();
        return a;
    }

    public static Connector Link(Element client, Element supplier, string type)
    {
        Connector c = (Connector)client.Connectors.AddNew("", type);
        // The client is fixed by the collection the connector is added to, so only the supplier is
        // set here.
        c.SupplierID = supplier.ElementID;
        c.Update();
        return c;
    }

    public static void Based(Element profileElement, Element cimElement)
    {
        ((TaggedValue)profileElement.TaggedValues.AddNew("GUIDBasedOn", cimElement.ElementGUID)).Update();
    }
}
