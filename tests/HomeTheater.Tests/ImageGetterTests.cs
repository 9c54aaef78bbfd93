/*
 * Checks ImageGetter's lookup of extra film art by IMDb id, its mapping of a rating to a badge
 * file, and its image download. Every request goes through the local service that WebServices.use
 * starts.
 */
using System.IO;
using MoviePosterCommon;
using Xunit;

namespace HomeTheater.Tests
{
    public class ImageGetterTests
    {
        public ImageGetterTests()
        {
            WebServices.use();
        }

        [Fact]
        public void getExtraMovieArtTakesFanartArt()
        {
            // The id carries a suffix after an underscore, yet the urls are those of film 5001,
            // the film that tt1000001 names in FanartTests.
            ExtraArtObject extra = ImageGetter.getExtraMovieArt("tt1000001_2");

            Assert.Equal("http://assets.fanart.tv/fanart/movies/5001/moviebackground/background.png", extra.backgroundImage);
            Assert.Equal("http://assets.fanart.tv/fanart/movies/5001/moviebanner/banner.png", extra.bannerImage);
            Assert.Equal("http://assets.fanart.tv/fanart/movies/5001/movielogo/logo.png", extra.logo);
            Assert.Equal("http://assets.fanart.tv/fanart/movies/5001/moviedisc/disc.png", extra.discImage);
        }

        [Fact]
        public void getExtraMovieArtFallsBackToTheTmdbBackdropAndTheHDLogo()
        {
            ExtraArtObject extra = ImageGetter.getExtraMovieArt("tt1000002");

            // With no fanart background, the TMDb backdrop at original size is used, and the logo
            // comes from the HD logo list. Art with no source stays null.
            Assert.Equal("http://image.tmdb.org/t/p/original/backdrop.png", extra.backgroundImage);
            Assert.Equal("http://assets.fanart.tv/fanart/movies/5002/hdmovielogo/logo.png", extra.logo);
            Assert.Null(extra.bannerImage);
            Assert.Null(extra.discImage);
        }

        [Fact]
        public void getExtraMovieArtOfNoIdIsEmpty()
        {
            // An empty id gives an object with null fields, not an exception.
            ExtraArtObject extra = ImageGetter.getExtraMovieArt("");

            Assert.Null(extra.backgroundImage);
            Assert.Null(extra.logo);
        }

        [Fact]
        public void getMpaaImageFileMatchesUpperCase()
        {
            // The rating is matched without regard to case and its hyphen is dropped. A prefixed
            // rating or null gives an empty string.
            Assert.Equal(Path.Combine("badges", "mpaa_pg13.png"), ImageGetter.getMpaaImageFile("pg-13", "badges"));
            Assert.Equal("", ImageGetter.getMpaaImageFile("US:PG-13", "badges"));
            Assert.Equal("", ImageGetter.getMpaaImageFile(null, "badges"));
        }

        [Fact]
        public void getBitmapFromUrlDownloadsTheImage()
        {
            System.Drawing.Image image = ImageGetter.getBitmapFromUrl("http://image.tmdb.org/t/p/original/backdrop.png");
            Assert.Equal(12, image.Width);
            Assert.Equal(7, image.Height);

            // A url with no image behind it still returns an image, one pixel wide, rather than
            // null.
            image = ImageGetter.getBitmapFromUrl("http://image.tmdb.org/t/p/original/missing.png");
            Assert.Equal(1, image.Width);
        }
    }
}
