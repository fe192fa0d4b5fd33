/*
 * Groups constants shared across the layer: a -1 id constant, registry key paths and a camera
 * count limit. NamespaceDoc has no members.
 */
namespace DVS
{
    class NamespaceDoc
    {
    }

    public class DVS_T_Update_Id
    {
        public const int DVS_UPDATED_NOID = -1;
    }

    /// <summary>
    /// Holds registry strings.
    /// </summary>
    public class DVS_Registry
    {
        public const string REGKEYNAME = @"SOFTWARE\SOLDERA\AVASYS";
        /// <summary>
        /// This is the same path under Wow6432Node, where 64-bit Windows keeps the keys of 32-bit
        /// programs.
        /// </summary>
        public const string REGKEYNAME_64 = @"SOFTWARE\Wow6432Node\SOLDERA\AVASYS";
        public const string REGKEYVERSION = "";
    }
    public class DVS_Const
    {
        public const int MAXCAMNUM = 32000;
    }
}
