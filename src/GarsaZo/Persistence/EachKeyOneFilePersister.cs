/*
 * Stores each key as its own UTF-8 text file whose path is the base path, a relative folder, the
 * key and a file ending. Read and Write go to disk on every call, so there is no buffer and
 * WriteAll and ReadAll do nothing. Read returns an empty string when the file is absent, so
 * callers cannot tell a missing key from an empty value.
 */
using GarsaZo.ThreadStuff;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace GarsaZo.Persistence
{
	/*
	 * Save Game that uses one file for each key.
	 * 
	 * */
	public class EachKeyOneFilePersister : AbstractFilePersisterComponent, IPersister
	{
		[SerializeField]
		UnityEvent StartWrite;

		[SerializeField]
		UnityEvent EndWrite;

	

		[SerializeField]
		string relativePath = "Wyldfarer/SaveGames/";
		[SerializeField]
		string fileEnding = ".xml";

        /*
         * Get a value from storage by key. 
         */
		public override string Read(string key)
		{
			// Example: key "slot1" gives BasePath()/ + relativePath + "slot1.xml"; relativePath
			// must end in a slash, since none is added before the key.
			string path = BasePath() + "/" + relativePath + key + fileEnding;
			CreatePathIfNotExist(path);

			if (File.Exists(path))
			{
				string file;
				using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
				{
					file = sr.ReadToEnd();
					sr.Close();
				}
				if (file != null)
				{
					return file;
				}
			}

            return string.Empty;
        }

        /*
         * Write a key,value pair to storage.
         */
		public override void Write(string key, string value)
		{
			string path = BasePath() + "/" + relativePath + key + fileEnding;
			CreatePathIfNotExist(path);

			WriteValueToPath(path, value);
		}

        //No use, we have no data buffer
        public override void WriteAll()
        {
            
        }

        //No use, we have no data buffer
        public override void ReadAll()
        {
            
        }


		[ContextMenu("WriteMiliausen")]
		public void WriteMiliausen()
		{
			string s = new string('f', 200000000);
            Write("miliausen", s);
		}
		
        IEnumerator WriteCoroutine(string path, string value)
        {
			StartWrite.Invoke();
            yield return new WaitForAction<string, string>(WriteValueToPath, path, value);
            EndWrite.Invoke();
            yield break;
        }

        private void WriteValueToPath(string path, string value)
        {
            // Passing false opens the file for overwrite, so each write replaces the whole earlier
            // value.
            using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
            {
                sw.Write(value);
                sw.Close();
            }
        }
	}
}
