// Stand-in for the host web framework (Gizmox.WebGUI), which no registry serves: only the members
// that RenvoNor.Themes calls, doing their work over Mono's real System.Web.
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;

using Gizmox.WebGUI.Common.Configuration;
using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Forms;
using Gizmox.WebGUI.Forms.Themes;
using Gizmox.WebGUI.Hosting;

namespace Gizmox.WebGUI.Server
{
    /// <summary>
    /// The host's request context.
    /// </summary>
    public class Context : IContext
    {
        private HostContext mobjHostContext;
        private ConfigHelper mobjConfig = new ConfigHelper();

        public Context(HostContext objHostContext)
        {
            mobjHostContext = objHostContext;
        }

        public HostContext HostContext
        {
            get
            {
                return mobjHostContext;
            }
        }

        public ConfigHelper Config
        {
            get
            {
                return mobjConfig;
            }
        }

        public string CurrentTheme
        {
            get
            {
                return ((Theme)Activator.CreateInstance(Type.GetType(ConfigHelper.ThemeType, true))).Name;
            }
        }

        /// <summary>
        /// Set when the client must load the page again.
        /// </summary>
        protected bool RefreshRequiered { get; set; }

        /// <summary>
        /// The host's own context variables; it has none beyond those of its plug-ins.
        /// </summary>
        public virtual string GetContextVariable(string strVariableName)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The ASP.NET handler that the host's urls are mapped to.
    /// </summary>
    public class Router : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Hands a request for a registered gateway's url to a new instance of that gateway, and
        /// answers any other with a page holding the context's includes.
        /// </summary>
        public void ProcessRequest(HttpContext objHttpContext)
        {
            Context objContext = CreateContext(new HostContext(objHttpContext));
            VWGContext.Current = objContext;

            Type objGatewayType = StaticGatewayResourceHandle.GetGatewayType(Path.GetFileNameWithoutExtension(objHttpContext.Request.FilePath));
            if (objGatewayType != null)
            {
                ((IStaticGateway)Activator.CreateInstance(objGatewayType)).GetGatewayHandler(objContext);
            }
            else
            {
                objHttpContext.Response.ContentType = "text/html";
                objHttpContext.Response.Write(string.Format("<html>\n<head>\n<title>{0}</title>\n{1}{2}</head>\n<body>\n{3}{4}</body>\n</html>\n",
                    HttpUtility.HtmlEncode(objContext.CurrentTheme),
                    objContext.GetContextVariable("PreStyle"), objContext.GetContextVariable("PreScript"),
                    objContext.GetContextVariable("PostStyle"), objContext.GetContextVariable("PostScript")));
            }
        }

        protected virtual Context CreateContext(HostContext objHostContext)
        {
            return new Context(objHostContext);
        }
    }
}
