// Stand-in for the TMDB v3 client library: a small client written from its callers in
// MoviePosterCommon, with only the calls and fields that they use. It sends real HTTP
// requests to the TMDB v3 API and reads the JSON with Newtonsoft.Json.
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace WatTmdb.V3
{
    public class Tmdb
    {
        private string apiKey;
        private string language;

        public Tmdb(string apiKey, string language)
        {
            this.apiKey = apiKey;
            this.language = language;
        }

        public TmdbMovie GetMovieByIMDB(string imdbId, string language)
        {
            return get<TmdbMovie>("movie/" + imdbId, language);
        }

        public TmdbConfiguration GetConfiguration()
        {
            return get<TmdbConfiguration>("configuration", language);
        }

        public TmdbMovieReleases GetMovieReleases(int movieId)
        {
            return get<TmdbMovieReleases>("movie/" + movieId + "/releases", language);
        }

        public TmdbMovieTrailers GetMovieTrailers(int movieId, string language)
        {
            return get<TmdbMovieTrailers>("movie/" + movieId + "/trailers", language);
        }

        /// <summary>
        /// A failed request or an unreadable answer gives null, which every caller checks for or
        /// catches.
        /// </summary>
        private T get<T>(string path, string language) where T : class
        {
            try
            {
                string url = "http://api.themoviedb.org/3/" + path + "?api_key=" + apiKey;
                if (!string.IsNullOrEmpty(language))
                {
                    url += "&language=" + language;
                }
                string json = new WebClient().DownloadString(url);
                return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (WebException)
            {
                return null;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class TmdbMovie
    {
        public int id { get; set; }
        public string imdb_id { get; set; }
        public string title { get; set; }
        public string tagline { get; set; }
        public int runtime { get; set; }
        public string poster_path { get; set; }
        public string backdrop_path { get; set; }
        public string release_date { get; set; }
        public List<ProductionCompany> production_companies { get; set; } = new List<ProductionCompany>();
        public List<MovieGenre> genres { get; set; } = new List<MovieGenre>();
    }

    public class ProductionCompany
    {
        public string name { get; set; }
    }

    public class MovieGenre
    {
        public string name { get; set; }
    }

    public class TmdbTv
    {
        public int id { get; set; }
        public string name { get; set; }
        public string poster_path { get; set; }
        public List<Network> networks { get; set; } = new List<Network>();
    }

    public class Network
    {
        public string name { get; set; }
    }

    public class TmdbConfiguration
    {
        public ConfigImageTypes images { get; set; }
    }

    public class ConfigImageTypes
    {
        public string base_url { get; set; }
    }

    public class TmdbMovieReleases
    {
        public List<ReleaseCountry> countries { get; set; } = new List<ReleaseCountry>();
    }

    public class ReleaseCountry
    {
        public string iso_3166_1 { get; set; }
        public string certification { get; set; }
    }

    public class TmdbMovieTrailers
    {
        public List<Youtube> youtube { get; set; } = new List<Youtube>();
    }

    public class Youtube
    {
        public string name { get; set; }
        public string source { get; set; }
    }
}
