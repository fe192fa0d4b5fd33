/*
 * Plain holder with one public property per value kind: a string, 8-, 16- and 32-bit unsigned
 * numbers, and a binary date-time. It has no logic and no validation.
 */
namespace Dvs.Comm
{
    using System;

    public class AnnexPrimitives
    {
        #region Properties ...
        public string String { get; set; }
        public byte Number_8 { get; set; }
        public ushort Number_16 { get; set; }
        public UInt32 Number_32 { get; set; }
        public LSS_T_Binary_DateTime Number_64 { get; set; }
        #endregion
    }
}
