using EA;

namespace CimSyntaxGen
{
    /// <summary>
    /// the code lists of a profile: enumerations whose literals hold their codes as default values
    /// </summary>
    public class CodeLists
    {
        public static int CompareAttributebyDefault(Attribute x, Attribute y)
        {
            return string.CompareOrdinal(x.Default, y.Default);
        }
    }
}
