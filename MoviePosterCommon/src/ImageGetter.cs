/*
 * Fetches artwork for the poster display. It downloads images over HTTP into GDI+ images or frozen
 * WPF BitmapImages, collects extra-art URLs for a movie from fanart.tv with a TMDb fallback for
 * the background, and maps rating strings to local badge files. Every method is static and no
 * state is shared between them. Each method catches its own exceptions, and four of them write a
 * console message. On failure the caller gets a default instead of an exception: a 1×1 bitmap, a
 * partly filled ExtraArtObject, an empty string or an uninitialized BitmapImage.
 */
using fanartTV;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Media.Imaging;
using WatTmdb.V3;


namespace MoviePosterCommon
{
    public class ImageGetter
    {
        /// <summary>
        /// Points the image's StreamSource at a one-byte stream that the using block disposes at
        /// once. A null image is ignored, and any exception from setting the property is swallowed,
        /// so callers such as PosterDisplayObject.Dispose never see an error from here.
        /// </summary>
        public static void DisposeImage(BitmapImage image)
        {
            if (image != null)
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream(new byte[1]))
                    {
                        image.StreamSource = ms;
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// The 1×1 bitmap is assigned before the request, so the caller always gets a non-null
        /// image. A bad URL, a network error or data that is not an image is logged and leaves this
        /// bitmap as the result.
        /// </summary>
        public static System.Drawing.Image getBitmapFromUrl(string url)
        {
            System.Drawing.Image bmp = new System.Drawing.Bitmap(1, 1);
            try
            {
                var webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                // The response and its stream are closed even when the data is not an image.
                using (var httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (var responseStream = httpWebResponse.GetResponseStream())
                {
                    bmp = System.Drawing.Image.FromStream(responseStream);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"Error getting image from URL: {url} - {e.Message}");
            }

            return bmp;


        }

        /// <summary>
        /// Returns an ExtraArtObject whose fields stay null unless the ID is non-empty and contains
        /// "tt" and the matching art list is non-empty. Every field takes the first entry of its
        /// list. One try covers everything, so an exception partway through keeps the fields
        /// already set and drops the rest.
        /// </summary>
        public static ExtraArtObject getExtraMovieArt(string imdbid)
        {
            ExtraArtObject extra = new ExtraArtObject();
            try
            {
                if (imdbid != null && imdbid.Length > 0 && imdbid.Contains("tt"))
                {
                    fanartTV.Client client = new Client(APIKeys.fanartTVkey);
                    // Cuts the ID at the first underscore, e.g. "tt0133093_2" becomes "tt0133093".
                    // Both lookups use this cleaned ID, while data.imdb_id below gets the uncut
                    // value.
                    var imdbclean = imdbid.Contains('_') ? imdbid.Substring(0, imdbid.IndexOf('_')) : imdbid;
                    MovieData data = client.getMovieData(imdbclean, fanartTV.Type.all, Sort.mostPopular);
                    data.imdb_id = imdbid;

                    // The list was requested with Sort.mostPopular, so index 0 is the first entry
                    // in that order.
                    if (data.MovieBackground.Count > 0)
                    {
                        string posterImageUrl = data.MovieBackground[0].url;
                        // The Uri is built only to validate the URL. A malformed one throws
                        // UriFormatException into the outer catch, which skips banner, logo and
                        // disc as well.
                        Uri image = new Uri(posterImageUrl);
                        extra.backgroundImage = posterImageUrl;
                    }
                    else
                    {
                        // This path is taken only when fanart.tv has no background. It asks TMDb
                        // for the movie's backdrop instead.
                        Tmdb tmdb = new Tmdb(APIKeys.tmdbkey, "en");
                        TmdbMovie movie = tmdb.GetMovieByIMDB(imdbclean, "en");
                        if (movie != null && !string.IsNullOrEmpty(movie.backdrop_path))
                        {
                            // This inner try limits a configuration or URL failure to the
                            // background alone, so banner, logo and disc are still read.
                            try
                            {
                                TmdbConfiguration config = tmdb.GetConfiguration();
                                string baseUrl = config.images.base_url;
                                string size = "original";
                                // The URL is joined by plain concatenation with no separators
                                // added: base_url + "original" + backdrop_path.
                                string sizeBaseUrl = baseUrl + size;
                                string backdrop = movie.backdrop_path;
                                string imageUrl = sizeBaseUrl + backdrop;
                                Uri tmdbimage = new Uri(imageUrl);

                                extra.backgroundImage = imageUrl;
                            }
                            catch (Exception) { }
                        }
                    }
                    if (data.MovieBanner.Count > 0)
                    {
                        string bannerUrl = data.MovieBanner[0].url;
                        Uri image = new Uri(bannerUrl);
                        extra.bannerImage = bannerUrl;
                    }
                    if (data.movieLogos.Count > 0)
                    {
                        string logoUrl = data.movieLogos[0].url;
                        Uri image = new Uri(logoUrl);
                        extra.logo = logoUrl;
                    }

                    // The HD logo is used only when no regular logo was set or its URL is shorter
                    // than five characters.
                    if (extra.logo == null || extra.logo.Length < 5)
                    {
                        if (data.HDMovieLogos.Count > 0)
                        {
                            string logoUrl = data.HDMovieLogos[0].url;
                            Uri image = new Uri(logoUrl);
                            extra.logo = logoUrl;
                        }

                    }

                    if (data.movieDiscs.Count > 0)
                    {
                        string discUrl = data.movieDiscs[0].url;
                        Uri image = new Uri(discUrl);
                        extra.discImage = discUrl;
                    }
                }

            }
            catch (Exception e)
            {
                System.Console.WriteLine($"Error getting ExtraArt for {imdbid}. {e.Message}");
            }

            return extra;
        }

        /// <summary>
        /// Upper-cases the rating and maps it to a badge path under mpaaImageRoot. For example,
        /// "us:r" becomes "US:R" and gives mpaa_r.png, and "pg-13" gives mpaa_pg13.png. A null,
        /// empty or unlisted rating returns "".
        /// </summary>
        public static string getMpaaImageFile(string mpaa, string mpaaImageRoot)
        {
            string mpaaImage = "";
            try
            {
                if (!(string.IsNullOrEmpty(mpaa)))
                {
                    mpaa = mpaa.ToUpper();
                    switch (mpaa)
                    {
                        case "US:R":
                        case "RATED R":
                        case "USA:R":
                        case "R":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_r.png");
                            break;
                        case "PG-13":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_pg13.png");
                            break;
                        case "US:G":
                        case "USA:G":
                        case "RATED G":
                        case "G":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_g.png");
                            break;
                        case "PG":
                        case "RATED PG":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_pg.png");
                            break;
                        case "NC-17":
                        case "RATED NC-17":
                        case "US:NC-17":
                        case "USA:NC-17":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_nc17.png");
                            break;
                        case "NR":
                        case "NOT RATED":
                        case "NOT YET RATED":
                            mpaaImage = System.IO.Path.Combine(mpaaImageRoot, "mpaa_nr.png");
                            break;
                        default: break;
                    }
                }
            }
            catch (Exception e) { }

            return mpaaImage;
        }

        /// <summary>
        /// Reads the image base URL from the TMDb configuration on every call, then downloads
        /// base_url + "original" + poster_path. On any failure it logs and returns the new,
        /// uninitialized BitmapImage.
        /// </summary>
        public static BitmapImage getThumbnailFromTMDB(string poster_path)
        {
            //back up source of movie poster

            BitmapImage selectedImage = new BitmapImage();
            try
            {
                Tmdb tmdb = new Tmdb(APIKeys.tmdbkey, "en");
                TmdbConfiguration config = tmdb.GetConfiguration();
                string baseUrl = config.images.base_url;
                string size = "original";
                string sizedProfileUrl = baseUrl + size;
                System.Net.WebRequest wr = System.Net.WebRequest.Create(sizedProfileUrl + poster_path);
                using (System.Net.WebResponse response = wr.GetResponse())
                using (System.Drawing.Image retreivedimage = System.Drawing.Image.FromStream(response.GetResponseStream()))
                {
                    // The conversion has to run inside the using block, because retreivedimage and
                    // the response are disposed when the block ends.
                    selectedImage = ImageGetter.GetBitmapFromImage(retreivedimage);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine($"Error getting poster - {poster_path}");
            }
            return selectedImage;
        }
        /// <summary>
        /// Re-encodes the GDI+ image as PNG into memory and decodes that into a BitmapImage. On
        /// failure it logs and returns the BitmapImage as far as it got, possibly uninitialized.
        /// </summary>
        public static BitmapImage GetBitmapFromImage(System.Drawing.Image retreievedImage)
        {
            BitmapImage bitmapImage = new BitmapImage();
            try
            {
                using (var memory = new MemoryStream())
                {
                    retreievedImage.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    // The stream is rewound after Save; without this the decoder would start
                    // reading at the end of the data.
                    memory.Position = 0;

                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = memory;
                    // OnLoad makes EndInit decode the whole stream at once. That is needed because
                    // the MemoryStream is disposed when the using block ends.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    // Freezing makes the bitmap read-only and usable from threads other than the
                    // one that created it.
                    bitmapImage.Freeze();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in GetBipmapFromImage");
            }
            return bitmapImage;
        }
    }
}
