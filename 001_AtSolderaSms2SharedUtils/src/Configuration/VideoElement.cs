/*
 * Maps the attributes of a video configuration element onto typed properties for playback,
 * decoding, frame buffering, gap filling, event recording and export. Every property reads and
 * writes the base ConfigurationElement indexer under the same string key that its
 * ConfigurationProperty attribute declares, so that key is the only link between a property and
 * the configuration file. When an attribute is absent from the file, the configuration system
 * supplies the declared DefaultValue. Decoder preferences come from a nested collection element
 * rather than from a plain attribute.
 */
using System;
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Diagnostics.CodeAnalysis;

    public class VideoElement : ConfigurationElement
    {
        [ConfigurationProperty("preferredDecoders", IsRequired = false)]
        public VideoDecoderConfigurationElementCollection PreferredDecoders
        {
            get { return (VideoDecoderConfigurationElementCollection)this["preferredDecoders"]; }
            set { this["preferredDecoders"] = value; }
        }

        /// <summary>
        /// Boolean defaults are given as bool values, so when the attribute is omitted the stored
        /// object already has the type that the getter casts to.
        /// </summary>
        [ConfigurationProperty("asyncConnectSink", IsRequired = false, DefaultValue = true)]
        public Boolean AsyncConnectSink
        {
            get { return (Boolean)this["asyncConnectSink"]; }
            set { this["asyncConnectSink"] = value; }
        }

        [ConfigurationProperty("adaptTime", IsRequired = false, DefaultValue = true)]
        public Boolean AdaptTime
        {
            get { return (Boolean)this["adaptTime"]; }
            set { this["adaptTime"] = value; }
        }

        [ConfigurationProperty("dxva", IsRequired = false, DefaultValue = false)]
        public Boolean Dxva
        {
            get { return (Boolean)this["dxva"]; }
            set { this["dxva"] = value; }
        }

        [ConfigurationProperty("customEvrPresenter", IsRequired = false, DefaultValue = false)]
        public Boolean CustomEvrPresenter
        {
            get { return (Boolean)this["customEvrPresenter"]; }
            set { this["customEvrPresenter"] = value; }
        }

        [ConfigurationProperty("frameCacheDuration", IsRequired = false, DefaultValue = 10)]
        public Int32 FrameCacheDuration
        {
            get { return (Int32)this["frameCacheDuration"]; }
            set { this["frameCacheDuration"] = value; }
        }

        /// <summary>
        /// The unsigned literal gives the default the same type as the property, UInt32. The getter
        /// unboxes directly, and a boxed Int32 default would not unbox to UInt32.
        /// </summary>
        [ConfigurationProperty("liveTimeout", IsRequired = false, DefaultValue = 5000U)]
        public UInt32 LiveTimeout
        {
            get { return (UInt32)this["liveTimeout"]; }
            set { this["liveTimeout"] = value; }
        }

        [ConfigurationProperty("noInputKeepAlive", IsRequired = false, DefaultValue = true)]
        public Boolean NoInputKeepAlive
        {
            get { return (Boolean)this["noInputKeepAlive"]; }
            set { this["noInputKeepAlive"] = value; }
        }

        [ConfigurationProperty("fpsSetId", IsRequired = false, DefaultValue = 1)]
        public Int32 FpsSetId
        {
            get { return (Int32)this["fpsSetId"]; }
            set { this["fpsSetId"] = value; }
        }

        [ConfigurationProperty("frameQueueSize", IsRequired = false, DefaultValue = 50)]
        public Int32 FrameQueueSize
        {
            get { return (Int32)this["frameQueueSize"]; }
            set { this["frameQueueSize"] = value; }
        }

        [ConfigurationProperty("frameQueueSizeRelay", IsRequired = false, DefaultValue = 50)]
        public Int32 FrameQueueSizeRelay
        {
            get { return (Int32)this["frameQueueSizeRelay"]; }
            set { this["frameQueueSizeRelay"] = value; }
        }

        /// <summary>
        /// No DefaultValue is declared for this property, and none for PostEventDuration or
        /// PlayerRestart either. These TimeSpan settings therefore have no declared fallback,
        /// unlike the integer settings around them.
        /// </summary>
        [ConfigurationProperty("preEventDuration", IsRequired = false)]
        public TimeSpan PreEventDuration
        {
            get { return (TimeSpan)this["preEventDuration"]; }
            set { this["preEventDuration"] = value; }
        }

        [ConfigurationProperty("postEventDuration", IsRequired = false)]
        public TimeSpan PostEventDuration
        {
            get { return (TimeSpan)this["postEventDuration"]; }
            set { this["postEventDuration"] = value; }
        }

        [ConfigurationProperty("dvsPort", IsRequired = false, DefaultValue = 12300)]
        public Int32 DvsPort
        {
            get { return (Int32)this["dvsPort"]; }
            set { this["dvsPort"] = value; }
        }

        /// <summary>
        /// With a null default, DvsHost reads null when the attribute is missing, so callers have
        /// to handle null here.
        /// </summary>
        [ConfigurationProperty("dvsHost", IsRequired = false, DefaultValue = null)]
        public String DvsHost
        {
            get { return (String)this["dvsHost"]; }
            set { this["dvsHost"] = value; }
        }

        /// <summary>
        /// The default is -1, so code reading DvsUnit cannot assume a non-negative value.
        /// </summary>
        [ConfigurationProperty("dvsUnit", IsRequired = false, DefaultValue = -1)]
        public Int32 DvsUnit
        {
            get { return (Int32)this["dvsUnit"]; }
            set { this["dvsUnit"] = value; }
        }

        [ConfigurationProperty("aspectRatioMode", IsRequired = false, DefaultValue = 3)]
        public Int32 AspectRatioMode
        {
            get { return (Int32)this["aspectRatioMode"]; }
            set { this["aspectRatioMode"] = value; }
        }

        /// <summary>
        /// The key is spelled memBlocksize with a lower-case s, while the property is MemBlockSize;
        /// the configuration file must use the key's spelling. The default 524288 equals 512 *
        /// 1024.
        /// </summary>
        [ConfigurationProperty("memBlocksize", IsRequired = false, DefaultValue = 524288)]
        public Int32 MemBlockSize
        {
            get { return (Int32)this["memBlocksize"]; }
            set { this["memBlocksize"] = value; }
        }

        [ConfigurationProperty("frameCacheDecode", IsRequired = false, DefaultValue = false)]
        public Boolean FrameCacheDecode
        {
            get { return (Boolean)this["frameCacheDecode"]; }
            set { this["frameCacheDecode"] = value; }
        }

        [ConfigurationProperty("syncedSequence", IsRequired = false, DefaultValue = true)]
        public Boolean SyncedSequence
        {
            get { return (Boolean)this["syncedSequence"]; }
            set { this["syncedSequence"] = value; }
        }

        [ConfigurationProperty("playerRestart", IsRequired = false)]
        public TimeSpan PlayerRestart
        {
            get { return (TimeSpan)this["playerRestart"]; }
            set { this["playerRestart"] = value; }
        }

        /// <summary>
        /// With the defaults, GapThreshold (2000) is twice GapDuration (1000). Both are plain
        /// integers whose unit is not fixed here.
        /// </summary>
        [ConfigurationProperty("gapThreshold", IsRequired = false, DefaultValue = 2000)]
        public Int32 GapThreshold
        {
            get { return (Int32)this["gapThreshold"]; }
            set { this["gapThreshold"] = value; }
        }

        [ConfigurationProperty("gapDuration", IsRequired = false, DefaultValue = 1000)]
        public Int32 GapDuration
        {
            get { return (Int32)this["gapDuration"]; }
            set { this["gapDuration"] = value; }
        }

        /// <summary>
        /// Enum defaults are given as enum members, so the stored object already has the type the
        /// getter casts to. In the file, the member name is written as text.
        /// </summary>
        [ConfigurationProperty("gapMode", IsRequired = false, DefaultValue = GapFillingMode.Black)]
        public GapFillingMode GapMode
        {
            get { return (GapFillingMode)this["gapMode"]; }
            set { this["gapMode"] = value; }
        }

        /// <summary>
        /// The property and its enum type share the name VideoExportMode. C# resolves the name in
        /// the cast and in DefaultValue to the type, so both compile.
        /// </summary>
        [ConfigurationProperty("videoExportMode", IsRequired = false, DefaultValue = VideoExportMode.MediaSink)]
        public VideoExportMode VideoExportMode
        {
            get { return (VideoExportMode)this["videoExportMode"]; }
            set { this["videoExportMode"] = value; }
        }
    }
}
