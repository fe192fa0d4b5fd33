/*
 * Static version constants. Version packs the major number into bits 24 and up and the minor into
 * bits 16–23, so 5.2 gives 0x05020000 = 84,017,152.
 */
using System;

namespace Dvs.Comm
{
    public class DvsVersion
    {
        public static readonly int MajorVersion = 5;
        public static readonly int MinorVersion = 2;
        public static readonly string RevisionLevel = @"0";

        /// <summary>
        /// Static field initializers run in textual order, so these must stay below MajorVersion
        /// and MinorVersion or they would read zero.
        /// </summary>
        public static readonly int[] VersionNumbers = { MajorVersion, MinorVersion, 0, 0 };
        public static readonly int Version = (MajorVersion << 24) | (MinorVersion << 16);
        public static readonly string VersionString = "5.2 (private build)";

        public static readonly string CompanyName = "SOLDERA Electronics AG";
        public static readonly string Copyright = "Copyright © SOLDERA 2016";
    }
}
