/*
 * Gives file-based persisters the persistent data folder and a way to create a file's parent
 * directories before writing.
 */
using System.IO;
using UnityEngine;

namespace GarsaZo.Persistence
{
	public abstract class AbstractFilePersisterComponent : AbstractPersisterComponent
	{
		protected string BasePath()
		{
			return Application.persistentDataPath;
		}

		protected void CreatePathIfNotExist(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
		}
	}
}
