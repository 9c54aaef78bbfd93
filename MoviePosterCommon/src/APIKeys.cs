/*
 * Shared static API keys for TMDb, Rotten Tomatoes and fanart.tv, read by client constructors.
 */
namespace MoviePosterCommon
{
    public struct APIKeys
    {
        public static string tmdbkey = "YOUR_TMDB_API_KEY";
        public static string rottenTomatoeskey = "YOUR_ROTTEN_TOMATOES_API_KEY";
        public static string fanartTVkey = "YOUR_FANARTTV_API_KEY";
    }
}
