/*
 * Carries the extra artwork URLs found for one movie: logo, background, banner and disc.
 */
namespace MoviePosterCommon
{
    public class ExtraArtObject
    {
        public string logo { get; set; }
        public string backgroundImage { get; set; }
        public string bannerImage { get; set; }
        public string discImage { get; set; }
    }
}
