using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Xml.Linq;

using Gizmox.WebGUI;
using Gizmox.WebGUI.Common.Interfaces;
using RenvoNor.ResourceLoader;
using RenvoNor.Themes.Example;
using RenvoNor.Themes.Server;

namespace RenvoNor.Themes.Tests
{
    /// <summary>
    /// The example's host, made over a copy of the example's application whose Web.config a test may
    /// change, with a few calls that run inside the ASP.NET application domain.
    /// </summary>
    public class TestHost : ExampleHost
    {
        private static int mintHosts = 0;

        /// <summary>
        /// The folder of this run's applications; an earlier run's are removed.
        /// </summary>
        private static string mstrHostsFolder = RemoveFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hosts"));

        private static string RemoveFolder(string strFolder)
        {
            if (Directory.Exists(strFolder))
                Directory.Delete(strFolder, true);
            return strFolder;
        }

        /// <summary>
        /// Makes a host over a copy of the example's application, without the assembly strLeftOut if
        /// it is given.
        /// </summary>
        public static T Create<T>(Action<XElement> objConfigChange = null, string strLeftOut = null) where T : ExampleHost
        {
            string strOutput = AppDomain.CurrentDomain.BaseDirectory;
            string strFolder = Path.Combine(mstrHostsFolder, Interlocked.Increment(ref mintHosts).ToString());
            Directory.CreateDirectory(Path.Combine(strFolder, "bin"));
            foreach (string strFile in Directory.GetFiles(strOutput))
                if ((strFile.EndsWith(".dll") || strFile.EndsWith(".exe")) && Path.GetFileName(strFile) != strLeftOut)
                    File.Copy(strFile, Path.Combine(strFolder, "bin", Path.GetFileName(strFile)));

            XDocument objConfig = XDocument.Load(Path.Combine(strOutput, "example", "Web.config"));
            if (objConfigChange != null)
                objConfigChange(objConfig.Root);
            objConfig.Save(Path.Combine(strFolder, "Web.config"));

            return (T)ApplicationHost.CreateApplicationHost(typeof(T), "/", strFolder);
        }

        public static string Get(ExampleHost objHost, string strUrl, out string strHead)
        {
            return Encoding.UTF8.GetString(objHost.ProcessRequest(strUrl, out strHead));
        }

        public int TestGatewayInstances
        {
            get
            {
                return TestGateway.Instances;
            }
        }

        public void InitializeStaticGateways()
        {
            RenvoNorRouter.InitializeStaticGateways();
        }

        public string GetResourceHandleUrl(string strBasePath, string strResourceName)
        {
            return new SFLoader(strBasePath, strResourceName).ToString();
        }

        /// <summary>
        /// Sets the Syncfusion theme where ASP.NET has a session but the host has no current context,
        /// and gives what the session then holds.
        /// </summary>
        public string SetSyncFusionThemeWithoutContext(string strTheme)
        {
            HttpContext objHttpContext = new HttpContext(new SimpleWorkerRequest("page.aspx", string.Empty, TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(objHttpContext, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = objHttpContext;
            try
            {
                RenvoNorContext.SyncFusionTheme = strTheme;
                return (string)objHttpContext.Session["SyncfusionTheme"];
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }

    /// <summary>
    /// A type of this assembly that can't be loaded in a host made without xunit.assert.dll.
    /// </summary>
    public class NeedsXunitAssert : Xunit.Sdk.IAssertionException
    {
    }

    /// <summary>
    /// A gateway of a RenvoNor namespace that declares a static constructor, so that
    /// InitializeStaticGateways creates it. Given SetTheme, it sets the session's Syncfusion theme,
    /// tells in headers what that changed, and lets an SFLoader made after it serve the request.
    /// </summary>
    public class TestGateway : SFLoader
    {
        private static int mintInstances;

        static TestGateway()
        {
            mintInstances = 0;
        }

        public TestGateway()
            : base(null, null, typeof(TestGateway).FullName, typeof(TestGateway))
        {
            Interlocked.Increment(ref mintInstances);
        }

        public static int Instances
        {
            get
            {
                return mintInstances;
            }
        }

        protected override IStaticGatewayHandler IStaticGatewayGetGatewayHandler(IContext objContext)
        {
            string strTheme = objContext.HostContext.Request.QueryString["SetTheme"];
            if (strTheme == null)
                return base.IStaticGatewayGetGatewayHandler(objContext);

            RenvoNorContext.SyncFusionTheme = strTheme;
            // Set again, as a page that sets its theme on each request does: the same theme is no change.
            RenvoNorContext.SyncFusionTheme = strTheme;

            HttpResponse objResponse = objContext.HostContext.Response;
            objResponse.AppendHeader("X-Session-Theme", (string)HttpContext.Current.Session["SyncfusionTheme"]);
            objResponse.AppendHeader("X-Cache-Version", (string)typeof(WGConst).GetField("mstrPrivateCacheVersion", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            objResponse.AppendHeader("X-Refresh", typeof(RenvoNorContext).GetProperty("RefreshRequiered", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objContext).ToString());

            return ((IStaticGateway)new SFLoader()).GetGatewayHandler(objContext);
        }
    }
}
