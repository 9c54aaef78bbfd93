/*
 * Checks that PosterDisplayObject fills its display fields from TMDb film records and from a TV
 * record built in code, with extra art taken from an ExtraArtObject. Film records are fetched
 * through the local service that WebServices.use starts.
 */
using System.Collections.Generic;
using MoviePosterCommon;
using WatTmdb.V3;
using Xunit;

namespace HomeTheater.Tests
{
    public class PosterDisplayObjectTests
    {
        private Tmdb tmdb = new Tmdb(APIKeys.tmdbkey, "en");

        public PosterDisplayObjectTests()
        {
            WebServices.use();
        }

        [Fact]
        public void aFilmGivesItsDetailsAndArt()
        {
            ExtraArtObject extra = new ExtraArtObject { backgroundImage = "back.png", bannerImage = "banner.png", logo = "logo.png", discImage = "disc.png" };

            PosterDisplayObject poster = new PosterDisplayObject(tmdb.GetMovieByIMDB("tt1000001", "en"), extra);

            Assert.Equal("Loopback Nights", poster.title);
            // Runtime is kept as text.
            Assert.Equal("118", poster.runtime);
            // The last of the film's US releases.
            Assert.Equal("PG-13", poster.mpaaRating);
            // The film's official trailer is the one chosen.
            Assert.Equal("official5001", poster.trailerURL);
            // Studio names are lower-cased, as the TV test also shows with Loop TV.
            Assert.Equal("loopback pictures", poster.studio);
            Assert.Equal("Drama", poster.genre);
            Assert.Equal(2011, poster.year);
            Assert.Equal("back.png", poster.background);
            Assert.Equal("banner.png", poster.banner);
            Assert.Equal("logo.png", poster.logo);
            Assert.Null(poster.discImage);
        }

        [Fact]
        public void withNoOfficialTrailerATrailerIsChosen()
        {
            // Built without extra art, from the film record alone.
            PosterDisplayObject poster = new PosterDisplayObject(tmdb.GetMovieByIMDB("tt1000002", "en"));

            Assert.Equal("trailer5002", poster.trailerURL);
            Assert.Equal("R", poster.mpaaRating);
        }

        [Fact]
        public void aTvShowGivesItsNameAndNetwork()
        {
            TmdbTv tv = new TmdbTv { id = 70001, name = "Loopback Tonight", poster_path = "/poster.png", networks = new List<Network> { new Network { name = "Loop TV" } } };

            PosterDisplayObject poster = new PosterDisplayObject(tv);

            // A show's name goes into tagline, and its numeric id, as text, into imdbid.
            Assert.Equal("Loopback Tonight", poster.tagline);
            Assert.Equal("70001", poster.imdbid);
            Assert.Equal("/poster.png", poster.thumbnail);
            // The network name, lower-cased, becomes the studio.
            Assert.Equal("loop tv", poster.studio);
        }
    }
}
