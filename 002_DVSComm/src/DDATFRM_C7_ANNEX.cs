/*
 * Managed holder for a message-style annex: five numeric codes plus a shortcut and a text. Set
 * fills it from the _AEM_ANNEX member of an LSS_T_Device_Data. ToString builds a compact log line
 * that lists only the members that carry a value.
 */
namespace Dvs.Comm
{
    using System;

    public class DDATFRM_C7_ANNEX
    {
        #region Properties ...
        public UInt32 Priority { get; set; }
        public UInt32 CauseId { get; set; }
        public UInt32 Client { get; set; }
        public UInt32 Message { get; set; }
        public UInt32 Library { get; set; }
        public string Shortcut { get; set; }
        public string Text { get; set; }
        #endregion Properties ...

        #region Operators ...
        /// <summary>
        /// Copies all seven members from deviceData._AEM_ANNEX, replacing whatever was set before.
        /// </summary>
        public void Set(LSS_T_Device_Data deviceData)
        {
            this.Priority = deviceData._AEM_ANNEX.Priority;
            this.CauseId = deviceData._AEM_ANNEX.CauseId;
            this.Client = deviceData._AEM_ANNEX.Client;
            this.Message = deviceData._AEM_ANNEX.Message;
            this.Library = deviceData._AEM_ANNEX.Library;
            this.Shortcut = deviceData._AEM_ANNEX.Shortcut;
            this.Text = deviceData._AEM_ANNEX.Text;
        }

        /// <summary>
        /// Zero numbers and null or empty strings are skipped. Each written part ends in ", ", so
        /// output keeps a trailing separator, and an all-empty annex returns "".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Example: Priority=3, Text="x", everything else zero or empty gives "Priority=3,
            // Text=x, ".
            if (Priority != 0)
            {
                sb.AppendFormat("Priority={0}, ", Priority);
            }
            if (CauseId != 0)
            {
                sb.AppendFormat("CauseId={0}, ", CauseId);
            }
            if (Client != 0)
            {
                sb.AppendFormat("Client={0}, ", Client);
            }
            if (Message != 0)
            {
                sb.AppendFormat("Message={0}, ", Message);
            }
            if (Library != 0)
            {
                sb.AppendFormat("Library={0}, ", Library);
            }
            if (Shortcut != null && Shortcut.Length > 0)
            {
                sb.AppendFormat("Shortcut={0}, ", Shortcut);
            }
            if (Text != null && Text.Length > 0)
            {
                sb.AppendFormat("Text={0}, ", Text);
            }
            return sb.ToString();
        }
        #endregion Operators ...
    }
}
