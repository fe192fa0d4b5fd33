// Stand-in for RabbitMQ.ServiceModel's WCF binding (no registry serves it). It keeps the broker
// settings and builds its binding elements; a message broker is not rebuilt, so no channel opens.
using System;
using System.ServiceModel.Channels;
using RabbitMQ.Client;

namespace RabbitMQ.ServiceModel
{
    public sealed class RabbitMQBinding : Binding
    {
        private readonly TextMessageEncodingBindingElement encoding = new TextMessageEncodingBindingElement();

        public RabbitMQBinding(string hostname, int port, string username, string password, string virtualHost, long maxMessageSize, IProtocol protocol)
        {
            HostName = hostname;
            Port = port;
            Username = username;
            Password = password;
            VirtualHost = virtualHost;
            MaxMessageSize = maxMessageSize;
            BrokerProtocol = protocol;
            Transport = new RabbitMQTransportBindingElement { MaxReceivedMessageSize = maxMessageSize };
        }

        public string HostName { get; }
        public int Port { get; }
        public string Username { get; }
        public string Password { get; }
        public string VirtualHost { get; }
        public long MaxMessageSize { get; }
        public IProtocol BrokerProtocol { get; }
        public RabbitMQTransportBindingElement Transport { get; }

        public override string Scheme => Transport.Scheme;

        public override BindingElementCollection CreateBindingElements()
        {
            return new BindingElementCollection { encoding, Transport };
        }
    }

    public sealed class RabbitMQTransportBindingElement : TransportBindingElement
    {
        public RabbitMQTransportBindingElement()
        {
        }

        private RabbitMQTransportBindingElement(RabbitMQTransportBindingElement other) : base(other)
        {
        }

        public override string Scheme => "soap.amqp";

        public override BindingElement Clone()
        {
            return new RabbitMQTransportBindingElement(this);
        }
    }
}
