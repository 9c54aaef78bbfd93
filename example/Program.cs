using System;
using fanartTV;
using MoviePosterCommon;
using WatTmdb.V3;

namespace Example
{
    /// <summary>
    /// Prints what the two libraries find for each id on the command line: a film for an IMDb id
    /// ("tt..."), the artwork lists of a TV show for any other id.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string id in args)
            {
                Console.WriteLine("== " + id);
                if (id.StartsWith("tt"))
                {
                    // A film that TMDB does not hold gives null, and the poster keeps empty fields.
                    TmdbMovie movie = new Tmdb(APIKeys.tmdbkey, "en").GetMovieByIMDB(id, "en");
                    PosterDisplayObject poster = new PosterDisplayObject(movie, ImageGetter.getExtraMovieArt(id));
                    Console.WriteLine("Title:      " + poster.title);
                    Console.WriteLine("Tagline:    " + poster.tagline);
                    Console.WriteLine("Runtime:    " + poster.runtime);
                    Console.WriteLine("Year:       " + poster.year);
                    Console.WriteLine("Rating:     " + poster.mpaaRating + " " + ImageGetter.getMpaaImageFile(poster.mpaaRating, "mpaa"));
                    Console.WriteLine("Studio:     " + poster.studio);
                    Console.WriteLine("Genre:      " + poster.genre);
                    Console.WriteLine("Trailer:    " + poster.trailerURL);
                    Console.WriteLine("Background: " + poster.background);
                    Console.WriteLine("Banner:     " + poster.banner);
                    Console.WriteLine("Logo:       " + poster.logo);
                }
                else
                {
                    TVData tv = new Client(APIKeys.fanartTVkey).getTVData(id, fanartTV.Type.all, Sort.mostPopular);
                    Console.WriteLine("Name:       " + tv.name);
                    tv.ShowBackground.ForEach(art => Console.WriteLine("Background: " + art.url));
                    tv.hdtvlogo.ForEach(art => Console.WriteLine("HD logo:    " + art.url));
                    tv.clearLogo.ForEach(art => Console.WriteLine("Clear logo: " + art.url));
                    tv.TVBanner.ForEach(art => Console.WriteLine("Banner:     " + art.url));
                }
            }
        }
    }
}
