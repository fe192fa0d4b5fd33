/*
 * A value type that stores an instant as a UTC DateTime together with a base UTC offset and a
 * daylight-saving flag, so the clock time at the place of origin can be rebuilt. Ordering,
 * subtraction and the date components work on the UTC instant alone, while Equals also requires
 * the same offset and flag. Every constructor normalises its input to UTC; Add, Subtract and the
 * operators build new values with the offset and flag carried over unchanged. The three fields
 * travel through binary serialization, XML and a pipe-separated transfer string, and the writer
 * and reader of each pair must agree on names and formats. Parameterless string output uses the
 * machine's local time, not the stored offset.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Base
{
    [Serializable]
    [CustomProtoContract]
    public struct DateTimeWithTimeZoneInfo : IComparable<DateTimeWithTimeZoneInfo>,
        IComparable<DateTime>,
        IEquatable<DateTimeWithTimeZoneInfo>,
        IComparable,
        IFormattable,
        ISerializable,
        IXmlSerializable
    {
        /// <summary>
        /// Both limits are built once with the local-zone constructor, so they carry this machine's
        /// base offset at type initialisation.
        /// </summary>
        private static readonly DateTimeWithTimeZoneInfo minValue = new DateTimeWithTimeZoneInfo(DateTime.MinValue);

        private static readonly DateTimeWithTimeZoneInfo maxValue = new DateTimeWithTimeZoneInfo(DateTime.MaxValue);
        /// <summary>
        /// Holds the instant, normally with Kind Utc; every constructor, the UtcTime setter and
        /// ReadXml apply that Kind.
        /// </summary>
        private DateTime utcTime;
        /// <summary>
        /// When true, ToOriginalTime adds one hour on top of the stored offset.
        /// </summary>
        private bool dst;
        /// <summary>
        /// The base offset, excluding any daylight-saving hour; the hour is recorded separately in
        /// dst.
        /// </summary>
        private TimeSpan timezoneUtcOffset;

        /// <summary>
        /// A Local input is converted with ToUniversalTime. A Utc input is kept, and an Unspecified
        /// input is read as UTC by MakeUtc. The offset is the machine's base offset, so daylight
        /// saving never enters it. The DST flag comes from the input's IsDaylightSavingTime.
        /// </summary>
        public DateTimeWithTimeZoneInfo(DateTime datetime)
        {
            this.dst = datetime.IsDaylightSavingTime();
            this.timezoneUtcOffset = TimeZoneInfo.Local.BaseUtcOffset;
            this.utcTime = datetime.Kind == DateTimeKind.Local ? datetime.ToUniversalTime() : datetime.MakeUtc();
        }

        /// <summary>
        /// Uses the caller's offset, but the DST flag still comes from IsDaylightSavingTime, which
        /// judges the input against the machine's time zone rather than that offset.
        /// </summary>
        public DateTimeWithTimeZoneInfo(DateTime datetime, TimeSpan timeZoneOffset)
        {
            this.dst = datetime.IsDaylightSavingTime();
            this.timezoneUtcOffset = timeZoneOffset;
            this.utcTime = datetime.Kind == DateTimeKind.Local ? datetime.ToUniversalTime() : datetime.MakeUtc();
        }

        /// <summary>
        /// Takes all three parts as given; arithmetic and FromTransferString use it to carry the
        /// offset and flag unchanged.
        /// </summary>
        public DateTimeWithTimeZoneInfo(DateTime datetime, TimeSpan timeZoneOffset, bool dst)
        {
            this.dst = dst;
            this.timezoneUtcOffset = timeZoneOffset;
            this.utcTime = datetime.Kind == DateTimeKind.Local ? datetime.ToUniversalTime() : datetime.MakeUtc();
        }

        /// <summary>
        /// Counterpart of GetObjectData, and the key names must match it. The offset arrives as a
        /// millisecond count, and MakeUtc restores Utc Kind if the formatter returns another one.
        /// </summary>
        public DateTimeWithTimeZoneInfo(SerializationInfo info, StreamingContext ctx)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.utcTime = info.GetDateTime("utcTime").MakeUtc();
            this.dst = info.GetBoolean("dst");
            this.timezoneUtcOffset = TimeSpan.FromMilliseconds(info.GetDouble("timezoneUtcOffset"));
        }

        [CustomProtoMember]
        public DateTime UtcTime
        {
            get { return this.utcTime; }

            // FixProto relabels the Kind as Utc without shifting the ticks, so a Local value
            // assigned here keeps its clock reading as though it were UTC.
            set { this.utcTime = value.FixProto(); }
        }

        [CustomProtoMember]
        public bool Dst
        {
            get { return this.dst; }

            set { this.dst = value; }
        }

        [CustomProtoMember]
        public TimeSpan TimezoneUtcOffset
        {
            get { return this.timezoneUtcOffset; }

            set { this.timezoneUtcOffset = value; }
        }

        /// <summary>
        /// This and the component properties below read the UTC instant, so Hour is the UTC hour,
        /// not the local or original hour.
        /// </summary>
        public long Ticks => this.utcTime.Ticks;

        public int Millisecond => this.utcTime.Millisecond;

        public int Year => this.utcTime.Year;

        public int Second => this.utcTime.Second;

        public int Minute => this.utcTime.Minute;

        public int Hour => this.utcTime.Hour;

        public int Month => this.utcTime.Month;

        public int Day => this.utcTime.Day;

        /// <summary>
        /// UtcOffset and IsDaylightSavingTime mirror TimezoneUtcOffset and Dst.
        /// </summary>
        public TimeSpan UtcOffset => this.timezoneUtcOffset;

        public bool IsDaylightSavingTime => this.dst;

        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                // Copied into a local because a lambda inside a struct cannot capture instance
                // fields through this.
                var localOffset = this.timezoneUtcOffset;
                // Several zones can share a base offset, so this returns whichever
                // GetSystemTimeZones lists first, which may not be the zone the value came from;
                // it returns null when none matches.
                return TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(x => x.BaseUtcOffset == localOffset);
            }
        }

        /// <summary>
        /// DateTime.Now has Local Kind, so the offset and DST flag describe this machine.
        /// </summary>
        public static DateTimeWithTimeZoneInfo Now => new DateTimeWithTimeZoneInfo(DateTime.Now);

        public static DateTimeWithTimeZoneInfo MinValue => minValue;

        public static DateTimeWithTimeZoneInfo MaxValue => maxValue;

        /// <summary>
        /// Goes through the local-zone constructor, so the offset is this machine's base offset
        /// wherever the DateTime came from.
        /// </summary>
        public static implicit operator DateTimeWithTimeZoneInfo(DateTime dateTime)
        {
            return new DateTimeWithTimeZoneInfo(dateTime);
        }

        /// <summary>
        /// Returns only the UTC instant; converting back to this struct replaces the offset and
        /// flag with the local ones.
        /// </summary>
        public static implicit operator DateTime(DateTimeWithTimeZoneInfo dateTime)
        {
            return dateTime.ToUniversalTime();
        }

        /// <summary>
        /// Converts with the machine's time zone, not the stored offset.
        /// </summary>
        public DateTime ToLocalTime()
        {
            return this.utcTime.ToLocalTime();
        }

        /// <summary>
        /// Example: UTC 12:00 with offset +01:00 and dst true gives 14:00. The result is marked
        /// Local whatever the machine's zone is.
        /// </summary>
        public DateTime ToOriginalTime()
        {
            var time = new DateTime(this.utcTime.Ticks, DateTimeKind.Local).Add(this.timezoneUtcOffset);
            return this.dst ? time.Add(TimeSpan.FromHours(1)) : time;
        }

        public DateTime ToSpecificTime(TimeZoneInfo destinationTimezone)
        {
            if (destinationTimezone == null)
            {
                throw new ArgumentNullException(nameof(destinationTimezone));
            }

            // utcTime has Utc Kind, so ConvertTime reads it as UTC.
            return TimeZoneInfo.ConvertTime(this.utcTime, destinationTimezone);
        }

        public DateTime ToUniversalTime()
        {
            return this.utcTime;
        }

        /// <summary>
        /// A DateTime argument is compared on its instant only, after ToUniversalTime (which reads
        /// Unspecified as local), ignoring offset and flag. Any other type falls to
        /// ValueType.Equals, which is false for a different type.
        /// </summary>
        public override bool Equals(object value)
        {
            if (value is DateTimeWithTimeZoneInfo)
            {
                var val = (DateTimeWithTimeZoneInfo)value;
                return this.Equals(val);
            }
            else if (value is DateTime)
            {
                var val = (DateTime)value;

                return this.utcTime.Equals(val.ToUniversalTime());
            }

            return base.Equals(value);
        }

        /// <summary>
        /// Two values for the same instant with different offsets are unequal even though CompareTo
        /// returns 0 for them.
        /// </summary>
        public bool Equals(DateTimeWithTimeZoneInfo value)
        {
            return value.utcTime == this.utcTime
                   && value.dst == this.dst
                   && value.timezoneUtcOffset == this.timezoneUtcOffset;
        }

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public override int GetHashCode()
        {
            // Leaves out dst but stays consistent with Equals, because equal values share utcTime
            // and offset.
            return this.utcTime.GetHashCode() ^ this.timezoneUtcOffset.GetHashCode();
        }

        /// <summary>
        /// The offset and flag are copied, and dst is not recalculated even when the span crosses a
        /// daylight-saving change.
        /// </summary>
        public static DateTimeWithTimeZoneInfo operator +(DateTimeWithTimeZoneInfo d, TimeSpan t)
        {
            return new DateTimeWithTimeZoneInfo(d.utcTime + t, d.timezoneUtcOffset, d.dst);
        }

        public static DateTimeWithTimeZoneInfo operator -(DateTimeWithTimeZoneInfo d, TimeSpan t)
        {
            return new DateTimeWithTimeZoneInfo(d.utcTime - t, d.timezoneUtcOffset, d.dst);
        }

        /// <summary>
        /// Difference of the UTC instants; offsets play no part.
        /// </summary>
        public static TimeSpan operator -(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.utcTime - d2.utcTime;
        }

        public static bool operator ==(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.Equals(d2);
        }

        /// <summary>
        /// The DateTime is converted through the local-zone constructor, so this also compares
        /// against the machine's offset and DST flag, unlike Equals(object) with a DateTime, which
        /// compares only instants.
        /// </summary>
        public static bool operator ==(DateTimeWithTimeZoneInfo d1, DateTime d2)
        {
            return d1.Equals((DateTimeWithTimeZoneInfo)d2);
        }

        public static bool operator !=(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return !d1.Equals(d2);
        }

        public static bool operator !=(DateTimeWithTimeZoneInfo d1, DateTime d2)
        {
            return !d1.Equals((DateTimeWithTimeZoneInfo)d2);
        }

        public static bool operator >(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.utcTime > d2.utcTime;
        }

        /// <summary>
        /// For this nullable overload and the next, a null left side makes both &lt; and &gt;
        /// false.
        /// </summary>
        public static bool operator >(DateTimeWithTimeZoneInfo? d1, DateTime d2)
        {
            return d1.HasValue && d1.Value.utcTime > d2.ToUniversalTime();
        }

        public static bool operator <(DateTimeWithTimeZoneInfo? d1, DateTime d2)
        {
            return d1.HasValue && d1.Value.utcTime < d2.ToUniversalTime();
        }

        public static bool operator <(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.utcTime < d2.utcTime;
        }

        /// <summary>
        /// The DateTime operand is converted with ToUniversalTime, which reads Unspecified as local
        /// time.
        /// </summary>
        public static bool operator >(DateTimeWithTimeZoneInfo d1, DateTime d2)
        {
            return d1.utcTime > d2.ToUniversalTime();
        }

        public static bool operator <(DateTimeWithTimeZoneInfo d1, DateTime d2)
        {
            return d1.utcTime < d2.ToUniversalTime();
        }

        /// <summary>
        /// Compares instants only, so a &gt;= b and a &lt;= b can both hold while a == b is false.
        /// </summary>
        public static bool operator >=(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.utcTime >= d2.utcTime;
        }

        public static bool operator <=(DateTimeWithTimeZoneInfo d1, DateTimeWithTimeZoneInfo d2)
        {
            return d1.utcTime <= d2.utcTime;
        }

        public TimeSpan Subtract(DateTimeWithTimeZoneInfo dt)
        {
            return this.utcTime.Subtract(dt.utcTime);
        }

        /// <summary>
        /// Subtract(TimeSpan) and each Add method below shift the instant and rebuild with the
        /// three-argument constructor. A result outside the DateTime range throws
        /// ArgumentOutOfRangeException from the DateTime call.
        /// </summary>
        public DateTimeWithTimeZoneInfo Subtract(TimeSpan ts)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.Subtract(ts), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo Add(TimeSpan ts)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.Add(ts), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddDays(double days)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddDays(days), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddMonths(int months)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddMonths(months), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddHours(double hours)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddHours(hours), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddMinutes(double minutes)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddMinutes(minutes), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddSeconds(double seconds)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddSeconds(seconds), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddMilliseconds(double millisecs)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddMilliseconds(millisecs), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddYears(int years)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddYears(years), this.timezoneUtcOffset, this.dst);
        }

        public DateTimeWithTimeZoneInfo AddTicks(long ticks)
        {
            return new DateTimeWithTimeZoneInfo(this.utcTime.AddTicks(ticks), this.timezoneUtcOffset, this.dst);
        }

        /// <summary>
        /// Null sorts before every value; types other than this struct and DateTime throw
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object value)
        {
            if (value == null)
            {
                return 1;
            }
            else if (value is DateTimeWithTimeZoneInfo)
            {
                return this.CompareTo((DateTimeWithTimeZoneInfo)value);
            }
            else if (value is DateTime)
            {
                return this.CompareTo((DateTime)value);
            }

            throw new ArgumentException(@"Argument must be of Type DateTimeWithTimeZoneInfo or DateTime");
        }

        public int CompareTo(DateTimeWithTimeZoneInfo value)
        {
            return this.utcTime.CompareTo(value.utcTime);
        }

        public int CompareTo(DateTime value)
        {
            return this.utcTime.CompareTo(value.ToUniversalTime());
        }

        [System.Security.SecuritySafeCritical]
        public override string ToString()
        {
            // Local machine time in the current culture's default format.
            var time = this.ToLocalTime();

            return time.ToString();
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(DateTimeKind kind)
        {
            // Utc prints the stored instant, and Local and Unspecified print machine-local time;
            // the default branch is reached only by values outside the enum. The other ToString
            // overloads that take a kind follow the same switch.
            switch (kind)
            {
                case DateTimeKind.Utc:
                    return this.utcTime.ToString();
                case DateTimeKind.Local:
                case DateTimeKind.Unspecified:
                    var time = this.ToLocalTime();
                    return time.ToString();
                default:
                    return this.ToString();
            }
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(IFormatProvider provider)
        {
            var time = this.ToLocalTime();

            return time.ToString(provider);
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(IFormatProvider provider, DateTimeKind kind)
        {
            switch (kind)
            {
                case DateTimeKind.Utc:
                    return this.utcTime.ToString(provider);
                case DateTimeKind.Local:
                case DateTimeKind.Unspecified:
                    var time = this.ToLocalTime();
                    return time.ToString(provider);
                default:
                    return this.ToString();
            }
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(string format)
        {
            var time = this.ToLocalTime();

            return time.ToString(format);
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(string format, DateTimeKind kind)
        {
            switch (kind)
            {
                case DateTimeKind.Utc:
                    return this.utcTime.ToString(format);
                case DateTimeKind.Local:
                case DateTimeKind.Unspecified:
                    var time = this.ToLocalTime();
                    return time.ToString(format);
                default:
                    return this.ToString();
            }
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(string format, IFormatProvider provider)
        {
            var time = this.ToLocalTime();

            return time.ToString(format, provider);
        }

        [System.Security.SecuritySafeCritical]
        public string ToString(string format, IFormatProvider provider, DateTimeKind kind)
        {
            switch (kind)
            {
                case DateTimeKind.Utc:
                    return this.utcTime.ToString(format, provider);
                case DateTimeKind.Local:
                case DateTimeKind.Unspecified:
                    var time = this.ToLocalTime();
                    return time.ToString(format, provider);
                default:
                    return this.ToString();
            }
        }

        [System.Security.SecurityCritical]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // Key names and the millisecond encoding of the offset must match the deserialization
            // constructor.
            info.AddValue("utcTime", utcTime);
            info.AddValue("dst", dst);
            info.AddValue("timezoneUtcOffset", this.timezoneUtcOffset.TotalMilliseconds);
        }

        public XmlSchema GetSchema()
        {
            // IXmlSerializable allows null here; the element layout is fixed by WriteXml.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Resets the fields first, so a missing child element leaves a zero offset, tick 0 in
            // UTC, and false.
            this.timezoneUtcOffset = TimeSpan.Zero;
            this.utcTime = new DateTime(0, DateTimeKind.Utc);
            this.dst = false;

            var finish = false;

            try
            {
                reader.MoveToContent();
                // An empty wrapper element skips the loop and keeps the reset values.
                finish = reader.IsEmptyElement;
                while (!finish)
                {
                    // After each known child is handled, the reader sits on that child's end tag,
                    // which this read steps past. The first end tag met at this point stops the
                    // loop and is consumed by ReadEndElement.
                    reader.Read();

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "UtcOffset":
                                // The same pattern repeats for each child: a self-closing element
                                // is skipped, and an element with no text leaves the reader on its
                                // end tag, so the value is kept.
                                if (!reader.IsEmptyElement)
                                {
                                    reader.Read();

                                    if (reader.NodeType != XmlNodeType.EndElement)
                                    {
                                        double val;
                                        // The text is a millisecond count, as WriteXml writes it;
                                        // if parsing fails, the reset value stays.
                                        if (double.TryParse(reader.Value, out val))
                                        {
                                            this.timezoneUtcOffset = TimeSpan.FromMilliseconds(val);
                                        }

                                        // Moves onto this child's end tag.
                                        reader.Read();
                                    }
                                }

                                break;
                            case "UtcTime":
                                if (!reader.IsEmptyElement)
                                {
                                    reader.Read();

                                    if (reader.NodeType != XmlNodeType.EndElement)
                                    {
                                        DateTime val;
                                        // Parses the round-trip "o" format, taking Kind from the
                                        // suffix. A result that is not Utc is relabelled Utc
                                        // without shifting its ticks.
                                        if (DateTime.TryParseExact(
                                            reader.Value,
                                            "o",
                                            null,
                                            DateTimeStyles.RoundtripKind,
                                            out val))
                                        {
                                            this.utcTime = val;

                                            if (this.utcTime.Kind != DateTimeKind.Utc)
                                            {
                                                this.utcTime = DateTime.SpecifyKind(this.utcTime, DateTimeKind.Utc);
                                            }
                                        }

                                        reader.Read();
                                    }
                                }

                                break;
                            case "IsDLS":
                                if (!reader.IsEmptyElement)
                                {
                                    reader.Read();

                                    if (reader.NodeType != XmlNodeType.EndElement)
                                    {
                                        bool val;
                                        // bool.TryParse accepts the "true" and "false" that
                                        // WriteXml writes.
                                        if (bool.TryParse(reader.Value, out val))
                                        {
                                            this.dst = val;
                                        }

                                        reader.Read();
                                    }
                                }

                                break;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        finish = true;
                        reader.ReadEndElement();
                    }
                }
            }
            catch (Exception e)
            {
                // Any reader or parsing exception comes out as a SerializationException with the
                // original as its inner exception.
                throw new SerializationException("Error in IXmlSerializable.ReadXml of DateTimeWithTimeZoneInfo", e);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // The element names must match the cases in ReadXml, which accepts them in any order.
            writer.WriteElementString(
                "UtcOffset",
                this.timezoneUtcOffset.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("UtcTime", this.utcTime.ToString("o"));
            writer.WriteElementString("IsDLS", this.dst ? "true" : "false");
        }

        public string ToTransferString()
        {
            // Produces time|sign+hhmm|S or W, for example "…|+0100|W" for offset +01:00 without
            // DST, with the time to seven fractional digits. Only a strictly positive offset gets
            // "+". The "hhmm" format prints no sign, so -05:30 becomes "-0530" and a zero offset
            // becomes "-0000", which parses back to zero.
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}|{1}{2}|{3}",
                this.utcTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff", CultureInfo.InvariantCulture),
                this.timezoneUtcOffset.CompareTo(TimeSpan.Zero) > 0 ? "+" : "-",
                this.timezoneUtcOffset.ToString("hhmm"),
                this.dst ? "S" : "W");
        }

        /// <summary>
        /// Returns MinValue for null, empty or fewer than three fields. A malformed field still
        /// throws from ParseExact, Substring or int.Parse.
        /// </summary>
        public static DateTimeWithTimeZoneInfo FromTransferString(string dateString)
        {
            if (string.IsNullOrEmpty(dateString))
            {
                return MinValue;
            }

            var values = dateString.Split('|');
            if (values.Length < 3)
            {
                return MinValue;
            }

            var time = DateTime.ParseExact(values[0], "yyyy-MM-dd'T'HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            // The string holds a UTC instant with no zone marker, so the Kind is set to Utc.
            time = DateTime.SpecifyKind(time, DateTimeKind.Utc);

            var sign = values[1].Substring(0, 1);

            // Characters 1–2 are hours and 3–4 are minutes. For "-0530", both become negative (-5
            // and -30), giving a TimeSpan of -05:30 rather than -04:30.
            var hours = int.Parse(values[1].Substring(1, 2));
            var minutes = int.Parse(values[1].Substring(3, 2));

            if (sign == "-")
            {
                hours *= -1;
                minutes *= -1;
            }

            // Only an exact "S" means daylight saving; any other text means false.
            var isDst = values[2] == "S";

            var tsOut = new TimeSpan(hours, minutes, 0);
            return new DateTimeWithTimeZoneInfo(time, tsOut, isDst);
        }

        /// <summary>
        /// Strict variant of FromTransferString. Null or empty input throws ArgumentException.
        /// Every other failure, including too few fields, is wrapped in an ArgumentException that
        /// quotes the input.
        /// </summary>
        public static DateTimeWithTimeZoneInfo FromTransferStringWithException(string dateString)
        {
            if (string.IsNullOrEmpty(dateString))
            {
                throw new ArgumentException(
                    "Can't create DateTimeWithTimeZoneInfo - Datestring was null or empty.");
            }

            var values = dateString.Split('|');
            try
            {
                var time = DateTime.ParseExact(
                    values[0],
                    "yyyy-MM-dd'T'HH:mm:ss.fffffff",
                    CultureInfo.InvariantCulture);

                time = DateTime.SpecifyKind(time, DateTimeKind.Utc);

                var sign = values[1].Substring(0, 1);

                var hours = int.Parse(values[1].Substring(1, 2));
                var minutes = int.Parse(values[1].Substring(3, 2));

                if (sign == "-")
                {
                    hours *= -1;
                    minutes *= -1;
                }

                var isDst = values[2] == "S";

                var tsOut = new TimeSpan(hours, minutes, 0);
                return new DateTimeWithTimeZoneInfo(time, tsOut, isDst);
            }
            catch (Exception e)
            {
                throw new ArgumentException(
                    "Can't create DateTimeWithTimeZoneInfo - Datestring " + dateString + " was incorrect.",
                    e);
            }
        }
    }
}
