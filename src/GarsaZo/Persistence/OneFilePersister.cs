/*
 * Keeps every key/value pair in one in-memory dictionary and saves the whole dictionary as one
 * JSON file. PersistType decides when the disk is touched: Clean and DirtyWrite reload the file
 * before each Read, and Clean and DirtyRead save the file after each Write. In any other mode the
 * buffer is only synced by explicit ReadAll and WriteAll calls.
 */
using System.IO;
using System.Text;
using UnityEngine;

namespace GarsaZo.Persistence
{
	/*
	Saves to an file
	*/
	public class OneFilePersister : AbstractFilePersisterComponent, IPersister
	{
		[Tooltip("path to the save file, filename inclusive")]
		[SerializeField]
		string relativePath = "Wyldfarer/SaveGames/data.json";

		Collections.SerializableStringStringDict dataBuffer = new Collections.SerializableStringStringDict();

        /*
         * Get a value from storage by key. 
         */
		public override string Read(string key)
		{
			if (PersistType == PersistTypes.Clean || PersistType == PersistTypes.DirtyWrite)
			{
				ReadAll ();
			}
			string value;
			// A missing key yields an empty string, the same as a stored empty value.
			return dataBuffer.TryGetValue(key, out value) ? value : string.Empty;
		}
		/*
         * Write a key,value pair to storage.
         */ 
		public override void Write(string key, string value)
		{
			dataBuffer[key] = value;
            
			if (PersistType == PersistTypes.Clean || PersistType == PersistTypes.DirtyRead)
			{
				WriteAll ();
			}
		}

		//writes all key value pairs to file
		public override void WriteAll()
		{
			string path = BasePath() + "/" + relativePath;
			CreatePathIfNotExist (path);


			string json = JsonUtility.ToJson (dataBuffer, true);

			StreamWriter writer = new StreamWriter (path, false, Encoding.Default);
			using (writer)  //Read
			{
				writer.Write (json);
				writer.Close ();
			}
				
		}

		public override void ReadAll()
		{
			string path = BasePath() + "/" + relativePath;

			CreatePathIfNotExist (path);

			if (File.Exists (path)) {

				StreamReader reader = new StreamReader (path, Encoding.Default);
				using (reader)  //Read
				{
					string json = reader.ReadToEnd();
					if (!string.IsNullOrEmpty(json)) {
                        // An empty or absent file keeps the current buffer; otherwise the buffer
                        // is replaced wholesale, dropping keys written but not yet saved.
                        dataBuffer = JsonUtility.FromJson<Collections.SerializableStringStringDict> (json);
					}
					reader.Close ();
				}
			}


		}
	}
}
