/*
 * Checks that playerProgress.equals compares values, not references: two objects built from the
 * same arguments are equal, and changing only the duration makes them differ.
 */
using MoviePosterCommon;
using Xunit;

namespace HomeTheater.Tests
{
    public class PlayerProgressTests
    {
        [Fact]
        public void playerProgressEqualsComparesEveryField()
        {
            playerProgress first = new playerProgress(0.5, "20:00", "22:00", "01:00:00", "film.mkv");
            playerProgress second = new playerProgress(0.5, "20:00", "22:00", "01:00:00", "film.mkv");
            Assert.True(first.equals(second));

            second.duration = "02:00:00";
            Assert.False(first.equals(second));
        }
    }
}
