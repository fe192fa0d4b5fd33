/*
 * Constants for the DVS registry key paths, including a Wow6432Node variant for the 32-bit view,
 * plus REGKEYVERSION and MAXCAMNUM.
 */
namespace DVS
{
    public class DVS_Registry
    {
        // Registry Keys
        public const string REGKEYNAME = "SOFTWARE\\SYROREL\\DVS";
        public const string REGKEYNAME_64 = "SOFTWARE\\Wow6432Node\\SYROREL\\DVS";
        public const string REGKEYVERSION = "4.5c";
    }

    public class DVS_Const
    {
        public const int MAXCAMNUM = 32000;
    }
}
