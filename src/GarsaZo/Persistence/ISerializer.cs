/*
 * Converts objects to strings and back; Deserialize returns an untyped object.
 */
namespace GarsaZo.Persistence
{
    public interface ISerializer
    {
        string Serialize(object serializableObject);
        object Deserialize(string serializedData);
    }
}
