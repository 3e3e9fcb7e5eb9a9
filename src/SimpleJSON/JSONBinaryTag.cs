/*
 * The tag byte that starts each container in the binary form written by Serialize: Array and
 * Class.
 */
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2
    }
}
