namespace CimSyntaxGen
{
    /// <summary>
    /// the part of the schema generator used by the HTML documentation
    /// </summary>
    public partial class CIMSchemaGenerator
    {
        public static EA.Repository Repos;
        public static int ConexesID = 0;

        /// <summary>
        /// a connector seen from its source (client) and its target (supplier)
        /// </summary>
        public class Connexion
        {
            public EA.ConnectorEnd Source;
            public EA.ConnectorEnd Target;
            public EA.Element Source_element;
            public EA.Element Target_element;

            /// <summary>
            /// Repos must be assigned first, since both element IDs are resolved through it. Source
            /// is always the client end and Target the supplier end.
            /// </summary>
            public Connexion(EA.Connector con)
            {
                // Static count of constructions, shared by every instance and never reset here.
                ConexesID++;
                Source = con.ClientEnd;
                Target = con.SupplierEnd;
                Source_element = Repos.GetElementByID(con.ClientID);
                Target_element = Repos.GetElementByID(con.SupplierID);
            }
        }
    }
}
