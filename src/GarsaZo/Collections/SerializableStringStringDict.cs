/*
 * Lets Unity serialize a string-to-string Dictionary by mirroring it into two parallel lists:
 * before serialization the keys and values are copied out in matching order, and after
 * deserialization the dictionary is rebuilt from them pair by pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarsaZo.Collections
{
	[Serializable]
	public class SerializableStringStringDict : ISerializationCallbackReceiver
	{
		[SerializeField]
		List<string> keys = new List<string>();
		[SerializeField]
		List<string> values = new List<string>();

		Dictionary<string, string> dict = new Dictionary<string, string>();

		public string this[string key]
		{
			get { return dict[key]; }
			set { dict[key] = value; }
		}

		public bool TryGetValue(string key, out string value)
		{
			return dict.TryGetValue(key, out value);
		}

		public void OnBeforeSerialize()
		{
			keys = new List<string>(dict.Keys);
			values = new List<string>(dict.Values);
		}

		public void OnAfterDeserialize()
		{
			dict = new Dictionary<string, string>();
			for (int i = 0; i < keys.Count; i++)
			{
				// With a duplicate key in the lists, the later pair wins.
				dict[keys[i]] = values[i];
			}
		}
	}
}
