using System.Net;
using WebServiceStandIn;

namespace HomeTheater.Tests
{
    /// <summary>
    /// Starts the web-service stand-in once, on a free port, and sends all web traffic of the
    /// test run through it.
    /// </summary>
    static class WebServices
    {
        private static StandIn standIn;

        public static void use()
        {
            lock (typeof(WebServices))
            {
                if (standIn == null)
                {
                    standIn = new StandIn(0);
                    WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", standIn.port);
                }
            }
        }
    }
}
