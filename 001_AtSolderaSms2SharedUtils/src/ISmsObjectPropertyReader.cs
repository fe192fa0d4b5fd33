/*
 * Contract for reading property values out of an XML document by path: as typed sequences, as one
 * value with a fallback, or all as strings.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace At.Soldera.Sms2.Shared.Utils
{
    public interface ISmsObjectPropertyReader
    {
        IEnumerable<T> GetPropertyValues<T>(XDocument xmlTree, string path);

        T GetPropertyValueOrDefault<T>(XDocument xmlTree, string path, T defaultValue);
        Dictionary<string, string> GetAllPropertyValues(XDocument xmlTree);
    }
}
