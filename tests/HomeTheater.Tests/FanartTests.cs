/*
 * Checks how the fanart client turns movie and TV replies into data objects. The constructor
 * routes every request through the local service that WebServices.use starts, so each test gets
 * fixed replies for the ids it asks for. The asserts pin which single entry of each image kind is
 * kept.
 */
using fanartTV;
using Xunit;

namespace HomeTheater.Tests
{
    public class FanartTests
    {
        /// <summary>
        /// xUnit builds a new instance, and so a new client, for every test.
        /// </summary>
        private Client client = new Client("key");

        public FanartTests()
        {
            // Runs before each test, but WebServices.use starts its service only on the first
            // call.
            WebServices.use();
        }

        [Fact]
        public void getMovieDataKeepsTheFirstEnglishEntryOfEachKind()
        {
            MovieData data = client.getMovieData("tt1000001", Type.all, Sort.mostPopular);

            Assert.Equal("Loopback Nights", data.title);
            Assert.Equal("5001", data.tmdb_id);
            // The French background is the most liked; the more liked of the two English ones wins.
            Assert.Equal("153", Assert.Single(data.MovieBackground).id);
            Assert.Equal("dvd", Assert.Single(data.movieDiscs).disc_type);
            Assert.Equal("122", Assert.Single(data.movieLogos).id);
            Assert.Single(data.HDMovieLogos);
            Assert.Single(data.HDMovieClearArt);
            Assert.Single(data.MovieThumb);
            Assert.Single(data.MovieBanner);
            Assert.Equal("http://assets.fanart.tv/fanart/movies/5001/movieart/art.png/preview/", Assert.Single(data.MovieArt).previewUrl);
        }

        [Fact]
        public void getMovieDataSendsTypeAndSort()
        {
            // Asking only for backgrounds leaves the other lists empty. Oldest-first order makes
            // 152 the kept entry, where mostPopular chose 153.
            MovieData data = client.getMovieData("tt1000001", Type.moviebackground, Sort.oldestFirst);

            Assert.Equal("152", Assert.Single(data.MovieBackground).id);
            Assert.Empty(data.movieDiscs);
            Assert.Empty(data.movieLogos);
        }

        [Fact]
        public void getMovieDataOfAnUnknownFilmIsEmpty()
        {
            MovieData data = client.getMovieData("tt0000000", Type.all, Sort.mostPopular);

            // An unknown id yields an empty title and empty lists, not null.
            Assert.Equal("", data.title);
            Assert.Empty(data.MovieBackground);
            Assert.Empty(data.movieDiscs);
        }

        [Fact]
        public void getTVDataTakesABackgroundOfNoLanguage()
        {
            TVData data = client.getTVData("70001", Type.all, Sort.mostPopular);

            Assert.Equal("Loopback Tonight", data.name);
            Assert.Equal("00", Assert.Single(data.ShowBackground).lang);
            Assert.Equal("312", Assert.Single(data.hdtvlogo).id);
            Assert.Single(data.clearLogo);
            Assert.Single(data.TVBanner);
        }
    }
}
