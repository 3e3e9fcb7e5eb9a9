/*
 * The tag byte that starts every node in the binary form written by JSONNode.Serialize: Array and
 * Class for the containers, and one tag per kind of value node (quoted string, integer, other
 * number, true/false, null).
 */
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        NullValue = 7
    }
}
