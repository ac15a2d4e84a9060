/*
 * Holds fixed strings shared across the program: a support contact, folder fragments for resources
 * and user data, and relative paths to a Python interpreter and helper scripts.
 */
namespace CimSyntaxGen
{
    public static class Constants
    {
        public const string SUPPORT_EMAIL = "support@helpdesk.example";

        public const string CIMSYNTAXGEN_RES_PATH = @"\ENTSO-E\CimSyntaxGen\Resources";
        public const string CIMSYNTAXGEN_USER_PATH = @"\ENTSO-E\CimSyntaxGen";

        //jsons avros
        public const string PYTHON_EXE = @"\python375-32\python.exe";
        public const string JSONS_JSAVRO_PY = @"jsonpy\jsavro.py";
        public const string JSONS_POUR_PY = @"\jsonpy\\pourpy.py";

    }
}
