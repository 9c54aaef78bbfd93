/*
 * Plain data classes hold the artwork that Client parses from the fan-art web service. TVData and
 * MovieData carry identifiers, a name or title, and one list per artwork kind. Each list element
 * derives from fanartBase, which holds the id, url, language, like count and preview url that
 * every image shares. A few subclasses add fields of their own: a season for the two season kinds,
 * and a disc number and disc type for MovieDisc. The constructors set every string to empty and
 * every list to a new empty list, so a freshly built object has no null members.
 */
using System.Collections.Generic;

namespace fanartTV
{
    /// <summary>
    /// Client.getTVData sets the name and tvdb id and adds to the background, HD logo, clear logo
    /// and banner lists, at most one image each.
    /// </summary>
    public class TVData
    {
        public string thetvdb_id { get; set; }
        public string name { get; set; }
        public List<ClearLogo> clearLogo { get; set; }
        public List<HDTVLogo> hdtvlogo { get; set; }
        public List<HDClearArt> HDClearArt { get; set; }
        public List<CharacterArt> CharacterArt { get; set; }
        public List<TVPoster> TVPoster { get; set; }
        public List<ClearArt> ClearArt { get; set; }
        public List<SeasonThumb> SeasonThumb { get; set; }
        public List<SeasonBanner> SeasonBanner { get; set; }
        public List<ShowBackground> ShowBackground { get; set; }
        public List<TvThumb> TvThumb { get; set; }
        public List<TVBanner> TVBanner { get; set; }
        public List<SeasonPoster> SeasonPoster { get; set; }
        /// <summary>
        /// Because every member starts non-null here, a parse that stops partway still hands back
        /// lists that can be enumerated. Only the fields the parser actually reached are
        /// overwritten.
        /// </summary>
        public TVData()
        {
            thetvdb_id = "";
            name = "";
            clearLogo = new List<ClearLogo>();
            hdtvlogo = new List<HDTVLogo>();
            HDClearArt = new List<HDClearArt>();
            CharacterArt = new List<CharacterArt>();
            TVPoster = new List<TVPoster>();
            ClearArt = new List<ClearArt>();
            SeasonThumb = new List<SeasonThumb>();
            SeasonBanner = new List<SeasonBanner>();
            ShowBackground = new List<ShowBackground>();
            TvThumb = new List<TvThumb>();
            TVBanner = new List<TVBanner>();
            SeasonPoster = new List<SeasonPoster>();
        
        }
    }

    /// <summary>
    /// Every value is kept as the string cast from the JSON entry, likes included. previewUrl is
    /// never read from JSON; Client derives it from url.
    /// </summary>
    public class fanartBase
    {
        public string id { get; set; }
        public string url { get; set; }
        public string lang { get; set; }
        /// <summary>
        /// Stored as text, not as a number.
        /// </summary>
        public string likes { get; set; }
        public string previewUrl { get; set; }


    }
    public class ClearLogo : fanartBase { }
    public class HDTVLogo : fanartBase { }
    public class HDClearArt : fanartBase { }
    public class CharacterArt : fanartBase { }
    public class TVPoster : fanartBase { }
    public class ClearArt : fanartBase { }
    public class SeasonThumb : fanartBase { }
    /// <summary>
    /// season is a plain public field, unlike the properties it inherits from fanartBase.
    /// </summary>
    public class SeasonBanner : fanartBase { public string season; }
    public class ShowBackground : fanartBase { }
    public class TvThumb : fanartBase { }
    public class TVBanner : fanartBase { }
    public class SeasonPoster : fanartBase { public string season; }

    /// <summary>
    /// Client.getMovieData fills title from the name of the response's first property, not from a
    /// title field in the JSON.
    /// </summary>
    public class MovieData
    {
        public string imdb_id { get; set; }
        public string tmdb_id { get; set; }
        public string title { get; set; }
        public List<MovieDisc> movieDiscs { get; set; }
        public List<MovieLogo> movieLogos { get; set; }
        public List<HDMovieLogo> HDMovieLogos { get; set; }
        public List<HDMovieClearArt> HDMovieClearArt { get; set; }
        public List<MovieBackground> MovieBackground { get; set; }
        public List<MovieThumb> MovieThumb { get; set; }
        public List<MovieBanner> MovieBanner { get; set; }
        public List<MovieArt> MovieArt { get; set; }
        /// <summary>
        /// Same non-null starting state as TVData, so a failed download returns empty strings and
        /// empty lists.
        /// </summary>
        public MovieData()
        {
            imdb_id = "";
            tmdb_id = "";
            title = "";
            movieDiscs = new List<MovieDisc>();
            movieLogos = new List<MovieLogo>();
            HDMovieLogos = new List<HDMovieLogo>();
            HDMovieClearArt = new List<HDMovieClearArt>();
            MovieBackground = new List<MovieBackground>();
            MovieThumb = new List<MovieThumb>();
            MovieBanner = new List<MovieBanner>();
            MovieArt = new List<MovieArt>();
        }
    }
    /// <summary>
    /// Client fills this kind inline rather than through getFanartbase, because it also needs disc
    /// and disc_type.
    /// </summary>
    public class MovieDisc : fanartBase
    {
        public string disc { get; set; }
        public string disc_type { get; set; }
    }
    public class MovieLogo : fanartBase { }
    public class HDMovieLogo : fanartBase { }
    public class HDMovieClearArt : fanartBase { }
    public class MovieBackground : fanartBase { }
    public class MovieThumb : fanartBase { }
    public class MovieBanner : fanartBase { }
    public class MovieArt : fanartBase { }
}
