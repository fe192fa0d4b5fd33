/*
 * Adapts the prefixed protobuf extensions to ISerializer, so each value is written and read
 * uncompressed with a length prefix on the caller's stream.
 */
using System.IO;
using CSharpTest.Net.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    public class ProtoSerializer<T> : ISerializer<T>
    {
        public T ReadFrom(Stream stream)
        {
            return stream.FromPrefixedProto<T>();
        }

        public void WriteTo(T value, Stream stream)
        {
            value.ToPrefixedProto(stream);
        }
    }
}
