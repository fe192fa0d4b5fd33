// Stand-in for CSharpTest.Net's serializer interface (no registry serves the library).
using System.IO;

namespace CSharpTest.Net.Serialization
{
    public interface ISerializer<T>
    {
        T ReadFrom(Stream stream);

        void WriteTo(T value, Stream stream);
    }
}
