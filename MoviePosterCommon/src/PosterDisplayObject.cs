/*
 * Describes one item shown on the poster display: its titles, rating, runtime, trailer, studio and
 * artwork URLs. Most setters are internal, so the constructors here fill the object. The movie
 * constructor makes further synchronous TMDb calls, for the US certification and the trailer list.
 * The two-argument constructor runs it first and then copies the ExtraArtObject URLs. Errors
 * inside the TV and movie constructors are swallowed, so any field after the failing step keeps
 * its default. Dispose passes the poster and fanart images to ImageGetter.DisposeImage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using WatTmdb.V3;


namespace MoviePosterCommon
{
    public enum PosterDisplayHeader
    {
        undefined,
        nowPlaying,
        comingSoon,
        welcome,
        none
    }

    public enum PosterDisplayMediaType
    {
        movie,
        audio,
        video,
        movie3d,
        game,
        other
    }

    public enum PosterDisplayTrailerType
    {
        local,
        youTube,
        none
    }


    public class PosterDisplayObject : IDisposable
    {
        /// <summary>
        /// A client is created for every instance, including ones built with the parameterless
        /// constructor. Only the movie constructor uses it, to fetch trailers.
        /// </summary>
        private WatTmdb.V3.Tmdb tmdb = new Tmdb(APIKeys.tmdbkey, "en");
        public PosterDisplayHeader header { get; set; }
        public PosterDisplayHeader userHeader { get; set; }
        public PosterDisplayMediaType type { get; internal set; }
        public BitmapImage poster { get; internal set; }
        public BitmapImage fanartImage { get; internal set; }
        public List<BitmapImage> posterList { get; internal set; }
        public List<BitmapImage> fanartList { get; internal set; }
        public PosterDisplayTrailerType trailerType { get; internal set; }
        public string filename { get; internal set; }
        public string title { get; internal set; }
        public string tagline { get; internal set; }
        public string mpaaRating { get; internal set; }
        public double aspectRatio { get; internal set; }
        public string studio { get; internal set; }
        public string audioCodec { get; internal set; }
        public int audioChanels { get; internal set; }
        public string videoCodec { get; internal set; }
        public double totalTime { get; internal set; }
        public string runtime { get; internal set; }
        public string country { get; internal set; }
        public int year { get; internal set; }
        public DateTime released { get; internal set; }
        public string trailerURL { get; set; }
        public string resolution { get; internal set; }
        public string imdbid { get; internal set; }
        public string thumbnail { get; set; }
        public string genre { get; internal set; }
        public string plot { get; internal set; }    
        public string plotOutline { get; internal set; }
        public string motionPosterPath { get; internal set; }
        public string discImage { get; internal set; }
        public string background { get; internal set; }
        public string logo { get; internal set; }
        public string banner { get; internal set; }

        public bool ShowMotionPoster { get; internal set; }

        public string RTcriticRating { get; internal set; }
        public string RTaudienceRating { get; internal set; }
        public string RTcriticScore { get; internal set; }
        public string RTaudienceScore { get; internal set; }
        public double userRating { get; internal set; }

        public PosterDisplayObject()
        {
        }


        /// <summary>
        /// Fills a subset of fields from a TMDb TV record. type stays movie, header is comingSoon
        /// and tagline repeats the name. imdbid holds the TMDb numeric id as text, e.g. id 1399
        /// becomes "1399". studio is the first network name in lower case, and stays null when
        /// there are no networks.
        /// </summary>
        public PosterDisplayObject(TmdbTv tv)
        {
            this.type = PosterDisplayMediaType.movie;
            this.header = PosterDisplayHeader.comingSoon;
            try
            {
                title = tv.name == null ? "" : tv.name;
                tagline = tv.name == null ? "" : tv.name;
                aspectRatio = 0.0;
                audioCodec = "";
                audioChanels = 0;
                videoCodec = "";
                totalTime = 0.0;
                motionPosterPath = "";
                ShowMotionPoster = false;
                resolution = "0";

                imdbid = Convert.ToString(tv.id);
                thumbnail = tv.poster_path == null ? "" : tv.poster_path;

                if (tv.networks.Count > 0)
                {
                    studio = tv.networks[0].name.ToLower();

                }
            }
            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// The movie constructor runs first. This body has no try, so extra must not be null.
        /// </summary>
        public PosterDisplayObject(WatTmdb.V3.TmdbMovie movie, ExtraArtObject extra) : this(movie)
        {
            this.background = extra.backgroundImage;
            this.banner = extra.bannerImage;
            this.logo = extra.logo;
        }

        /// <summary>
        /// Creates its own TMDb client and scans every release country. Each "US" entry overwrites
        /// the result, so the last one wins. No US entry, or any exception, gives "".
        /// </summary>
        public static string getMovieRating(WatTmdb.V3.TmdbMovie movie)
        {
            string mpaaRating = "";
            try
            {
                Tmdb tmdb = new Tmdb(APIKeys.tmdbkey, "en");
                TmdbMovieReleases release = tmdb.GetMovieReleases(movie.id);
                if (release != null)
                {
                    foreach (ReleaseCountry releaseCountry in release.countries)
                    {
                        if (releaseCountry.iso_3166_1 == "US")
                        {
                            mpaaRating = releaseCountry.certification;
                        }
                    }
                }
            }
            catch
            {
            }
            return mpaaRating;
        }

        /// <summary>
        /// Makes two network requests, one for the rating and one for the trailers. A failure in
        /// either, or a null list on the movie, ends the try and leaves every field after it at its
        /// default.
        /// </summary>
        public PosterDisplayObject(WatTmdb.V3.TmdbMovie movie)
        {
            this.type = PosterDisplayMediaType.movie;
            this.header = PosterDisplayHeader.comingSoon;
            try
            {
                title = movie.title == null ? "" : movie.title;
                tagline = movie.tagline == null ? "" : movie.tagline;
                aspectRatio = 0.0;
                runtime = movie.runtime.ToString();
                audioCodec = "";
                audioChanels = 0;
                videoCodec = "";
                // This inner try lets a failed runtime conversion set totalTime to 0 without
                // ending the constructor.
                try
                {
                    totalTime = Convert.ToDouble(movie.runtime);
                }
                catch
                {
                    totalTime = 0;
                }
                
                motionPosterPath = "";
                ShowMotionPoster = false;
                resolution = "0";

                imdbid = movie.imdb_id == null ? "" : movie.imdb_id;
                thumbnail = movie.poster_path == null ? "" : movie.poster_path;

                System.ComponentModel.DateTimeConverter converter = new System.ComponentModel.DateTimeConverter();
                mpaaRating = PosterDisplayObject.getMovieRating(movie);

                // Picks a trailer by name: the first YouTube entry by default, then the first
                // whose name contains "official", else the first containing "trailer", both
                // case-insensitive. For ["Teaser", "Trailer 2", "Official Trailer"], the default
                // Teaser is replaced by Official Trailer, and the second loop then changes
                // nothing.
                TmdbMovieTrailers trailers = tmdb.GetMovieTrailers(movie.id, "en");
                if (trailers.youtube.Count > 0)
                {
                    trailerURL = trailers.youtube[0].source;
                    // One flag is shared by both loops, so the first match wins and a match for
                    // "official" also blocks the "trailer" search.
                    bool trailerfound = false;
                    foreach (Youtube trailer in trailers.youtube)
                    {
                        if ((trailerfound == false) && trailer.name.ToLower().Contains("official"))
                        {
                            trailerURL = trailer.source;
                            trailerfound = true;
                        }
                    }
                    foreach (Youtube trailer in trailers.youtube)
                    {
                        if ((trailerfound == false) && trailer.name.ToLower().Contains("trailer"))
                        {
                            trailerURL = trailer.source;
                            trailerfound = true;
                        }
                    }
                }



                if (movie.production_companies.Count > 0)
                {
                    // Keeps only the first production company, in lower case.
                    studio = movie.production_companies[0].name.ToLower();

                }
                if (movie.genres.Count > 0)
                {
                    genre = movie.genres[0].name;
                }
                if (!string.IsNullOrEmpty(movie.release_date))
                {
                    // Only the year is kept; no date leaves year at 0. A value the converter
                    // cannot parse throws and ends the constructor, leaving year at 0.
                    year = ((DateTime)converter.ConvertFromString(movie.release_date)).Year;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns true for every object.
        /// </summary>
        public bool isPlaying()
        {
            return true;
        }


        /// <summary>
        /// Releases the two displayed images through ImageGetter. Nothing is done with the lists or
        /// the TMDb client.
        /// </summary>
        public void Dispose()
        {
            ImageGetter.DisposeImage(this.fanartImage);
            ImageGetter.DisposeImage(this.poster);
        }
    }
}
