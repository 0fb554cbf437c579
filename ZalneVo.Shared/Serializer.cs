/*
 * Turns any [Serializable] object graph into a BinaryFormatter byte array, built in a MemoryStream
 * that is disposed afterwards.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalneVo.Shared
{
    /// <summary>
    /// Binary form of the queue's messages.
    /// </summary>
    public static class Serializer
    {
        public static byte[] SerialiseIntoBinary(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }
    }
}
