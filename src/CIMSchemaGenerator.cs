/*
 * Builds XML Schema objects from Enterprise Architect model elements, mostly CIM datatypes made of
 * a value plus optional multiplier and unit attributes. Each trait method makes an
 * XmlSchemaComplexType for the element, fills it with XSD attributes or sequence elements derived
 * from the element's attributes, annotates it, and hands it back through ret rather than adding it
 * to schem itself. traitValueEtMultiRestreinte also adds a named "-base" simple type to schem
 * directly, so the complex type it returns can extend that type. The methods share static state
 * with the rest of the partial class, such as mapforprimitivetypes, LocalDatatypeNames,
 * datatypetraite, profparameters and the repository handles. Most failures are reported in
 * MessageBox dialogs, which pause generation until the user answers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CimSyntaxGen
{
    public partial class CIMSchemaGenerator
    {
        /// <summary>
        /// Builds a complex type with plain attributes and no simple content. The attribute named
        /// "value" becomes an XSD attribute "v", and every other attribute of el becomes an
        /// attribute of the same name. The finished type is returned and is not added to schem
        /// here.
        /// </summary>
        public static XmlSchemaObject traitValueEtMultiwg16(EA.Package apackage, XmlSchema schem, EA.Element el, EA.Attribute value, EA.Attribute multiplier, EA.Attribute unit, XmlSchemaObject ret)
        {
            // value.Type and value.Constraints are read before the try block, so a null value
            // throws out of this method instead of reaching the catch below.
            string strx = " entree dans traitValueEtMultiResteintewg16 el=" + el.Name + " |value=" + value.Type + " |nb contraintes=" + value.Constraints.Count.ToString();

            // The dialog is modal, so generation stops at this point for every element until the
            // user closes it.
            MessageBox.Show(strx);
            try
            {



                String ns = el.Name;
                String stt0 = value.Type;
                XmlSchemaComplexType ct = new XmlSchemaComplexType();
                // ret is replaced by the new complex type before any attribute is processed. If an
                // exception is caught later, the method still returns this partly filled type
                // rather than the caller's value.
                ret = ct;
                ct.Name = el.Name;
                // Each model attribute adds exactly one XSD attribute to ct, in the order EA
                // returns them.
                foreach(EA.Attribute atx1 in el.Attributes)
                {
                    if(atx1.Name == "value")
                    {
                        XmlSchemaAttribute satt = new XmlSchemaAttribute();
                        ct.Attributes.Add(satt);
                        satt.Name = "v";
                        // A non-primitive value is referenced as a code list type. The qualified
                        // name takes its local part from value.Type, not atx1.Type. It is placed
                        // in the URICodelist namespace when profparameters.import is set, and in
                        // no namespace otherwise.
                        if (!IsValuePrimitive(atx1.Type))
                        {
                            String urilocal = XMLP.GetXmlValueProfData("URICodelist");


                            stt0 = atx1.Type;
                            if (profparameters.import)
                            {
                                satt.SchemaTypeName = new XmlQualifiedName(value.Type, urilocal);
                            }
                            else
                            {
                                satt.SchemaTypeName = new XmlQualifiedName(value.Type, "");
                            }


                        }
                        else
                        {
                            // For a primitive, value.Type is used as the local name in the NS_XSD
                            // namespace. For example, a value.Type of "string" gives
                            // {NS_XSD}string.
                            satt.SchemaTypeName = new XmlQualifiedName(value.Type, NS_XSD);
                        }

                    
                    }
                    else
                    {
                        // AddDataType is given the attribute and schema before the XSD attribute
                        // is created. setAtrTypeName then fills in the attribute's type name.
                        AddDataType(atx1, apackage, schem);

                        XmlSchemaAttribute atten = new XmlSchemaAttribute();
                        ct.Attributes.Add(atten);
                        atten.Name = atx1.Name;
                        setAtrTypeName(atten, atx1, apackage, schem);

                        // Use is set to Required whenever IsMandatory holds, whatever the default.
                        // A default on a const attribute becomes a fixed value, and any other
                        // default becomes a default value.
                        if (atx1.Default != "")
                        {
                            if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                            if (atx1.IsConst)
                            {
                                atten.FixedValue = atx1.Default;
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                            }
                            else
                            {
                                atten.DefaultValue = atx1.Default;
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                            }
                        }
                        else
                        {
                            if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                        }
                    }

                
                }

          
                // An annotation object is attached even when the element has no notes.
                // Documentation markup is added only for non-empty notes: RemoveRc runs on them
                // first, then TextToNodeArray turns the text into nodes.
                XmlSchemaAnnotation ann3 = new XmlSchemaAnnotation();
                ct.Annotation = ann3;
                if (el.Notes != "")
                {
                    XmlSchemaDocumentation doc1 = new XmlSchemaDocumentation();
                    ann3.Items.Add(doc1);

                    doc1.Markup = TextToNodeArray(RDFutilitaires.RemoveRc(el.Notes));

                }
            }
            catch (Exception e)
            {
                // Whichever button the user presses, control reaches a return of ret, holding
                // whatever was built before the failure.
                DialogResult res = MessageBox.Show("20- Error  " + e.Message, "Error", MessageBoxButtons.OKCancel);

                if (res == DialogResult.Cancel)
                    return ret;
            }
            return ret;
        }

        /// <summary>
        /// Like traitValueEtMultiwg16, but the "v" attribute's type comes from
        /// mapforprimitivetypes. When the value attribute carries OCL constraints, "v" gets an
        /// anonymous simple type that restricts the mapped XSD type, with one facet per constraint.
        /// A non-primitive value is refused with a dialog and leaves ct without a "v" attribute.
        /// </summary>
        public static XmlSchemaObject traitValueEtMultiResteintewg16(EA.Package apackage, XmlSchema schem, EA.Element el, EA.Attribute value, EA.Attribute multiplier, EA.Attribute unit, XmlSchemaObject ret)
        {
            string strx = " entree dans traitValueEtMultiResteintewg16 el=" + el.Name + " |value=" + value.Type + " |nb contraintes=" + value.Constraints.Count.ToString();

            MessageBox.Show(strx);
            try
            {



                String ns = el.Name;
                String stt0 = value.Type;
                XmlSchemaComplexType ct = new XmlSchemaComplexType();
                ret = ct;
                ct.Name = el.Name;
                foreach (EA.Attribute atx1 in el.Attributes)
                {
                    if (atx1.Name == "value")
                    {
                        // Constraints are sorted by their Type string. "OCL" ones go to oclcontrs,
                        // "INV" and "Invariant" ones go to invs, and any other type is ignored.
                        // Only oclcontrs decides the restriction below.
                        EA.Collection ctrs = value.Constraints;
                        List<EA.AttributeConstraint> invs = new List<EA.AttributeConstraint>(); // stereotype invariant ou OCL crétion oblige!!
                        List<EA.AttributeConstraint> oclcontrs = new List<EA.AttributeConstraint>(); // stereotype OCL ou INVARIANT
                        int vrx = value.Constraints.Count;
                        for (short j = 0; j < vrx; j++)
                        {
                            EA.AttributeConstraint ctr = (EA.AttributeConstraint)ctrs.GetAt(j);

                            if (ctr.Type == "OCL") oclcontrs.Add(ctr);
                            if (ctr.Type == "INV") invs.Add(ctr);
                            if (ctr.Type == "Invariant") invs.Add(ctr);


                        }

                        // The attribute is added to ct before its type is known, so the
                        // non-primitive branch has to remove it again.
                        XmlSchemaAttribute satt = new XmlSchemaAttribute();
                        ct.Attributes.Add(satt);

                        // The primitive check looks at the iterated attribute's type, while the
                        // mapping below uses the value parameter's type.
                        if (!IsValuePrimitive(atx1.Type))
                        {
                            string tex1 = "Error in treating datatype " + el.Name + " value has a non primitivevalue";
                            MessageBox.Show(tex1);
                            // After removal the loop goes on with the remaining attributes, so ct
                            // is still returned, just without "v".
                            ct.Attributes.Remove(satt);
                        }

                        else
                        {

                            // The model type name is translated through mapforprimitivetypes into
                            // the local name of the XSD type.
                            stt0 = mapforprimitivetypes[value.Type];

                            // With no OCL constraints, "v" simply references the mapped XSD type.
                            // For example, a value.Type mapped to "float" yields attribute v of
                            // type {NS_XSD}float.
                            if(oclcontrs.Count == 0)
                            {
                                satt.Name = "v";
                                satt.SchemaTypeName = new XmlQualifiedName(stt0, NS_XSD);
                            }
                            else
                            {
                                // The simple type is anonymous and set as the attribute's inline
                                // SchemaType, so it is never added to schem as a named type.
                                XmlSchemaSimpleType sst0 = new XmlSchemaSimpleType();
                                XmlSchemaSimpleTypeRestriction str0 = new XmlSchemaSimpleTypeRestriction();
                                // An empty mapped name cannot serve as a restriction base. The
                                // method returns ct early, skipping the remaining attributes and
                                // the annotation.
                                if (stt0 != "")
                                {
                                    str0.BaseTypeName = new XmlQualifiedName( stt0, NS_XSD);
                                    sst0.Content = str0;
                                    satt.SchemaType = sst0;
                                    satt.Name = "v";

                                }
                                else
                                {
                                    MessageBox.Show("Error   in: " + el.Name + "a restriction can't be applied to a Float  without giving the precision");
                                    return ret;

                                }
                                // Facets are appended in the order the constraints appear in the
                                // collection. AddFacet reads each constraint and adds to str0.
                                foreach(EA.AttributeConstraint oc1 in oclcontrs)
                                {
                                    AddFacet(str0,  oc1);
                                }



                            }

                        }



                    }
                    else
                    {
                        // Non-value attributes follow the same rules as in traitValueEtMultiwg16,
                        // except that Use is set before the fixed or default value is assigned.
                        AddDataType(atx1, apackage, schem);

                        XmlSchemaAttribute atten = new XmlSchemaAttribute();
                        ct.Attributes.Add(atten);
                        atten.Name = atx1.Name;
                        setAtrTypeName(atten, atx1, apackage, schem);

                        if (atx1.Default != "")
                        {
                            if (atx1.IsConst)
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.FixedValue = atx1.Default;
                            }
                            else
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.DefaultValue = atx1.Default;
                            }
                        }
                        else
                        {
                            if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                        }
                    }



                }


                XmlSchemaAnnotation ann3 = new XmlSchemaAnnotation();
                ct.Annotation = ann3;
                if (el.Notes != "")
                {
                    XmlSchemaDocumentation doc1 = new XmlSchemaDocumentation();
                    ann3.Items.Add(doc1);

                    doc1.Markup = TextToNodeArray(RDFutilitaires.RemoveRc(el.Notes));

                }
            }
            catch (Exception e)
            {
                DialogResult res = MessageBox.Show("20- Error  " + e.Message, "Error", MessageBoxButtons.OKCancel);

                if (res == DialogResult.Cancel)
                    return ret;
            }
            return ret;
        }


        /// <summary>
        /// Builds a complex type with simple content: the value attribute's type becomes the
        /// extension base, and multiplier, unit and the element's other attributes become XSD
        /// attributes on the extension. Code-list attributes are handled apart from ordinary ones
        /// when the Wg field equals "wg16" or CD.GetImportCodeList() is true.
        /// </summary>
        public static XmlSchemaObject traitValueEtMulti(EA.Package apackage, XmlSchema schem, EA.Element el, EA.Attribute value, EA.Attribute multiplier, EA.Attribute unit, XmlSchemaObject ret)
        {
            try
            {

                string el1 = el.Name;
      

                String stt0 = "";

                


                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();
                ret = ct1;
                // Inline elements get an anonymous complex type so it can be embedded where it is
                // used. All others are named after the element.
                if (!IsInline(el))
                    ct1.Name = el.Name;

                XmlSchemaSimpleContent sc1 = new XmlSchemaSimpleContent();
                ct1.ContentModel = sc1;
                XmlSchemaSimpleContentExtension sce1 = new XmlSchemaSimpleContentExtension();
                sc1.Content = sce1;
                //traitement du Type de value => puis check si basic data type
                stt0 = GetXSType(value);

                // GetXSType returns an empty string when the value has no primitive XSD mapping.
                // In that case the value's own type name is referenced in the target namespace, as
                // the else branch shows.
                if (stt0 != "")
                {
                    // The CD float type is not mapped to XSD. It is referenced as a type in the
                    // target namespace, and that type must then exist in the schema.
                    if (stt0 == CD.GetFloatType())
                    {
                        sce1.BaseTypeName = new XmlQualifiedName(stt0, profparameters.TargetNamespace);
                        // LocalDatatypeNames records which local primitive types have been
                        // generated, so transPrimitive runs at most once per name across calls.
                        // The second check after transPrimitive avoids a duplicate entry in case
                        // the name was added during that call.
                        if (!LocalDatatypeNames.Contains(stt0))
                        {
                            // The value's ClassifierID identifies the model element defining the
                            // float type, and that element is what transPrimitive translates.
                            EA.Element iFloat = Repos.GetElementByID(value.ClassifierID);
                            transPrimitive(iFloat, apackage, schem);
                            if (!LocalDatatypeNames.Contains(stt0)) LocalDatatypeNames.Add(stt0);
                        }
                    }
                    else
                    {
                        // Other primitives are translated through mapforprimitivetypes into an XSD
                        // built-in name.
                        sce1.BaseTypeName = new XmlQualifiedName(mapforprimitivetypes[stt0], NS_XSD);
                    }
                }
                else
                {
                    sce1.BaseTypeName = new XmlQualifiedName(value.Type, profparameters.TargetNamespace);
                }

                // fin de traitement de value
                if (multiplier != null)
                {
                    // The attribute order on the extension is fixed: multiplier first, then unit,
                    // then the remaining element attributes in model order.
                    XmlSchemaAttribute atten0 = new XmlSchemaAttribute();
                    sce1.Attributes.Add(atten0);
                    atten0.Name = "multiplier";
                    setAtrTypeName(atten0, multiplier, apackage, schem);
                    // ajout DefaultValue & /ou fixed value
                    if (multiplier.Default != "")
                    {
                        // The same default and Use rules apply as elsewhere: Required if
                        // IsMandatory, fixed for a const default, default otherwise.
                        if (multiplier.IsConst)
                        {
                            if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                            atten0.FixedValue = multiplier.Default;
                        }
                        else
                        {
                            if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                            atten0.DefaultValue = multiplier.Default;
                        }
                    }
                    else
                    {
                        if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                    }

                }
                if (unit != null)
                {

                    XmlSchemaAttribute atten1 = new XmlSchemaAttribute();
                    atten1.Name = "unit";
                    setAtrTypeName(atten1, unit, apackage, schem);
                    // ajout DefaultValue & /ou fixed value
                    if (unit.Default != "")
                    {
                        if (unit.IsConst)
                        {
                            if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                            atten1.FixedValue = unit.Default;
                        }
                        else
                        {
                            if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                            atten1.DefaultValue = unit.Default;
                        }
                    }
                    else
                    {
                        if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                    }

                    sce1.Attributes.Add(atten1);



                }
                // value, unit and multiplier are filtered out by name because they were already
                // handled above. For example, an attribute named "unit" is never added twice.
                foreach (EA.Attribute atx1 in el.Attributes)
                {
                    if (atx1.Name != "value" && atx1.Name != "unit" && atx1.Name != "multiplier")
                    {
                        XmlSchemaAttribute atten = new XmlSchemaAttribute();

                        // isnotenum stays true when the code-list branch is not entered at all, so
                        // ordinary processing below then handles the attribute.
                        bool isnotenum = true;
                        if ((Wg == "wg16")||(CD.GetImportCodeList()))
                        {
                            long classifierID = atx1.ClassifierID;
                            EA.Element insideElement = null;
                            if(classifierID != 0)
                            {
                                insideElement = Repos.GetElementByID((int)classifierID);
                            }
                            // An attribute counts as a code list when it has no classifier (ID 0),
                            // when its classifier's stereotype contains CD.GetEnumStereotype(), or
                            // when its classifier's type is "Enumeration". With ID 0 the first
                            // test already succeeds, so the null insideElement is never
                            // dereferenced.
                            if((classifierID == 0)||(insideElement.StereotypeEx.Contains(CD.GetEnumStereotype()))||(insideElement.Type == "Enumeration"))
                            {
                            isnotenum = false;
                            // Code-list attributes reference atx1.Type by name only: in the
                            // URICodelist namespace when importing, otherwise in no namespace.
                            // AddDataType is not called for them.
                            string urilocal = XMLP.GetXmlValueProfData("URICodelist");
                            stt0 = atx1.Type;
                            atten.Name = atx1.Name;

                            if (profparameters.import)
                            {
                                atten.SchemaTypeName = new XmlQualifiedName(stt0, urilocal);
                            }
                            else
                            {
                                atten.SchemaTypeName = new XmlQualifiedName(stt0, "");
                            }

                            if (atx1.Default != "")
                            {
                                if (atx1.IsConst)
                                {
                                    if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                    atten.FixedValue = atx1.Default;
                                }
                                else
                                {
                                    if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                    atten.DefaultValue = atx1.Default;
                                }
                            }
                            else
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                            }
                                sce1.Attributes.Add(atten);
                            }

                        }

                    // Ordinary attributes go through AddDataType and setAtrTypeName before the
                    // shared Use and default rules apply.
                    if (isnotenum)
                    { 
                        AddDataType(atx1, apackage, schem);
                        atten.Name = atx1.Name;
                        setAtrTypeName(atten, atx1, apackage, schem);

                        if (atx1.Default != "")
                        {
                            if (atx1.IsConst)
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.FixedValue = atx1.Default;
                            }
                            else
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.DefaultValue = atx1.Default;
                            }
                        }
                        else
                        {
                            if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                        }

                        sce1.Attributes.Add(atten);
                    }
                    
                    }              
                }
                // AddAnnForCtx annotates the finished complex type from the element. It runs only
                // if no exception occurred before it.
                AddAnnForCtx(el, ct1, false);
            }
            catch (Exception e)
            {
                DialogResult res = MessageBox.Show("20- Error  " + e.Message, "Error", MessageBoxButtons.OKCancel);

                if (res == DialogResult.Cancel)
                    return ret;
            }

            return ret;

        }

        /// <summary>
        /// Builds two types. The first is a named simple type "&lt;el.Name&gt;-base" that restricts
        /// an XSD primitive with facets; it is added to schem at once. The second is a complex type
        /// extending that base with the multiplier, unit and other attributes, as in
        /// traitValueEtMulti. There is no try/catch here, so exceptions reach the caller.
        /// </summary>
        public static XmlSchemaObject traitValueEtMultiRestreinte(EA.Package apackage, XmlSchema schem, EA.Element el, EA.Attribute value, EA.Attribute multiplier, EA.Attribute unit, XmlSchemaObject ret)
        {
            EA.Collection ctrs = value.Constraints;
            List<EA.AttributeConstraint> invs = new List<EA.AttributeConstraint>();
            List<EA.AttributeConstraint> oclcontrs = new List<EA.AttributeConstraint>();
            List<EA.AttributeTag> tags = new List<EA.AttributeTag>();

            int vrx = value.Constraints.Count;
            int nbcont1 = 0;
            // Constraints are sorted by Type as in traitValueEtMultiResteintewg16. Only the "OCL"
            // list is used for facets.
            for (short j = 0; j < vrx; j++)
            {
                EA.AttributeConstraint ctr = (EA.AttributeConstraint)ctrs.GetAt(j);

                if (ctr.Type == "OCL") oclcontrs.Add(ctr);
                if (ctr.Type == "INV") invs.Add(ctr);
                if (ctr.Type == "Invariant") invs.Add(ctr);


            }
            // For wg16, tagged values on the value attribute also act as facets. A tag matches
            // when its lowercased name is in CD.GetListeFacets(), so entries in that list must be
            // lowercase to ever match.
            if (Wg == "wg16")
            {
                List<string> lsttc = new List<string>() { CD.GetIBOTagValue(), CD.GetESMBusinessTermTag() };
                nbcont1 = 0;
                List<string> listeFacets = CD.GetListeFacets();
                foreach (EA.AttributeTag at1 in value.TaggedValues)
                {
                    if (listeFacets.Contains(at1.Name.ToLower()))
                    {
                        tags.Add(at1);
                        nbcont1++;
                    }
                }
            }


            //début du traitement d'une value facettée du simple primitive Type =>

            string stt0 = value.Type;

            XmlSchemaSimpleType sst0 = new XmlSchemaSimpleType();
            sst0.Name = el.Name + "-base";
            XmlSchemaSimpleTypeRestriction str0 = new XmlSchemaSimpleTypeRestriction();

            // GetXSType gives the key into mapforprimitivetypes. A value typed as
            // CD.GetStringType() that GetXSType leaves empty falls back to its own type name as
            // the key.
            stt0 = GetXSType(value);
            if (stt0 == "" && value.Type == CD.GetStringType())
                stt0 = value.Type;
            if (stt0 != "")
            {
                str0.BaseTypeName = new XmlQualifiedName(mapforprimitivetypes[stt0], NS_XSD);
            }
            else
            {
                // On this path ret is still the caller's value, since it is replaced only once the
                // complex type is built. No simple type has been added to schem.
                MessageBox.Show("Error   in: " + el.Name + "a restriction can't be applied to a Float  without giving the precision");
                return ret;

            }
            // facnams holds lowercased facet names already used. OCL constraints are all applied,
            // while a tagged value is applied only if no earlier constraint or tag had the same
            // lowercased name. For example, an OCL constraint "maxLength" and a tag "MaxLength"
            // yield only the OCL facet.
            List<string> facnams = new List<string>();
            if (oclcontrs.Count > 0)
            {


                foreach (EA.AttributeConstraint oc1 in oclcontrs)
                {
                    AddFacet(str0,  oc1);
                    if (!facnams.Contains(oc1.Name.ToLower())) facnams.Add(oc1.Name.ToLower());
                }
            }
            if (Wg == "wg16")
            {
                if (nbcont1 > 0)
                {
                    foreach (EA.AttributeTag at1 in tags)
                    {
                        if (!facnams.Contains(at1.Name.ToLower()))
                        {
                            facnams.Add(at1.Name.ToLower());
                            AddFacet(str0,  at1);
                        }
                    }
                }
            }
            sst0.Content = str0;
            // The base simple type is added to the schema before the complex type exists. It
            // remains in schem even if a later step throws.
            schem.Items.Add(sst0);
            AddAnnForStxBase(el, sst0);


            //fin du traitement d'un primitive simple facetté

            XmlSchemaComplexType ct1 = new XmlSchemaComplexType();
            ret = ct1;
            // Unlike traitValueEtMulti, there is no IsInline check here, so the complex type
            // always carries the element's name.
            ct1.Name = el.Name;


            XmlSchemaSimpleContent sc1 = new XmlSchemaSimpleContent();
            ct1.ContentModel = sc1;
            XmlSchemaSimpleContentExtension sce1 = new XmlSchemaSimpleContentExtension();
            sc1.Content = sce1;


            //là on s'interesse au type

            sce1.BaseTypeName = new XmlQualifiedName(el.Name + "-base", profparameters.TargetNamespace);

            ///multi  /unit

            if (multiplier != null)
            {
                XmlSchemaAttribute atten0 = new XmlSchemaAttribute();
                atten0.Name = "multiplier";
                setAtrTypeName(atten0, multiplier, apackage, schem);
                // ajout DefaultValue & /ou fixed value
                if (multiplier.Default != "")
                {
                    if (multiplier.IsConst)
                    {
                        if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                        atten0.FixedValue = multiplier.Default;
                    }
                    else
                    {
                        if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                        atten0.DefaultValue = multiplier.Default;
                    }
                }
                else
                {
                    if (IsMandatory(multiplier)) atten0.Use = XmlSchemaUse.Required;
                }

                // Here multiplier is added after its type and Use are set. The resulting order is
                // still multiplier, unit, then the other attributes.
                sce1.Attributes.Add(atten0);
            }
            if (unit != null)
            {
                XmlSchemaAttribute atten1 = new XmlSchemaAttribute();
                atten1.Name = "unit";
                setAtrTypeName(atten1, unit, apackage, schem);

                // ajout DefaultValue & /ou fixed value
                if (unit.Default != "")
                {
                    if (unit.IsConst)
                    {
                        if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                        atten1.FixedValue = unit.Default;
                    }
                    else
                    {
                        if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                        atten1.DefaultValue = unit.Default;
                    }
                }
                else
                {
                    if (IsMandatory(unit)) atten1.Use = XmlSchemaUse.Required;
                }

                sce1.Attributes.Add(atten1);
            }
            // fin multi / unit
            foreach (EA.Attribute atx1 in el.Attributes)
            {
                if (atx1.Name != "value" && atx1.Name != "unit" && atx1.Name != "multiplier")
                {
                    XmlSchemaAttribute atten = new XmlSchemaAttribute();
                    bool isnotenum = true;
                    if ((Wg == "wg16")||(CD.GetImportCodeList()))
                    {
                        long classifierID = atx1.ClassifierID;
                        EA.Element insideElement = null;
                        if (classifierID != 0)
                        {
                            insideElement = Repos.GetElementByID((int)classifierID);
                        }
                        if ((classifierID == 0) || (insideElement.StereotypeEx.Contains(CD.GetEnumStereotype())) || (insideElement.Type == "Enumeration"))
                        {
                            isnotenum = false;
                            string urilocal = XMLP.GetXmlValueProfData("URICodelist");
                            stt0 = atx1.Type;
                            atten.Name = atx1.Name;

                            if (profparameters.import)
                            {
                                atten.SchemaTypeName = new XmlQualifiedName(stt0, urilocal);
                            }
                            else
                            {
                                atten.SchemaTypeName = new XmlQualifiedName(stt0, "");
                            }

                            if (atx1.Default != "")
                            {
                                if (atx1.IsConst)
                                {
                                    if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                    atten.FixedValue = atx1.Default;
                                }
                                else
                                {
                                    if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                    atten.DefaultValue = atx1.Default;
                                }
                            }
                            else
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                            }
                            sce1.Attributes.Add(atten);
                        }

                    }

                    if (isnotenum)
                    { 
                        AddDataType(atx1, apackage, schem);
                        atten.Name = atx1.Name;
                        setAtrTypeName(atten, atx1, apackage, schem);

                        if (atx1.Default != "")
                        {
                            if (atx1.IsConst)
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.FixedValue = atx1.Default;
                            }
                            else
                            {
                                if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                                atten.DefaultValue = atx1.Default;
                            }
                        }
                        else
                        {
                            if (IsMandatory(atx1)) atten.Use = XmlSchemaUse.Required;
                        }

                        sce1.Attributes.Add(atten);
                    }
                }




            }
            AddAnnForCtx(el, ct1, false);
            return ret;
        }
        /// <summary>
        /// Maps a structured datatype to a complex type with a sequence, with one element per model
        /// attribute. Primitive-stereotyped classifiers map to XSD or local float types, and other
        /// classifiers are referenced in the target namespace and generated through
        /// CreateDatatypIfNeeded if not already processed.
        /// </summary>
        public static XmlSchemaObject traitDatatype(EA.Package apackage, XmlSchema schem, EA.Element el, XmlSchemaObject ret)
        {
            try
            {
                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();
                ret = ct1;
                if (!IsInline(el))
                    ct1.Name = el.Name;

                // The class annotation is attached before the sequence, so it comes first in the
                // complex type.
                AddAnnForClass(el, ct1, false);
                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                ct1.Particle = seq1;

                foreach (EA.Attribute atx1 in el.Attributes)
                {
                    // The element is created and named for every attribute. If the attribute has
                    // no classifier (ID 0), no type, occurrence bounds, annotation or default is
                    // set, so by XSD rules it defaults to anyType.
                    XmlSchemaElement ele1 = new XmlSchemaElement();
                    seq1.Items.Add(ele1);
                    ele1.Name = atx1.Name;
                    string stt0 = atx1.Type;
                    long dtid = atx1.ClassifierID;
                    if (dtid != 0)
                    {
                        EA.Element datatype = Main.Repo.GetElementByID((int)dtid);
                        string dttype = "";
                        dttype = datatype.StereotypeEx;
                        // StereotypeEx is checked for emptiness before the Contains test against
                        // CD.GetPrimitiveStereotype().
                        if ((dttype != "") && (dttype.Contains(CD.GetPrimitiveStereotype())))
                        {
                            //condition nécessaire pour éviter les types anonymes XSD.
                            if (datatype.Name == CD.GetFloatType())
                            {
                                ele1.SchemaTypeName = new XmlQualifiedName(stt0, profparameters.TargetNamespace);
                            }
                            else
                            {

                                // Other primitives use the classifier's name in lower case in the
                                // XSD namespace. For example, a classifier "Integer" gives
                                // {NS_XSD}integer.
                                ele1.SchemaTypeName = new XmlQualifiedName(datatype.Name.ToLower(), NS_XSD);
                            }
                        }
                        else
                        {

                            ele1.SchemaTypeName = new XmlQualifiedName(stt0, profparameters.TargetNamespace);

                            // datatypetraite holds classifier IDs already handled, so each
                            // referenced datatype is created at most once through this path.
                            if (!datatypetraite.Contains(dtid))
                            {
                                CreateDatatypIfNeeded(dtid, apackage, schem);
                            }
                        }
                        // Bounds are copied as strings into minOccurs and maxOccurs. For example,
                        // lower "0" and upper "1" give an optional single element.
                        ele1.MinOccursString = atx1.LowerBound;
                        ele1.MaxOccursString = atx1.UpperBound;
                        AddAnnForAtr(el, ele1, atx1);
                        if (atx1.Default != "")
                        {
                            // A const default becomes a fixed value, and any other default becomes
                            // a default value. No Use is set here, because elements rely on
                            // minOccurs instead.
                            if (atx1.IsConst)
                            {

                                ele1.FixedValue = atx1.Default;
                            }
                            else
                            {
                                ele1.DefaultValue = atx1.Default;
                            }
                        }


                    }

                }
            }
            catch (Exception e)
            {
                // Unlike the other methods, this dialog offers no Cancel choice, and ret is
                // returned either way.
                MessageBox.Show("9-CIMSchemagenerator Error : " + e.Message);
            }
            return ret;

        }

        /// <summary>
        /// Returns the first "CodeListValueType" tagged value of the element, or "string" when none
        /// exists.
        /// </summary>
        private static string getCodeListValueType(EA.Element el)
        { //slt std: codeListValueType default string
            string codelistocl = "string";

            foreach (EA.TaggedValue atx in el.TaggedValues)
            {
                if (atx.Name == "CodeListValueType")
                {
                    codelistocl = atx.Value;
                    break;
                }

            }
            // A non-empty value that is not among mapforprimitivetypes' values falls back to
            // "string". An empty tag value skips this test and is returned as an empty string.
            if ((codelistocl != "") && (!mapforprimitivetypes.ContainsValue(codelistocl)))
            {
                codelistocl = "string";
            }
            return codelistocl;
        }
    }
}
