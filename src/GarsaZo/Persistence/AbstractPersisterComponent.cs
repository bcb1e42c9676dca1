/*
 * A MonoBehaviour base for persisters: subclasses supply keyed string reads and writes plus
 * ReadAll and WriteAll, and an inspector-set PersistTypes value is exposed as a property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarsaZo.Persistence
{
	public abstract class AbstractPersisterComponent : MonoBehaviour, IPersister
	{
		[SerializeField]
		PersistTypes persistType;

		public PersistTypes PersistType { get { return persistType; } set { persistType = value; } }

		public abstract string Read(string key);
		public abstract void Write(string key, string value);
		public abstract void ReadAll();
		public abstract void WriteAll();

		/// <summary>
		/// Forwards the pair to the subclass's Write.
		/// </summary>
		public void Write(KeyValuePair<string, string> keyValuePair)
		{
			Write(keyValuePair.Key, keyValuePair.Value);
		}
	}
}
