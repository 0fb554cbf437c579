/*
 * Round-trips objects through DataContractSerializer as UTF-8 XML text. Deserializing must use the
 * same T that was serialized, because the serializer checks the root element against that type.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
namespace ZalneVo.Ofd.Services
{
    public class XMLHelper
    {
        public static string SerializeEntity<T>(T source)
        {
            using (MemoryStream memStm = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(memStm, source);
                return Encoding.UTF8.GetString(memStm.ToArray());
            }
        }
        public static T DeSerializeEntity<T>(string xml)
        {
            using (MemoryStream memStm = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                var serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(memStm);
            }
        }
    }
}
