using System.Collections.Generic;

namespace CimSyntaxGen
{
    /// <summary>
    /// names of the CIM stereotypes, tags and primitive types the add-in works with
    /// </summary>
    public class ConstantDefinition
    {
        public static List<string> Cimstereos = new List<string> { "Class", "Datatype", "Primitive", "Compound", "enumeration", "ACC", "ABIE", "MBIE", "Norberel", "Shortcircuit", "Operation" };

        public string VRAI = "true";
        public string FAUX = "false";
        // xsd facets (compared lower-cased) and the OCL names of the constraints made from them
        public string[] facets = { "fractiondigits", "length", "maxexclusive", "maxinclusive", "maxlength", "minexclusive", "mininclusive", "minlength", "pattern", "totaldigits", "whitespace" };
        public string[] facetsocl = { "fractionDigits", "length", "maxExclusive", "maxInclusive", "maxLength", "minExclusive", "minInclusive", "minLength", "pattern", "totalDigits", "whiteSpace" };

        public string GetEnumStereotype() { return "enumeration"; }
        public string GetDatatypeStereotype() { return "Datatype"; }
        public string GetPrimitiveStereotype() { return "Primitive"; }
        public string GetCompoundStereotype() { return "Compound"; }
        public string GetUnionStereotype() { return "Union"; }
        public string GetInlineStereotype() { return "Inline"; }
        public string GetIsBasedOnStereotype() { return "IsBasedOn"; }
        /// <summary>the tagged value that holds the GUID of the element an element is based on</summary>
        public string GetIBOTagValue() { return "GUIDBasedOn"; }
        public string GetEnumCodeTag() { return "code"; }
        public string GetStringType() { return "String"; }
        public string GetIntegerType() { return "Integer"; }
        public string GetFloatType() { return "Float"; }
        public string GetBooleanType() { return "Boolean"; }
        public string GetChoiceType() { return "choice"; }
    }

    /// <summary>
    /// the RDF schema namespaces written into the RDF output
    /// </summary>
    public class ConstDefinition
    {
        public string NS_CIMS = "http://iec.ch/TC57/1999/rdf-schema-extensions-19990926#";
        public string NS_RDF = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        public string NS_RDFS = "http://www.w3.org/2000/01/rdf-schema#";
        public string NS_NONSTANDARD = "http://iec.ch/TC57/NonStandard/UML#";
    }
}
