/*
 * Downloads artwork listings for a TV show or a movie from the fan-art web service over HTTP,
 * parses the JSON with Newtonsoft's JToken API, and copies selected images into TVData or
 * MovieData. For each artwork kind it walks that kind's array in order and keeps the first entry
 * whose language is English, so each filled list ends up with at most one image. The helper
 * getFanartbase copies the shared fields into any fanartBase subclass and derives the preview url.
 * Exceptions are caught rather than thrown to the caller, and each method returns whatever it had
 * filled before the failure.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace fanartTV
{
    /// <summary>
    /// Static string fields whose values go verbatim into the type segment of the movie request
    /// url.
    /// </summary>
    public struct Type
    {
        //http://docs.fanarttv.apiary.io/#reference/0/movie-images/movie-image-list
        public static string all = "all";
        public static string movielogo = "movielogo";
        public static string movieart = "movieart";
        public static string moviebackground = "moviebackground";
        public static string hdmovielogo = "hdmovielogo";
        public static string hdmovieclearart = "hdmovieclearart";
        public static string moviebanner = "moviebanner";
        public static string moviethumb = "moviethumb";
        public static string moviedisc = "moviedisc";
    }

    /// <summary>
    /// Values placed into the sort segment of the movie request url.
    /// </summary>
    public struct Sort
    {
        //http://docs.fanarttv.apiary.io/#reference/0/movie-images/movie-image-list
        public static string mostPopular = "1";
        public static string newestFirst = "2";
        public static string oldestFirst = "3";
    }

    public class Client
    {
        /// <summary>
        /// Sent with every request: as a query parameter for TV and as a path segment for movies.
        /// </summary>
        private string apiKey;

        public Client(string apiKey)
        {
            this.apiKey = apiKey;
        }

        /// <summary>
        /// Downloads the whole show record, then fills the result kind by kind. The order matters,
        /// because an exception in one block skips every block after it.
        /// </summary>
        public TVData getTVData(string tvdbid, string type, string sort)
        {
            TVData retTVData = new TVData();
            try
            {
                // The id and key are concatenated as given, with no escaping.
                string url = "http://webservice.fanart.tv/v3/tv/" + tvdbid + "?api_key=" + apiKey;

                JToken jdata;
                using (System.Net.WebClient wc = new System.Net.WebClient())
                using (System.IO.Stream input = wc.OpenRead(url))
                using (System.IO.StreamReader sr = new System.IO.StreamReader(input))
                {
                    // The whole body is read before parsing. A network error or a body that is not
                    // a JSON object throws here, and the outer catch returns the empty TVData from
                    // the constructor.
                    jdata = JObject.Parse(sr.ReadToEnd());
                }

                // An explicit string cast yields null when the key is absent, which replaces the
                // empty-string defaults.
                retTVData.name = (string)jdata["name"];
                retTVData.thetvdb_id = (string)jdata["thetvdb_id"];

                // Backgrounds get their own try. A failure here, such as an entry without lang
                // where ToLower throws, is written to the console, and logos and banners are still
                // read.
                try
                {
                    JArray jsArr = (JArray)jdata["showbackground"];
                    if (jsArr != null && jsArr.Count > 0)
                    {
                        bool foundEn = false;
                        // The foundEn test ends the loop at the first accepted entry. With
                        // languages ["de","en","en"], only index 1 is kept.
                        for (int i = 0; i < jsArr.Count && foundEn == false; i++)
                        {
                            ShowBackground showBackground = new ShowBackground();
                            getFanartbase(jsArr[i], showBackground);
                            // Backgrounds also accept "00", which no other kind here accepts.
                            if (showBackground.lang.ToLower() == "en" || showBackground.lang.ToLower() == "00")
                            {
                                retTVData.ShowBackground.Add(showBackground);
                                foundEn = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error in showbackground: " + ex.Message);
                }

                // Unlike backgrounds, these three blocks sit directly in the outer try, so an
                // entry without lang in any of them abandons the remaining blocks.
                JArray jsArr1 = (JArray)jdata["hdtvlogo"];
                if (jsArr1 != null && jsArr1.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr1.Count && foundEn == false; i++)
                    {
                        HDTVLogo hdtvLogo = new HDTVLogo();
                        getFanartbase(jsArr1[i], hdtvLogo);
                        if (hdtvLogo.lang.ToLower() == "en" )
                        {
                            retTVData.hdtvlogo.Add(hdtvLogo);
                            foundEn = true;
                        }
                    }
                }
                JArray jsArr2 = (JArray)jdata["clearlogo"];
                if (jsArr2 != null && jsArr2.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr2.Count && foundEn == false; i++)
                    {
                        ClearLogo clearLogo = new ClearLogo();
                        getFanartbase(jsArr2[i], clearLogo);
                        if (clearLogo.lang.ToLower() == "en")
                        {
                            retTVData.clearLogo.Add(clearLogo);
                            foundEn = true;
                        }
                    }
                }

                JArray jsArr3 = (JArray)jdata["tvbanner"];
                if (jsArr3 != null && jsArr3.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr3.Count  && foundEn == false; i++)
                    {
                        TVBanner tvBanner = new TVBanner();
                        getFanartbase(jsArr3[i], tvBanner);
                        if (tvBanner.lang.ToLower() == "en")
                        {
                            retTVData.TVBanner.Add(tvBanner);
                            foundEn = true;
                        }
                    }
                }
            }
            catch
            {

            }
            // Returned both on success and after a swallowed exception.
            return retTVData;
        }

        /// <summary>
        /// Uses a path-style url with the key, id, type and sort as segments, ending in a fixed
        /// segment. The body is an object keyed by the movie's name.
        /// </summary>
        public MovieData getMovieData(string imdbid, string type, string sort)
        {
            MovieData retMovieData = new MovieData();
            try
            {
                // type and sort are expected to be values such as those in the Type and Sort
                // structs.
                string url = "http://api.fanart.tv/webservice/movie/" + apiKey + "/" + imdbid + "/json/" + type + "/" + sort + "/2/";

                JObject jsData;
                using (System.Net.WebClient wc = new System.Net.WebClient())
                using (System.IO.Stream input = wc.OpenRead(url))
                using (System.IO.StreamReader reader = new System.IO.StreamReader(input))
                {
                    // Only the first line of the response body is parsed.
                    jsData = JObject.Parse(reader.ReadLine());
                }

                // For a body shaped like {"Some Film": {"imdb_id": ..., "moviedisc": [...]}},
                // title becomes "Some Film".
                var propertyNames = jsData.Properties().Select(p => p.Name).ToList();
                if (propertyNames != null && propertyNames.Count > 0)
                {
                    retMovieData.title = propertyNames[0];
                }
                // First is the first property, and its First is that property's value object. For
                // an empty object First is null, and the resulting exception ends parsing with
                // only the title possibly set.
                JToken jdata = jsData.First.First;

                retMovieData.imdb_id = (string)jdata["imdb_id"];
                retMovieData.tmdb_id = (string)jdata["tmdb_id"];

                // Discs are built inline, and the language is checked before any object is
                // created. An entry without lang throws in ToLower and abandons the rest of the
                // parse.
                JArray jsonArray = (JArray)jdata["moviedisc"];
                if (jsonArray != null && jsonArray.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsonArray.Count && foundEn == false; i++)
                    {
                        if (((string)jsonArray[i]["lang"]).ToLower() == "en")
                        {
                            MovieDisc moviedisc = new MovieDisc();
                            moviedisc.disc = (string)jsonArray[i]["disc"];
                            moviedisc.id = (string)jsonArray[i]["id"];
                            moviedisc.lang = (string)jsonArray[i]["lang"];
                            moviedisc.likes = (string)jsonArray[i]["likes"];
                            moviedisc.url = (string)jsonArray[i]["url"];
                            // Same preview derivation as in getFanartbase, though here a missing
                            // url throws into the outer catch.
                            moviedisc.previewUrl = ((string)jsonArray[i]["url"]).TrimEnd('/') + "/preview/";
                            moviedisc.disc_type = (string)jsonArray[i]["disc_type"];
                            retMovieData.movieDiscs.Add(moviedisc);
                            foundEn = true;
                        }
                    }
                }


                // Only movie art has its own try, so a failure in it is logged and the logo, clear
                // art, background, thumb and banner blocks still run.
                try
                {
                    JArray jsArr = (JArray)jdata["movieart"];
                    if (jsArr != null && jsArr.Count > 0)
                    {
                        bool foundEn = false;
                        for (int i = 0; i < jsArr.Count && foundEn == false; i++)
                        {
                            MovieArt movieArt = new MovieArt();
                            getFanartbase(jsArr[i], movieArt);
                            if (movieArt.lang.ToLower() == "en")
                            {
                                retMovieData.MovieArt.Add(movieArt);
                                foundEn = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error in movieart: " + ex.Message);
                }

                // These kinds sit directly in the outer try, as the TV logos and banners do, so
                // one failing entry skips every later kind.
                JArray jsArr1 = (JArray)jdata["movielogo"];
                if (jsArr1 != null && jsArr1.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr1.Count && foundEn == false; i++)
                    {
                        MovieLogo movieLogo = new MovieLogo();
                        getFanartbase(jsArr1[i], movieLogo);
                        if (movieLogo.lang.ToLower() == "en")
                        {
                            retMovieData.movieLogos.Add(movieLogo);
                            foundEn = true;
                        }
                    }
                }

                JArray jsArr2 = (JArray)jdata["hdmovielogo"];
                if (jsArr2 != null && jsArr2.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr2.Count && foundEn == false; i++)
                    {
                        HDMovieLogo hdmovieLogo = new HDMovieLogo();
                        getFanartbase(jsArr2[i], hdmovieLogo);
                        if (hdmovieLogo.lang.ToLower() == "en")
                        {
                            retMovieData.HDMovieLogos.Add(hdmovieLogo);
                            foundEn = true;
                        }
                    }
                }

                JArray jsArr3 = (JArray)jdata["hdmovieclearart"];
                if (jsArr3 != null && jsArr3.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr3.Count && foundEn == false; i++)
                    {
                        
                        HDMovieClearArt hdMovieClearArt = new HDMovieClearArt();
                        getFanartbase(jsArr3[i], hdMovieClearArt);
                        if (hdMovieClearArt.lang.ToLower() == "en")
                        {
                            retMovieData.HDMovieClearArt.Add(hdMovieClearArt);
                            foundEn = true;
                        }
                    }
                }

                JArray jsArr4 = (JArray)jdata["moviebackground"];
                if (jsArr4 != null && jsArr4.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr4.Count && foundEn == false; i++)
                    {
                        MovieBackground movieBackground = new MovieBackground();
                        getFanartbase(jsArr4[i], movieBackground);
                        if (movieBackground.lang.ToLower() == "en")
                        {
                            retMovieData.MovieBackground.Add(movieBackground);
                            foundEn = true;
                        }
                    }
                }

                JArray jsArr5 = (JArray)jdata["moviethumb"];
                if (jsArr5 != null && jsArr5.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr5.Count && foundEn == false; i++)
                    {
                        MovieThumb movieThumb = new MovieThumb();
                        getFanartbase(jsArr5[i], movieThumb);
                        if (movieThumb.lang.ToLower() == "en")
                        {
                            retMovieData.MovieThumb.Add(movieThumb);
                            foundEn = true;
                        }
                    }
                }
                // Banners are the last kind read, so an exception here loses nothing already
                // added.
                JArray jsArr6 = (JArray)jdata["moviebanner"];
                if (jsArr6 != null && jsArr6.Count > 0)
                {
                    bool foundEn = false;
                    for (int i = 0; i < jsArr6.Count && foundEn == false; i++)
                    {
                        MovieBanner movieBanner = new MovieBanner();
                        getFanartbase(jsArr6[i], movieBanner);
                        if (movieBanner.lang.ToLower() == "en")
                        {
                            retMovieData.MovieBanner.Add(movieBanner);
                            foundEn = true;
                        }
                    }
                }
            }
            catch
            {

            }
            return retMovieData;
        }

        /// <summary>
        /// Fills the shared fields of f in place from one JSON entry. Any exception is swallowed,
        /// so fields assigned before the failure keep their values. If url is missing, id, lang and
        /// likes are set, url becomes null, TrimEnd throws, and previewUrl stays null.
        /// </summary>
        void getFanartbase(JToken jFanBase, fanartBase f)
        {
            try
            {
                f.id = (string)jFanBase["id"];
                f.lang = (string)jFanBase["lang"];
                f.likes = (string)jFanBase["likes"];
                f.url = (string)jFanBase["url"];
                // Trailing slashes are removed before "/preview/" is appended, so both "a/b.png"
                // and "a/b.png/" give "a/b.png/preview/".
                f.previewUrl = ((string)jFanBase["url"]).TrimEnd('/') + "/preview/";

            }
            catch
            {

            }
        }
        
    }
}
