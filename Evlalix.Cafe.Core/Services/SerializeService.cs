/*
 * Converts objects to DataContractSerializer XML held in a UTF-8 string and back. Both directions
 * build the serializer from typeof(T), so the same T must be used to write and to read a value.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Evlalix.Cafe.Core.Services
{
    public class SerializeService
    {
        public static string SerializeEntity<T>(T source)
        {
            var ser = new DataContractSerializer(typeof(T));

            using (MemoryStream memoryStream = new MemoryStream())
            {
                ser.WriteObject(memoryStream, source);

                // The serializer writes bytes to the stream, which are then decoded as UTF-8 to
                // return the XML as a string.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        public static T DeSerializeEntity<T>(string xml)
        {
            var deser = new DataContractSerializer(typeof(T));

            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // The cast fails if the XML describes a type other than T.
                return (T)deser.ReadObject(memoryStream);
            }
        }
    }
}
