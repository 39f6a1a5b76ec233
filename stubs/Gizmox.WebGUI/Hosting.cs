// Stand-in for the host web framework (Gizmox.WebGUI), which no registry serves: only the members
// that RenvoNor.Themes calls, doing their work over Mono's real System.Web.
using System.Web;

namespace Gizmox.WebGUI.Hosting
{
    /// <summary>
    /// Holds the ASP.NET context of the request that the host is serving.
    /// </summary>
    public class HostContext
    {
        private HttpContext mobjHttpContext;

        public HostContext(HttpContext objHttpContext)
        {
            mobjHttpContext = objHttpContext;
        }

        public HttpRequest Request
        {
            get
            {
                return mobjHttpContext.Request;
            }
        }

        public HttpResponse Response
        {
            get
            {
                return mobjHttpContext.Response;
            }
        }
    }
}
