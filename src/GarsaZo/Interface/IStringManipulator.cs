/*
 * Internal by default; it maps one input string to an output string.
 */
namespace GarsaZo.Interface
{
    interface IStringManipulator
    {
        string ManipulateString(string inputString);
    }
}
