using UnityEngine;

namespace GarsaZo.Persistence
{
    /*
	* Serializes an Screne to an JSON Format.
	* 
	* */
	public class JSonSerializer<T>  : ISerializer
	{

		bool prettyPrint = true;

		/*
		* serializes this object to return a serialized String.
		* 
		* */
		public string Serialize(object serializableObject)
		{
			if (serializableObject is IKSSerializationCallbackReceiver)
				(serializableObject as IKSSerializationCallbackReceiver).OnBeforeSerialize();
			return JsonUtility.ToJson(serializableObject, prettyPrint);
		}

        /*
        * deserializes serialized data to return a deserialized object.
        * */

        public object Deserialize(string serializedData)
		{
			T deserialized = JsonUtility.FromJson<T>(serializedData);
			if (deserialized is IKSSerializationCallbackReceiver)
				(deserialized as IKSSerializationCallbackReceiver).OnAfterDeserialize();
			return deserialized;
		}

		public void Deserialize(string serializedData, T serializedObject) {
			JsonUtility.FromJsonOverwrite(serializedData, serializedObject);
			if (serializedObject is IKSSerializationCallbackReceiver)
				(serializedObject as IKSSerializationCallbackReceiver).OnAfterDeserialize();
		}


		//construct time setter just to show this can be done
		public bool PrettyPrint { set { prettyPrint = value; } }


	}
}
