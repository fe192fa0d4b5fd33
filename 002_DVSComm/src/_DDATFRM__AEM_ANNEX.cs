/*
 * Sequential, one-byte-packed struct for a message-style annex: five 32-bit codes followed by two
 * fixed-size inline strings. Its field order and sizes define the native layout that
 * DDATFRM_C7_ANNEX.Set copies from. ToString lists only non-zero codes and non-empty strings.
 */
namespace Dvs.Comm
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// _DDATFRM__AEM_ANNEX
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct _DDATFRM__AEM_ANNEX
    {

        #region Fields ...

        public UInt32 Priority;
        public UInt32 CauseId;
        public UInt32 Client;
        public UInt32 Message;
        public UInt32 Library;
        /// <summary>
        /// ByValTStr embeds a fixed 34-character buffer in the struct, terminator included. Longer
        /// strings are cut to fit when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Shortcut;
        /// <summary>
        /// Fixed 442-character inline buffer, terminator included, placed right after Shortcut.
        /// Changing either SizeConst moves everything after it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 442)]
        public string Text;

        #endregion Fields ...

        #region Operators ...

        /// <summary>
        /// Same rules as the managed class: zero and empty members are skipped and every part ends
        /// in ", ". Example: CauseId=7 only gives "CauseId=7, ".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (this.Priority != 0)
            {
                sb.AppendFormat("Priority={0}, ", this.Priority);
            }
            if (this.CauseId != 0)
            {
                sb.AppendFormat("CauseId={0}, ", this.CauseId);
            }
            if (this.Client != 0)
            {
                sb.AppendFormat("Client={0}, ", this.Client);
            }
            if (this.Message != 0)
            {
                sb.AppendFormat("Message={0}, ", this.Message);
            }
            if (this.Library != 0)
            {
                sb.AppendFormat("Library={0}, ", this.Library);
            }
            if (this.Shortcut != null && this.Shortcut.Length > 0)
            {
                sb.AppendFormat("Shortcut={0}, ", this.Shortcut);
            }
            if (this.Text != null && this.Text.Length > 0)
            {
                sb.AppendFormat("Text={0}, ", this.Text);
            }
            return sb.ToString();
        }
        #endregion Operators ...
    }
}
