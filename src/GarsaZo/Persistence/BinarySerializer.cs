using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GarsaZo.Persistence
{
    /*
* Serializes an object in a way, that it is not readbale for an human, to protect data.
* */
    public class BinarySerializer : ISerializer
    {

        BinaryFormatter binFormatter = new BinaryFormatter { Binder = new SaveTypeBinder() };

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

        /*
         * Lets the formatter make only this assembly's types, primitives, strings and lists or arrays of them,
         * so that serialized data cannot name any other type.
         * */
        class SaveTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsSaveType(type))
                    throw new SerializationException("Type not allowed in serialized data: " + typeName);
                return type;
            }

            static bool IsSaveType(Type type)
            {
                if (type.IsArray)
                    return IsSaveType(type.GetElementType());
                if (type.IsGenericType && !Array.TrueForAll(type.GetGenericArguments(), IsSaveType))
                    return false;
                return type.Assembly == typeof(BinarySerializer).Assembly || type.IsPrimitive || type == typeof(string)
                    || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
            }
        }

    }

    
}
