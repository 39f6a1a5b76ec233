// Stand-in for the host web framework (Gizmox.WebGUI), which no registry serves: only the members
// that RenvoNor.Themes calls, doing their work over Mono's real System.Web.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Web;

using Gizmox.WebGUI.Common.Configuration;
using Gizmox.WebGUI.Hosting;

namespace Gizmox.WebGUI.Common.Interfaces
{
    /// <summary>
    /// The host's request context as a plug-in sees it.
    /// </summary>
    public interface IContext
    {
        HostContext HostContext { get; }

        ConfigHelper Config { get; }

        /// <summary>
        /// The name of the theme that the host creates from the configured theme type.
        /// </summary>
        string CurrentTheme { get; }
    }

    /// <summary>
    /// A gateway that the host hands the requests for its url.
    /// </summary>
    public interface IStaticGateway
    {
        IStaticGatewayHandler GetGatewayHandler(IContext objContext);
    }

    /// <summary>
    /// A handler that a gateway may give back for the host to run; null when the gateway wrote the
    /// response itself.
    /// </summary>
    public interface IStaticGatewayHandler
    {
    }
}

namespace Gizmox.WebGUI.Common.Configuration
{
    /// <summary>
    /// The host's settings, read from the appSettings of Web.config.
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// Gizmox.WebGUI.CacheEnabled: whether clients may cache served resources.
        /// </summary>
        public static bool IsCacheEnabled
        {
            get
            {
                bool blnEnabled;
                return bool.TryParse(ConfigurationManager.AppSettings["Gizmox.WebGUI.CacheEnabled"], out blnEnabled) && blnEnabled;
            }
        }

        /// <summary>
        /// Gizmox.WebGUI.Theme: the assembly-qualified name of the theme type.
        /// </summary>
        internal static string ThemeType
        {
            get
            {
                return ConfigurationManager.AppSettings["Gizmox.WebGUI.Theme"];
            }
        }

        /// <summary>
        /// Gizmox.WebGUI.RegisteredControls: the control types, assembly-qualified and separated by ';'.
        /// </summary>
        public Type[] RegisteredControls
        {
            get
            {
                List<Type> objTypes = new List<Type>();
                string strControls = ConfigurationManager.AppSettings["Gizmox.WebGUI.RegisteredControls"] ?? string.Empty;

                foreach (string strTypeName in strControls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    objTypes.Add(Type.GetType(strTypeName.Trim(), true));

                return objTypes.ToArray();
            }
        }
    }
}

namespace Gizmox.WebGUI.Common.Resources
{
    /// <summary>
    /// A resource handle served by a gateway; creating one registers the gateway with the host.
    /// </summary>
    [Serializable]
    public class StaticGatewayResourceHandle
    {
        private static Dictionary<string, Type> mobjGateways = new Dictionary<string, Type>();

        private string mstrTypeName;

        public StaticGatewayResourceHandle(string strTypeName, Type objType)
        {
            mstrTypeName = strTypeName;

            lock (mobjGateways)
                mobjGateways[strTypeName] = objType;
        }

        /// <summary>
        /// Gets the gateway type registered under a name, or null.
        /// </summary>
        internal static Type GetGatewayType(string strTypeName)
        {
            Type objType;

            lock (mobjGateways)
                return mobjGateways.TryGetValue(strTypeName, out objType) ? objType : null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsServerResource
        {
            get
            {
                return false;
            }
        }

        public virtual string File { get; set; }

        public virtual Stream ToStream()
        {
            return null;
        }

        /// <summary>
        /// The gateway's url, relative to the application.
        /// </summary>
        protected virtual string GetSpecificResourceHandle()
        {
            return mstrTypeName + ".wgx";
        }

        /// <summary>
        /// The url that the host writes for this handle.
        /// </summary>
        public override string ToString()
        {
            return GetSpecificResourceHandle();
        }
    }
}

namespace Gizmox.WebGUI
{
    /// <summary>
    /// Host constants.
    /// </summary>
    public class WGConst
    {
        /// <summary>
        /// The version that the host puts on cached client resources.
        /// </summary>
        private static string mstrPrivateCacheVersion = "1.0.0";
    }

    /// <summary>
    /// Host helpers.
    /// </summary>
    public class CommonUtils
    {
        public static string GetMimeType(string strFileName)
        {
            return MimeMapping.GetMimeMapping(strFileName);
        }
    }
}
