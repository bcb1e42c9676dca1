using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GarsaZo.Persistence
{
    /*
* Serializes an object in a way, that it is not readbale for an human, to protect data.
* */
    public class BinarySerializer : ISerializer
    {

        BinaryFormatter binFormatter = new BinaryFormatter();

        /*
        * serializes this object to return a serialized String
        * 
        * */
        public string Serialize(object serializableObject)
        {
			if (serializableObject is IKSSerializationCallbackReceiver)
				(serializableObject as IKSSerializationCallbackReceiver).OnBeforeSerialize();

            using (MemoryStream ms = new MemoryStream())
            {
                binFormatter.Serialize(ms, serializableObject);
                return System.Convert.ToBase64String(ms.ToArray());
            }
        }


        /*
         * deserializes serialized data to return a deserialized object.
         * */
        public object Deserialize(string serializedData)
        {
            if (string.IsNullOrEmpty(serializedData))
                return null;

            var data = System.Convert.FromBase64String(serializedData);

			object deserialized;

            using (MemoryStream ms = new MemoryStream(data))
            {
                deserialized = binFormatter.Deserialize(ms);
            }

			if (deserialized is IKSSerializationCallbackReceiver)
				(deserialized as IKSSerializationCallbackReceiver).OnAfterDeserialize();
			return deserialized;
        }

    }

    
}
