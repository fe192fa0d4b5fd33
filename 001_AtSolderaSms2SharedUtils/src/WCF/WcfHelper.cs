using System;
using System.Linq;
using System.ServiceModel.Channels;
using System.Text;
using System.ServiceModel;
using At.Soldera.Sms2.Shared.Utils.Security;
using At.Soldera.Sms2.Shared.Utils.Configuration;

using RabbitMQ.ServiceModel; // AMQP

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
    /// <summary>
    /// helper class 
    /// </summary>
    public static class WcfHelper
    {
        /// <summary>
        /// try to get some Endpoint source information by a given context
        /// </summary>
        /// <param name="context">the operation context</param>
        /// <returns>endpoint source information string</returns>
        public static string GetSourceAddress(OperationContext context)
        {
            string sourceinfo = "localhost";

            RemoteEndpointMessageProperty incomingendpoint = null;
            try
            {
                if (context.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
                {
                    incomingendpoint = context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                }
            }
            catch (Exception) { }

            if (incomingendpoint != null)
            {
                sourceinfo = string.Format("{0}:{1}", incomingendpoint.Address, incomingendpoint.Port);
            }

            if (sourceinfo.Equals("localhost"))
            {
                try
                {
                    if (!context.Channel.RemoteAddress.IsAnonymous)
                    {
                        sourceinfo = context.Channel.RemoteAddress.ToString();
                    }
                }
                catch (Exception) { }
            }

            return sourceinfo;
        }

        /// <summary>
        /// Gets the Client Info, which is defined by the SOAP Message Header
        /// </summary>
        /// <param name="context">the operation context</param>
        /// <returns>client process info</returns>
        public static string GetClientInfo(OperationContext context)
        {
             
            try
            {
                foreach (var hdrGroup in Enumerable.Range(0, context.IncomingMessageHeaders.Count)
                                                  .Select(index => new { index, hdr=context.IncomingMessageHeaders[index] })
                                                  .Where(grp => grp.hdr.Namespace.Equals("At.Soldera.Sms2") &&
                                                                grp.hdr.Name.Equals("ClientProcess"))
                                                  .Select(grp => context.IncomingMessageHeaders.GetReaderAtHeader(grp.index)))
                {
                    return hdrGroup.ReadElementContentAsString();
                }
            }
            catch { }
            return GetSourceAddress(context);
        }

        /// <summary>
        /// Determines whether a config should use a messagequeue binding
        /// </summary>
        /// <param name="wcfconfig">the config</param>
        /// <returns>true or false</returns>
        public static bool UseMessageQueueBinding(WcfElement wcfconfig) 
        {
            return  wcfconfig != null && wcfconfig.UseMessageQueue && wcfconfig.MessageQueuePeer != null && wcfconfig.MessageQueuePeer.UseWCFBinding;
        }
        /// <summary>
        /// Gets the message queue binding of the specified MQ peer
        /// </summary>
        /// <param name="mqconfig">the MqPeerElement from Configuration</param>
        /// <returns>Binding Definition</returns>
        public static System.ServiceModel.Channels.Binding GetMessageQueueBinding(MessageQueuePeerElement mqconfig)
        {
            MessageQueueBrokerElement broker = mqconfig.Broker ?? new MessageQueueBrokerElement();
            MessageQueueHostnameElement hostname = broker.HostName ?? new MessageQueueHostnameElement();

            var amqpb = new RabbitMQBinding(hostname.ResultingHostname, broker.Port, broker.UserName, Secu.Decode("ENCODED_BROKER_PASSWORD_PLACEHOLDER"), broker.VirtualHost, broker.MaxMessageSize,
                                             RabbitMQ.Client.Protocols.DefaultProtocol)
            {
                Transport = { MaxReceivedMessageSize = int.MaxValue, MaxBufferPoolSize = 0 },
                CloseTimeout = TimeSpan.FromDays(1),
                OpenTimeout = TimeSpan.FromDays(1),
                ReceiveTimeout = TimeSpan.FromDays(1),
                SendTimeout = TimeSpan.FromDays(1)
            };
            return amqpb;
        }

        /// <summary>
        /// Gets the queue name of the specified MQ peer
        /// </summary>
        /// <param name="mqconfig">the MqPeerElement from Configuration</param>
        /// <returns>String containing the queue name</returns>
        public static string GetMessageQueueName(MessageQueuePeerElement mqconfig) 
        {
            MessageQueueHostnameElement hostname = mqconfig.HostName ?? new MessageQueueHostnameElement();
            return mqconfig.Role + "_" + hostname.ResultingHostname;
        }

        /// <summary>
        /// Generates the message queue uri.
        /// </summary>
        /// <param name="mqconfig">The mqconfig.</param>
        /// <returns></returns>
        public static Uri GetMessageQueueUri(MessageQueuePeerElement mqconfig)
        {
            return new Uri("soap.amqp:///" + GetMessageQueueName(mqconfig));
        }

        /// <summary>
        /// Gets the message queue endpoint.
        /// </summary>
        /// <param name="mqconfig">The mqconfig.</param>
        /// <returns></returns>
        public static EndpointAddress GetMessageQueueEndpoint(MessageQueuePeerElement mqconfig)
        {
            return new EndpointAddress(GetMessageQueueUri(mqconfig).ToString());
        }

        /// <summary>
        /// Infoes the message queue binding.
        /// </summary>
        /// <param name="mqconfig">The mqconfig.</param>
        /// <returns></returns>
        public static string InfoMessageQueueBinding(MessageQueuePeerElement mqconfig)
        {
            MessageQueueBrokerElement broker = mqconfig.Broker ?? new MessageQueueBrokerElement();
            MessageQueueHostnameElement hostname = broker.HostName ?? new MessageQueueHostnameElement();

            var str = new StringBuilder();
            str.Append(broker.UserName);
            str.Append("@");
            str.Append(hostname.ResultingHostname);
            str.Append(":");
            str.Append(broker.Port);
            str.Append(broker.VirtualHost);
            return str.ToString();
        }

    }
}
