/*
 * Declares a contract for objects that expose a name and a string rendering.
 */
namespace CimSyntaxGen
{
    public interface JsonBase
    {
        string GetName();
        string AsString();
    }
}
