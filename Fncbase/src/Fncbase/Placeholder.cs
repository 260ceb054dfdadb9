/*
 * Declares an empty public class with no members.
 */
namespace Fncbase
{
    public class Placeholder
    {
    }
}
