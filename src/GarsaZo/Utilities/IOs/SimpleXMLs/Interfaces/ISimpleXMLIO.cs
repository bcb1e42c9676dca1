/*
 * XML helpers to create, save and load documents by path and name and to add, read or change keyed
 * values; ref lets Load and the edits replace the caller's document.
 */
using System.Xml;

namespace GarsaZo.Utilities.IOs.SimpleXMLs.Interfaces
{
    public interface ISimpleXMLIO
    {
        XmlDocument Create();
        bool Save(XmlDocument xml, string path, string name);
        bool Load(ref XmlDocument xml, string path, string name);
        bool AddValue(ref XmlDocument xml, string key, string value);
        T GetValue<T>(XmlDocument xml, string key);
        bool ModValue(ref XmlDocument xml, string key, string value);
    }
}
