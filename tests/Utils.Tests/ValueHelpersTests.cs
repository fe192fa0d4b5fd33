/*
 * Exercises the shared value helpers through assertions only: hex, MAC and BCD conversion, Cantor
 * pairing and min/max ordering, enum-like classes on ValuedEnum, flag wrapping, dictionary-based
 * property parsing with its fallbacks, configuration elements and the spreadsheet export. Each
 * test builds its own inputs. Only the export touches disk, through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Xml.Linq;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.AbstractEnum;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.Export;
using At.Soldera.Sms2.Shared.Utils.Maths;
using At.Soldera.Sms2.Ssd.Shared.Utils.AbstractEnum;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Each member is a distinct power of two, so combinations such as Open | Alarm (1 + 4 = 5)
    /// stay distinguishable for the FlagEnum checks.
    /// </summary>
    [Flags]
    public enum Door { None = 0, Open = 1, Locked = 2, Alarm = 4 }

    /// <summary>
    /// The private constructor keeps instances to the static fields. Make exists so the test can
    /// try to build a second instance with a value that is already taken.
    /// </summary>
    public sealed class Signal : ValuedEnum<Signal>
    {
        /// <summary>
        /// Declaration order gives the ordinals the test asserts: Green is 0 and Red is 1. The name
        /// comes from the field name.
        /// </summary>
        public static readonly Signal Green = new Signal(10);
        public static readonly Signal Red = new Signal(20);
        private Signal(int value) : base(value) { }
        public static Signal Make(int value) => new Signal(value);
    }

    public class ValueHelpersTests
    {
        [Fact]
        public void ConversionsAndMaths()
        {
            Assert.Equal(255, Conversion.Hex2Int("FF"));
            // -1 is rendered as its 32-bit two's-complement pattern, so all eight hex digits are
            // F.
            Assert.Equal("FFFFFFFF", Conversion.Int2Hex(-1));
            // A null element is written as the text "null", and the separator goes only between
            // elements.
            Assert.Equal("1,null,a", Conversion.ToString(new object[] { 1, null, "a" }, ','));
            // Six dash-separated hex pairs become six bytes, in order.
            Assert.Equal(new byte[] { 0, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }, Conversion.MacToByteArray("00-1A-2B-3C-4D-5E"));
            // Input that is not in the dashed six-pair form yields an empty array rather than an
            // exception.
            Assert.Empty(Conversion.MacToByteArray("001A"));
            // Each nibble is one decimal digit: 0x45 has the nibbles 4 and 5, which gives 45.
            Assert.Equal(45, Conversion.BcdToDecimal(0x45));
            Assert.Equal(Tuple.Create(3, 4), Cantor.Unmap(Cantor.Map(3, 4)));
            int low = 5, high = 2;
            // It returns true because the pair was out of order, and it swaps both ref arguments,
            // leaving low = 2 and high = 5.
            Assert.True(NumberUtils.SwapMinMax(ref low, ref high));
            Assert.Equal(2, low);
        }

        [Fact]
        public void EnumClasses()
        {
            Assert.Equal("Red", Signal.Red.Name);
            Assert.Equal(1, Signal.Red.Ordinal);
            Assert.Same(Signal.Green, Signal.GetByName("Green"));
            Assert.Same(Signal.Red, Signal.GetByValue(20));
            Assert.Same(Signal.Green, Signal.GetByValue(99, Signal.Green));
            Assert.Throws<ArgumentException>(() => Signal.Make(10));

            var door = new FlagEnum<Door>(Door.Open);
            door.AddFlag(Door.Alarm);
            Assert.Equal("Open | Alarm", door.ToString());
            door.RemoveFlag(Door.Open);
            Assert.True(door.HasFlag(Door.Alarm) && !door.HasFlag(Door.Open));
            Assert.Equal("None", new FlagEnum<Door>(Door.None).ToString());
        }

        [Fact]
        public void PropertyParsingReadsValuesAndFallsBack()
        {
            // Array values use "/;/" as their separator, so single slashes inside a path survive
            // the split.
            var properties = new Dictionary<string, string>
            {
                { "paths", "C:/x/y/;/z" }, { "ports", "1/;/2" }, { "bad", "x/;/2" }, { "on", "true" },
                { "door", "locked" }, { "ip", "127.0.0.1" }, { "host", "localhost" }, { "noip", "no.such.host.invalid" },
            };
            Assert.Equal(new[] { "C:/x/y", "z" }, PropertyParsing.ParseStringArray(properties, "paths", null));
            Assert.Equal(new[] { 1, 2 }, PropertyParsing.ParseIntArray(properties, "ports", null));
            // One element that doesn't parse as an int makes the whole array fall back to the
            // default, not just that element.
            Assert.Equal(new[] { 9 }, PropertyParsing.ParseIntArray(properties, "bad", new[] { 9 }));
            Assert.True(PropertyParsing.ParseBool(properties, "on", false));
            // The lowercase "locked" still maps to Door.Locked, so the enum lookup ignores case.
            Assert.Equal(Door.Locked, PropertyParsing.ParseEnum(properties, "door", typeof(Door), Door.None));
            Assert.Equal(Door.None, PropertyParsing.ParseEnum(properties, "paths", typeof(Door), Door.None));
            Assert.Equal(IPAddress.Loopback, PropertyParsing.ParseIpAddress(properties, "ip", null));
            // A host name goes through DNS. Only non-null is asserted because the resolved address
            // differs between machines.
            Assert.NotNull(PropertyParsing.ParseIpAddress(properties, "host", null));
            // The reserved ".invalid" top-level domain never resolves, so the given fallback comes
            // back.
            Assert.Equal(IPAddress.Any, PropertyParsing.ParseIpAddress(properties, "noip", IPAddress.Any));
            Assert.Equal("d", PropertyParsing.ParseString(properties, "missing", "d"));
        }

        [Fact]
        public void ConfigurationElementsKeepTheirValues()
        {
            var agent = new UpdateAgentElement();
            agent.DumpFileExtension = new List<string>();
            Assert.Empty(agent.DumpFileExtension);
            agent.LogFileExtension = new List<string> { ".log", "", ".txt" };
            // Empty entries are dropped when the extension list is set: three items go in and two
            // remain.
            Assert.Equal(new[] { ".log", ".txt" }, agent.LogFileExtension);

            var subsystems = new SubsystemElementCollection();
            subsystems.Add(new SubsystemElement { Sms2SystemCode = 5 });
            Assert.Single(subsystems);
        }

        [Fact]
        public void ExportWritesASpreadsheet()
        {
            var table = new DataTable("Cameras");
            table.Columns.Add("Name");
            table.Columns.Add("Port", typeof(int));
            table.Rows.Add("Gate", 80);
            var file = Path.GetTempFileName();
            // Both table columns are named in the column list, so the Name value "Gate" must
            // appear in the written XML.
            ExportDataTableToExcelXml.Export(table, file, 50, "tester", "company", "1.0", new[] { "Name", "Port" }, "none", "yyyy-MM-dd");

            var xml = XDocument.Load(file);
            // The Created element is found by its local name, so its XML namespace doesn't matter.
            var created = System.Linq.Enumerable.First(xml.Descendants(), e => e.Name.LocalName == "Created").Value;
            // The creation stamp must be second-precision UTC ending in Z.
            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\dZ$", created);
            Assert.Contains("Gate", xml.ToString());
            File.Delete(file);
        }
    }
}
