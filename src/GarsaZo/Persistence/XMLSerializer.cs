/*
 * Turns objects of type T into XML text and back with one XmlSerializer per instance. It calls the
 * IKSSerializationCallbackReceiver hooks before serializing and after deserializing. Both
 * directions log errors instead of throwing. A failed Serialize returns an empty string, a failed
 * Deserialize returns null, and null or empty input returns default(T).
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace GarsaZo.Persistence
{
	/*
* Serializes an Screne to an XML Format.
* 
* */
	public class XMLSerializer<T> : ISerializer
    {

        /// <summary>
        /// Created once per instance from typeof(T); Serialize accepts any object, but the
        /// serializer is built for T.
        /// </summary>
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        /*
        * serializes this object to return a serialized String.
        * 
        * */
        public string Serialize(object serializableObject)
        {
			if (serializableObject is IKSSerializationCallbackReceiver)
				(serializableObject as IKSSerializationCallbackReceiver).OnBeforeSerialize();
			using (StringWriter textWriter = new StringWriter())
            {
                try
                {

                    xmlSerializer.Serialize(textWriter, serializableObject);
                    return textWriter.ToString();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message);
                    var err = "Object of type " + typeof(T).Name + " couldn´t be serialized. Check the object structure against XML serialization rules.";
                    Debug.LogError(err);
                    return string.Empty;

                }
            }
        }

        /*
        * deserializes serialized data to return a deserialized object.
        * */
        public object Deserialize(string serializedData)
        {
            if (string.IsNullOrEmpty(serializedData))
                return default(T);

            object deserializedObject = null;
            using (StringReader textReader = new StringReader(serializedData))
            {
				
				try
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					// Prohibiting DTDs and clearing the resolver stops the reader from processing
					// document type declarations or fetching external resources while parsing.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
					{
						deserializedObject = xmlSerializer.Deserialize(xmlReader);
					}
				}
				catch (System.Exception e)
				{
					Debug.LogError(e.Message);
					var err = "Object of type " + typeof(T).Name + " couldn´t be deserialized, delete corresponding SaveGame.\nSerialized Data:\n\"" + serializedData +"\"";
					Debug.LogError(err);
				}
				
            }
			// On failure deserializedObject stays null, so the callback is skipped and null is
			// returned.
			if (deserializedObject is IKSSerializationCallbackReceiver)
				(deserializedObject as IKSSerializationCallbackReceiver).OnAfterDeserialize();
			return deserializedObject;
        }
    }

}
