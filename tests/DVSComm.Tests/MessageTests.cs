/*
 * Checks that an LSS_T_Message keeps its header and typed payload through conversion to bytes and
 * back. DVS message types are carried inside an MSG_DVS_INTERNAL payload, and bytes that cannot be
 * read give an MSG_Unspecified message. Further tests cover how device annexes are copied and
 * formatted, the Helpers functions for codes, addresses and connection strings, and the string
 * extensions for quoted-printable text, dates and wide characters. Probe exists only to be
 * serialized: its OnDeserialized hook sets the static Built flag, which shows whether reading a
 * message's bytes ever created an object.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using Dvs.Comm;
using Dvs.Comm.Util;
using Xunit;

namespace DVSComm.Tests
{
    [Serializable]
    public class Probe
    {
        /// <summary>
        /// Static, so the flag outlives any object that deserialization might create. Reset it
        /// before each check.
        /// </summary>
        public static bool Built;

        [System.Runtime.Serialization.OnDeserialized]
        void Deserialized(System.Runtime.Serialization.StreamingContext context) => Built = true;
    }

    public class MessageTests
    {
        [Fact]
        public void MessageKeepsItsTypedPayloadThroughBytes()
        {
            var msg = new LSS_T_Message(LSS_T_Message_Type.MSG_SSD_EVENT);
            msg.Header.Source_Node = "NODE1";
            var device = msg.Data.DEVICE;
            device.Party = 1; device.System = 0x2A; device.Unit = 3; device.Device = 4;
            device.Device_Set = 5; device.fs_set = 6; device.Func = 7; device.Status = 8;
            // The event text is party, then system as eight hex digits (0x2A gives 0000002A),
            // unit, device, device set and fs_set joined by a dash, then func and status.
            Assert.Equal("Event 1/0000002A/3/4/5-6/7/8", msg.ToString());

            // The result is compared through ToString, so every device field is checked in one
            // assertion.
            var copy = new LSS_T_Message(msg.ToByteArray());
            Assert.Equal(LSS_T_Message_Type.MSG_SSD_EVENT, copy.Header.Message_Type);
            Assert.Equal("NODE1", copy.Header.Source_Node);
            Assert.Equal(msg.ToString(), copy.ToString());
        }

        [Fact]
        public void DvsMessageTypeGoesIntoThePayload()
        {
            var msg = new LSS_T_Message(DVS_T_Message_Type.MSG_DVS_EM_ASCII);
            // The header holds MSG_DVS_INTERNAL while the DVS type itself goes into the payload.
            Assert.Equal(LSS_T_Message_Type.MSG_DVS_INTERNAL, msg.Header.Message_Type);
            var copy = new LSS_T_Message(msg.ToByteArray());
            // Both payload views, EmAscii and DvsInternal, are expected to report the same type
            // from the same bytes.
            Assert.Equal(DVS_T_Message_Type.MSG_DVS_EM_ASCII, copy.Data.EmAscii.MessageType);
            Assert.Equal(DVS_T_Message_Type.MSG_DVS_EM_ASCII, copy.Data.DvsInternal.MessageType);
        }

        [Fact]
        public void UnreadableBytesGiveAnUnspecifiedMessage()
        {
            // Three bytes that form no message don't throw; the constructor gives an unspecified
            // message.
            Assert.Equal(LSS_T_Message_Type.MSG_Unspecified, new LSS_T_Message(new byte[] { 1, 2, 3 }).Header.Message_Type);

            // bytes of another type build no object of it
            Probe.Built = false;
            var bytes = new System.IO.MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(bytes, new Probe());
            Assert.Equal(LSS_T_Message_Type.MSG_Unspecified, new LSS_T_Message(bytes.ToArray()).Header.Message_Type);
            Assert.False(Probe.Built);
        }

        [Fact]
        public void DeviceDataAnnexesAreCopiedAndFormatted()
        {
            var data = new LSS_T_Device_Data();
            data._60_ANNEX.nframes = 10; data._60_ANNEX.fps = 25; data._60_ANNEX.numRecordings = 3;
            data._60_ANNEX.res2 = 2; data._60_ANNEX.minHoursThreshold = 48;
            data._AEM_ANNEX.Priority = 2; data._AEM_ANNEX.Shortcut = "SC"; data._AEM_ANNEX.Text = "Door open";

            var device = new CLSS_T_Device_Data();
            // Set copies from an LSS_T_Device_Data, and each copy must format exactly like its
            // source annex.
            device.Annex_60.Set(data);
            device.Annex_C7.Set(data);
            // res2..5 lists four values, only the first of which is set here. The unset recNOK
            // shows 0.
            Assert.Equal("nframes=10, res2..5=2,0,0,0, fps=25, recOK=3, recNOK=0, minHours=48", device.Annex_60.ToString());
            Assert.Equal(data._60_ANNEX.ToString(), device.Annex_60.ToString());
            // The C7 annex is filled from _AEM_ANNEX, and its text ends with a trailing comma and
            // space.
            Assert.Equal("Priority=2, Shortcut=SC, Text=Door open, ", device.Annex_C7.ToString());
            Assert.Equal(data._AEM_ANNEX.ToString(), device.Annex_C7.ToString());
            Assert.Equal(4, Marshal.SizeOf(typeof(DVS_T_ipv4)));
        }

        [Fact]
        public void HelpersBuildCodesAndAddresses()
        {
            var code = Helpers.MakeCssCode(1, 2, 3, 4, 5);
            // MakeCssCode puts its five arguments, in order, into Party, System, Unit, Device and
            // Device_Set.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { code.Party, code.System, code.Unit, code.Device, code.Device_Set });
            Assert.Contains(IPAddress.Loopback, Helpers.GetOwnAddresses());
            // Provider and Timeout pairs are dropped along with the trailing semicolon; the other
            // pairs keep their order.
            Assert.Equal("Data Source=db;user id=sa;password=x",
                Helpers.ConvertConnectionString("Data Source=db;Provider=SQLOLEDB;user id=sa;password=x;Timeout=3"));
            // Spaces after the semicolons are removed as well.
            Assert.Equal("Data Source=db;Initial Catalog=sms2", Helpers.ConvertConnectionString("Data Source=db; Provider=SQLOLEDB; Initial Catalog=sms2"));

            // An entry may list several hosts separated by '|'. nohost.invalid does not resolve,
            // so only the first entry matches, through 127.0.0.1.
            var hosts = new[] { "nohost.invalid|127.0.0.1", "nohost.invalid" };
            var found = hosts.WithAnyEqualsIpAddress(h => h, h => "hit:" + h, new[] { IPAddress.Loopback }).ToList();
            Assert.Equal(new[] { "hit:nohost.invalid|127.0.0.1" }, found);
            // A null source gives null, not an empty sequence.
            Assert.Null(((string[])null).WithAnyEqualsIpAddress(h => h, h => h, new IPAddress[0]));
        }

        [Fact]
        public void StringExtensionEncodesAndReads()
        {
            var encoded = "Grüße =".EncodeQuotedPrintable();
            // Each UTF-8 byte of a non-ASCII character becomes =XX and '=' becomes =3D, while the
            // inner space stays as it is.
            Assert.Equal("Gr=C3=BC=C3=9Fe =3D", encoded);
            Assert.Equal("Grüße =", encoded.DecodeQuotedPrintable("utf-8"));
            // A trailing space is encoded as =20, unlike the inner one above.
            Assert.Equal("a=20", "a ".EncodeQuotedPrintable());
            Assert.Equal("plain", "plain".EncodeUtf8QuotedPrintable());
            Assert.Equal("Łódź", "Łódź".EncodeUtf8QuotedPrintable().DecodeUtf8QuotedPrintable("utf-8"));
            // The fields are year, month, day, hour, minute and second, in that order.
            Assert.Equal(new DateTime(2020, 2, 3, 4, 5, 6), "2020;2;3;4;5;6".GetDateFromDelimitedString());
            // True for Ł (U+0141) but false for ü (U+00FC): only characters above U+00FF count.
            Assert.True("Ł".ContainsUnicodeCharacter());
            Assert.False("ü".ContainsUnicodeCharacter());
        }
    }
}
