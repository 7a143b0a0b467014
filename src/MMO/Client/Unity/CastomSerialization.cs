/*
 * Gives Photon a serialize/deserialize pair for one custom type using BinaryFormatter. Peer
 * registers the SItemInfo version of this class.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MMO.Client.Unity
{
    public static class CastomSerialization<T>
    {

        public static byte[] Serialize(object customobject)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The cast to T throws InvalidCastException when the object is not a T, so only
                // values of the registered type get through.
                binaryFormatter.Serialize(memoryStream, (T)customobject);
                return memoryStream.GetBuffer();
            }
        }

        public static object Deserialize(byte[] customobject)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (MemoryStream memoryStream = new MemoryStream(customobject))
            {
                // T is not used here; the result is whatever type the bytes describe, and the
                // caller has to cast it.
                return binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
