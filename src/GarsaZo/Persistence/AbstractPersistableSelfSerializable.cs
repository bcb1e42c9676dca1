/*
 * Stores a self-serializing object under a key through an IPersister: Write serializes and hands
 * the string over, and Read fetches the string and deserializes it, returning null for a missing
 * or empty entry.
 */
using System;

namespace GarsaZo.Persistence
{
	[Serializable]
	public abstract class AbstractPersistableSelfSerializable<TSerializer> : AbstractSelfSerializable<TSerializer> where TSerializer : ISerializer, new()
	{
		static public object Read(IPersister persister, string key)
		{
			string serializedData = persister.Read(key);
			return string.IsNullOrEmpty(serializedData) ? null : Deserialize(serializedData);
		}

		public void Write(IPersister persister, string key)
		{
			persister.Write(key, Serialize());
		}
	}
}
