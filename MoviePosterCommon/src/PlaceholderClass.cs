/*
 * Declares an empty public class with no members or behaviour.
 */
namespace MoviePosterCommon
{
    public class PlaceholderClass
    {
    }
}
