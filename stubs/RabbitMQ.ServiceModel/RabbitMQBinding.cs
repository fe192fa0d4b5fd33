// Stand-in for RabbitMQ.ServiceModel's WCF binding (no registry serves it). It takes the broker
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
            Transport = new RabbitMQTransportBindingElement { MaxReceivedMessageSize = maxMessageSize };
        }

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
