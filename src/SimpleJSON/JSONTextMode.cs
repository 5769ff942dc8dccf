/*
 * Output formatting choice for JSON text; Compact is the zero default.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
