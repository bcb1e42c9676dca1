/*
 * Named float store; Get comes in two forms, one returning the value and one reporting success
 * with an out parameter.
 */
namespace GarsaZo.Generals.PropertyObject.Interfaces
{
    public interface IPropertyObject
    {
        bool Exist(string name, bool autoAdd = false);
        bool ClearAll();
        bool Add(string name, float value, bool isModable = false);
        bool Del(string name);
        bool Mod(string name, float newValue, bool set = false);
        float Get(string name);
        bool Get(string name, out float value);
    }
}
