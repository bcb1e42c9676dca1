/*
 * One static choice plus four dynamic ones named by value type.
 */
namespace Fungus
{
	 // Flags for static and dynamic method invokes.
	public enum InvokeType
    {
        Static,
        DynamicBoolean,
        DynamicInteger,
        DynamicFloat,
        DynamicString
    }
}
