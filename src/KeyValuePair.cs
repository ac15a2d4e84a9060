/*
 * Declares an empty class with no fields or methods.
 */
using System.Collections.Generic;


namespace CimSyntaxGen
{
    class KeyValuePair
    {
    }

}
