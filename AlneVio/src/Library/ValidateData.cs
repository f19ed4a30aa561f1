/*
 * Declares an empty class with no members in this namespace.
 */
namespace AlneVio.Library
{
    public class ValidateData
    {
    }
}
