/*
 * Holds the connection settings of one service endpoint: server address and port, message queue
 * use, encryption, certificate name, timeouts and reconnect interval. Values live in the base
 * ConfigurationElement indexer under their attribute keys and fall back to the declared defaults
 * when omitted. Only EncryptionMode guards its read: it logs through the shared Logger and returns
 * None when the stored value cannot be used. Every other getter lets a failed cast reach the
 * caller.
 */
using System;
using System.Configuration;

using log4net;

using At.Soldera.Sms2.Shared.Utils.WCF;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class WcfElement : ConfigurationElement
    {
        /// <summary>
        /// GetCurrentMethod runs inside the static initializer, so DeclaringType is WcfElement and
        /// the logger is named after this class.
        /// </summary>
        public static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [ConfigurationProperty("UseMessageQueue", IsRequired = false, DefaultValue = false)]
        public Boolean UseMessageQueue
        {
            get
            {
                return (Boolean)this["UseMessageQueue"];
            }
            set
            {
                this["UseMessageQueue"] = value;
            }
        }

        [ConfigurationProperty("MessageQueuePeer", IsRequired = false)]
        public MessageQueuePeerElement MessageQueuePeer
        {
            get
            {
                return (MessageQueuePeerElement)this["MessageQueuePeer"];
            }
            set
            {
                this["MessageQueuePeer"] = value;
            }
        }

        /// <summary>
        /// Required, so an element that lacks serverPort fails to load instead of falling back to a
        /// default port.
        /// </summary>
        [ConfigurationProperty("serverPort", IsRequired = true)]
        public Int32 ServerPort
        {
            get
            {
                return (Int32)this["serverPort"];
            }
            set
            {
                this["serverPort"] = value;
            }
        }

        [ConfigurationProperty("name", IsRequired = false)]
        public String Name
        {
            get
            {
                return (String)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        [ConfigurationProperty("serverIp", IsRequired = false, DefaultValue = @"127.0.0.1")]
        [StringValidator(MinLength = 3, MaxLength = 15, InvalidCharacters = "~!@#$%^&*()[]{}/;'\"|\\")]
        public String ServerIp
        {
            get
            {
                return (String)this["serverIp"];
            }
            set
            {
                this["serverIp"] = value;
            }
        }

        [ConfigurationProperty("name", IsRequired = false, DefaultValue = "")]
        [StringValidator(InvalidCharacters = "~!#$%^&*()[]{}/;'\"|\\")]
        public String ServiceName
        {
            get
            {
                return (String)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        /// <summary>
        /// reconnectTime and receiveTimeOut are plain integers with no unit fixed here; their
        /// defaults are 10000 and 60.
        /// </summary>
        [ConfigurationProperty("reconnectTime", IsRequired = false, DefaultValue = 10000)]
        public Int32 ReconnectTime
        {
            get
            {
                return (Int32)this["reconnectTime"];
            }
            set
            {
                this["reconnectTime"] = value;
            }
        }

        [ConfigurationProperty("encryptionMode", IsRequired = false, DefaultValue = "None")]
        public WcfEncryptionMode EncryptionMode
        {
            get
            {
                // Any exception from the cast, such as a stored object that is not a
                // WcfEncryptionMode, is logged as a warning and replaced by None, so reading this
                // property does not throw.
                try
                {
                    return (WcfEncryptionMode)this["encryptionMode"];
                }
                catch (Exception ex)
                {
                    Logger.Warn("EncryptionMode is invalid !", ex);

                    return WcfEncryptionMode.None;
                }
            }
            set
            {
                this["encryptionMode"] = value;
            }
        }

        /// <summary>
        /// Only the certificate's name is stored; nothing in this class looks the certificate up.
        /// </summary>
        [ConfigurationProperty("serverCertificate", IsRequired = false, DefaultValue = "AvaSys")]
        public String ServerCertificate
        {
            get
            {
                return (String)this["serverCertificate"];
            }
            set
            {
                this["serverCertificate"] = value;
            }
        }

        [ConfigurationProperty("receiveTimeOut", IsRequired = false, DefaultValue = 60)]
        public Int32 ReceiveTimeOut
        {
            get
            {
                return (Int32)this["receiveTimeOut"];
            }
            set
            {
                this["receiveTimeOut"] = value;
            }
        }

        [ConfigurationProperty("channelCreationUsingOwnThread", IsRequired = false, DefaultValue = true)]
        public Boolean ChannelCreationUsingOwnThread
        {
            get
            {
                return (Boolean)this["channelCreationUsingOwnThread"];
            }
            set
            {
                this["channelCreationUsingOwnThread"] = value;
            }
        }
    }
}
