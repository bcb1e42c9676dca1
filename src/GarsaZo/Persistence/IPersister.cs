/*
 * String key-value storage with single and bulk reads and writes; PersistType is write-only and
 * takes one of the four modes declared below.
 */
using System.Collections.Generic;

namespace GarsaZo.Persistence
{
    public interface IPersister
    {
        void Write(string key, string value);
        void Write(KeyValuePair<string, string> keyValuePair);
        string Read(string key);
        void ReadAll();
        void WriteAll();
        PersistTypes PersistType { set; }
    }

    public enum PersistTypes
    {
        Dirty,
        DirtyRead,
        DirtyWrite,
        Clean
    }
}
