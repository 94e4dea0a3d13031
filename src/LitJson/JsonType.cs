/*
 * Kinds of JSON value; None, the zero value, marks an unset node.
 */
namespace LitJson
{
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }
}
