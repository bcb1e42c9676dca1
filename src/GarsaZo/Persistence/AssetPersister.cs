/*
 * Read-only persister backed by a TextAsset: every key reads the same asset text, or an empty
 * string when none is assigned, while Write, WriteAll and ReadAll do nothing.
 */
namespace GarsaZo.Persistence
{
    using UnityEngine;


    public class AssetPersister : AbstractPersisterComponent, IPersister
    {
        [SerializeField]
        private TextAsset                       savegame;

        public override string Read(string key)
        {
            if (savegame == null)
            {
                return string.Empty;
            }

            return savegame.text;
        }

        public override void Write(string key, string value)
        {  }

        public override void WriteAll()
        {  }

        public override void ReadAll()
        {  }
    }
}
