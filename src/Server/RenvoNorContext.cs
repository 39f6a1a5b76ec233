/*
 * Per-request server context that adds configurable script and style includes to the page and
 * exposes the Syncfusion theme. The first construction builds four shared static lists from the
 * dynamic includes that registered controls ask for through attributes, and creates each
 * configured static gateway once. GetContextVariable turns configured entries plus those shared
 * lists into script and link tags that point at the loaders, using the TP, BP and RN keys that
 * EmbeddedLoaderBase reads. The theme is read from the session first and from config otherwise;
 * changing it bumps the framework's cache version so resource URLs change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Gizmox.WebGUI.Hosting;
using Gizmox.WebGUI.Server;
using Gizmox.WebGUI.Common.Interfaces;
using System.Configuration;
using RenvoNor.Themes.Routing;
using RenvoNor.Themes.Config;
using Gizmox.WebGUI.Forms;
using System.Reflection;
using Gizmox.WebGUI.Common.Configuration;

namespace RenvoNor.Themes.Server
{
    public class RenvoNorContext : Gizmox.WebGUI.Server.Context, IRenvoNorConfig
    {
        #region --Privates--
        /// <summary>
        /// Process-wide flags, each set only after its one-time work completes; later contexts then
        /// skip that work.
        /// </summary>
        private static bool mblnStaticGatewaysKickstarted = false;
        private static bool mblnDynamicIncludesInitialized = false;

        /// <summary>
        /// Read per instance from the "RenvoNor.Config" section; the explicit IRenvoNorConfig
        /// members forward to it.
        /// </summary>
        RenvoNorConfigSection mobjRenvoNorConfig = (RenvoNorConfigSection)ConfigurationManager.GetSection("RenvoNor.Config");

        /// <summary>
        /// Filled by BuildScriptLoads with the dynamic includes that registered controls request;
        /// GetContextVariable emits them after the statically configured entries.
        /// </summary>
        private static List<RenvoNorScriptLoadConfig> mobjDynamicPreScripts = new List<RenvoNorScriptLoadConfig>();
        private static List<RenvoNorScriptLoadConfig> mobjDynamicPostScripts = new List<RenvoNorScriptLoadConfig>();
        private static List<RenvoNorScriptLoadConfig> mobjDynamicPreStyles = new List<RenvoNorScriptLoadConfig>();
        private static List<RenvoNorScriptLoadConfig> mobjDynamicPostStyles = new List<RenvoNorScriptLoadConfig>();
        #endregion

        #region --Ctor--

        /// <summary>
        /// Both steps run on every construction but return early once their first run has finished;
        /// include lists are built before the gateways are created.
        /// </summary>
        public RenvoNorContext(HostContext objHostContext)
            : base(objHostContext)
        {
            lock (mobjDynamicPreScripts)
                BuildScriptLoads();
            StaticGatewayKickstart();
        }
        #endregion

        #region --IRenvoNorConfig--
        RenvoNorScriptLoadCollection IRenvoNorConfig.PostIncludeScripts
        {
            get
            {
                return mobjRenvoNorConfig.PostIncludeScripts;
            }
        }

        RenvoNorScriptLoadCollection IRenvoNorConfig.PostIncludeStyles
        {
            get
            {
                return mobjRenvoNorConfig.PostIncludeStyles;
            }
        }

        RenvoNorScriptLoadCollection IRenvoNorConfig.PreIncludeScripts
        {
            get
            {
                return mobjRenvoNorConfig.PreIncludeScripts;
            }
        }

        RenvoNorScriptLoadCollection IRenvoNorConfig.PreIncludeStyles
        {
            get
            {
                return mobjRenvoNorConfig.PreIncludeStyles;
            }
        }

        /// <summary>
        /// Falls back to "flat-azure-dark" when the section has no Syncfusion element, no theme, or
        /// an empty theme. The value is returned in its configured form, hyphens included.
        /// </summary>
        string IRenvoNorConfig.SyncFusionTheme
        {
            get
            {
                string strResult = string.Empty;

                if (mobjRenvoNorConfig.Syncfusion != null)
                {
                    if (mobjRenvoNorConfig.Syncfusion.Theme != null)
                    {
                        strResult = mobjRenvoNorConfig.Syncfusion.Theme;
                    }
                }

                if (string.IsNullOrEmpty(strResult))
                    strResult = "flat-azure-dark";

                return strResult;
            }
        }

        #endregion

        /// <summary>
        /// Lookup order is session value, then the current context's configured theme, then a new
        /// context built with a null host context. The session holds the underscore form while
        /// config holds the hyphen form; SFLoader's rules accept both because the path rules turn
        /// hyphens into underscores and the name rule converts the theme itself.
        /// </summary>
        public static string SyncFusionTheme
        {
            get
            {
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null && System.Web.HttpContext.Current.Session["SyncfusionTheme"] != null)
                    return (string)System.Web.HttpContext.Current.Session["SyncfusionTheme"];
                else
                    if (VWGContext.Current != null)
                        return ((IRenvoNorConfig)VWGContext.Current).SyncFusionTheme;
                    else
                        return ((IRenvoNorConfig)new RenvoNorContext(null)).SyncFusionTheme;
            }
            set
            {
                // Acts only when a session exists; without an HTTP context or session the assigned
                // value is dropped.
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null)
                {
                    // The session holds the underscore form, so the value is compared in that form.
                    if ((string)System.Web.HttpContext.Current.Session["SyncfusionTheme"] != value.Replace("-", "_"))
                    {
                        System.Web.HttpContext.Current.Session["SyncfusionTheme"] = value.Replace("-", "_");

                        RenvoNorContext objContext = (RenvoNorContext)VWGContext.Current;

                        if (objContext != null)
                        {
                            // Bumps the cache version first, then sets the non-public
                            // RefreshRequiered property on the current context through reflection;
                            // if no such property is found, only the cache version changes.
                            ClearApplicationCache();
                            PropertyInfo objRefreshRequieredProperty = typeof(RenvoNorContext).GetProperty("RefreshRequiered", BindingFlags.Instance | BindingFlags.NonPublic);

                            if (objRefreshRequieredProperty != null)
                            {
                                objRefreshRequieredProperty.SetValue(objContext, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles four names case-insensitively and passes any other name to the base class. Each
        /// result lists the configured entries first, then the dynamic ones, one tag per line.
        /// </summary>
        public override string GetContextVariable(string strVariableName)
        {
            string strBasePath = string.Empty;
            string strResource = string.Empty;
            string strGatewayType = string.Empty;

            string strGatewayUrl = string.Empty;
            StringBuilder objScriptBuilder = null;
            switch (strVariableName.ToLower())
            {
                case "prescript":
                    objScriptBuilder = new StringBuilder();

                    foreach (RenvoNorScriptLoadConfig objConfig in ((IRenvoNorConfig)this).PreIncludeScripts)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        // Example: Loader "L.wgx", Basepath "A.B" and Resource "c.js" give
                        // "L.wgx?TP=Script&BP=A.B&RN=c.js"; the values are inserted as they are,
                        // without URL encoding.
                        strGatewayUrl = string.Format("{0}?TP=Script&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<script language=\"JavaScript\" src=\"{0}\"></script>", strGatewayUrl));
                    }

                    // Shared dynamic list; it was filled once under lock by BuildScriptLoads and
                    // is only read here.
                    foreach (RenvoNorScriptLoadConfig objConfig in mobjDynamicPreScripts)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Script&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<script language=\"JavaScript\" src=\"{0}\"></script>", strGatewayUrl));
                    }

                    return objScriptBuilder.ToString();
                case "postscript":
                    objScriptBuilder = new StringBuilder();

                    foreach (RenvoNorScriptLoadConfig objConfig in ((IRenvoNorConfig)this).PostIncludeScripts)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Script&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<script language=\"JavaScript\" src=\"{0}\"></script>", strGatewayUrl));
                    }

                    foreach (RenvoNorScriptLoadConfig objConfig in mobjDynamicPostScripts)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Script&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<script language=\"JavaScript\" src=\"{0}\"></script>", strGatewayUrl));
                    }

                    return objScriptBuilder.ToString();

                // Styles use TP=Style, which sends them through the style regex rules in
                // EmbeddedLoaderBase.WriteContent, and they are emitted as link tags.
                case "prestyle":
                    objScriptBuilder = new StringBuilder();

                    foreach (RenvoNorScriptLoadConfig objConfig in ((IRenvoNorConfig)this).PreIncludeStyles)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Style&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\"/>", strGatewayUrl));
                    }

                    foreach (RenvoNorScriptLoadConfig objConfig in mobjDynamicPreStyles)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Style&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\"/>", strGatewayUrl));
                    }

                    return objScriptBuilder.ToString();
                case "poststyle":
                    objScriptBuilder = new StringBuilder();

                    foreach (RenvoNorScriptLoadConfig objConfig in ((IRenvoNorConfig)this).PostIncludeStyles)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Style&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\"/>", strGatewayUrl));
                    }

                    foreach (RenvoNorScriptLoadConfig objConfig in mobjDynamicPostStyles)
                    {
                        strBasePath = objConfig.Basepath;
                        strResource = objConfig.Resource;
                        strGatewayType = objConfig.Loader;
                        strGatewayUrl = string.Format("{0}?TP=Style&BP={1}&RN={2}", strGatewayType, strBasePath, strResource);

                        objScriptBuilder.AppendLine(string.Format("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\"/>", strGatewayUrl));
                    }

                    return objScriptBuilder.ToString();

            }

            return base.GetContextVariable(strVariableName);
        }

        /// <summary>
        /// Each configured gateway is created once with a single true argument, so its type needs a
        /// public constructor taking a bool. The instance itself is not kept. The flag is set only
        /// after the loop, so an exception leaves it false and the next context tries again.
        /// </summary>
        private void StaticGatewayKickstart()
        {
            lock (mobjRenvoNorConfig)
            {
                if (mblnStaticGatewaysKickstarted)
                    return;

                foreach (RenvoNorStaticGatewayConfig objGatewayKickstart in mobjRenvoNorConfig.RegisterStaticGateways)
                {
                    // Without an assembly-qualified name, Type.GetType only searches the calling
                    // assembly and mscorlib; names that do not resolve are skipped silently.
                    Type objType = Type.GetType(objGatewayKickstart.GatewayType);
                    if (objType != null)
                    {
                        Activator.CreateInstance(objType, new object[] { true });
                    }
                }

                mblnStaticGatewaysKickstarted = true;
            }
        }

        private void BuildScriptLoads()
        {
            // The constructor calls this under a lock on the shared lists, so concurrent first
            // requests build them once.
            if (mblnDynamicIncludesInitialized)
                return;

            //Clear Lists
            mobjDynamicPostScripts.Clear();
            mobjDynamicPostStyles.Clear();
            mobjDynamicPreScripts.Clear();
            mobjDynamicPreStyles.Clear();

            //Build Dictionaries
            Dictionary<string, RenvoNorScriptLoadConfig> objBaseScripts = new Dictionary<string, RenvoNorScriptLoadConfig>();
            Dictionary<string, RenvoNorScriptLoadConfig> objBaseStyles = new Dictionary<string, RenvoNorScriptLoadConfig>();

            foreach (RenvoNorScriptLoadConfig objConfig in mobjRenvoNorConfig.IncludeDynamicScripts)
                objBaseScripts.Add(objConfig.IncludeName, objConfig);

            foreach (RenvoNorScriptLoadConfig objConfig in mobjRenvoNorConfig.IncludeDynamicStyles)
                objBaseStyles.Add(objConfig.IncludeName, objConfig);

            Dictionary<string, RenvoNorScriptLoadConfig> objPreScripts = new Dictionary<string, RenvoNorScriptLoadConfig>();
            Dictionary<string, RenvoNorScriptLoadConfig> objPostScripts = new Dictionary<string, RenvoNorScriptLoadConfig>();
            Dictionary<string, RenvoNorScriptLoadConfig> objPreStyles = new Dictionary<string, RenvoNorScriptLoadConfig>();
            Dictionary<string, RenvoNorScriptLoadConfig> objPostStyles = new Dictionary<string, RenvoNorScriptLoadConfig>();

            // For each registered control type, requested include names are matched against the
            // config. A name is added only once however many controls request it, and names
            // missing from the config are ignored. For example, controls A and B both requiring
            // pre-script "grid" give one entry, while a request for "chart" with no "chart" in
            // config adds nothing. Pre and post scripts both look names up in the script
            // definitions, styles in the style definitions.
            foreach (Type objType in ((IContext)this).Config.RegisteredControls)
            {
                //Get All Attributes for Control
                ResourceLoader.RequiresPreScriptAttribute[] objPreScriptsRequired =
                    (ResourceLoader.RequiresPreScriptAttribute[])Attribute.GetCustomAttributes(objType, typeof(ResourceLoader.RequiresPreScriptAttribute));
                ResourceLoader.RequiresPostScriptAttribute[] objPostScriptsRequired =
                    (ResourceLoader.RequiresPostScriptAttribute[])Attribute.GetCustomAttributes(objType, typeof(ResourceLoader.RequiresPostScriptAttribute));
                ResourceLoader.RequiresPreStyleAttribute[] objPreStylesRequired =
                    (ResourceLoader.RequiresPreStyleAttribute[])Attribute.GetCustomAttributes(objType, typeof(ResourceLoader.RequiresPreStyleAttribute));
                ResourceLoader.RequiresPostStyleAttribute[] objPostStylesRequired =
                    (ResourceLoader.RequiresPostStyleAttribute[])Attribute.GetCustomAttributes(objType, typeof(ResourceLoader.RequiresPostStyleAttribute));

                //Iterate through all attributes and cross reference the xml Loaders
                if (objPreScriptsRequired != null)
                {
                    foreach (ResourceLoader.RequiresPreScriptAttribute objAttribute in objPreScriptsRequired)
                    {
                        if (!objPreScripts.ContainsKey(objAttribute.IncludeName) && objBaseScripts.ContainsKey(objAttribute.IncludeName))
                            objPreScripts.Add(objAttribute.IncludeName, objBaseScripts[objAttribute.IncludeName]);
                    }
                }
                
                if (objPostScriptsRequired != null)
                {
                    foreach (ResourceLoader.RequiresPostScriptAttribute objAttribute in objPostScriptsRequired)
                    {
                        if (!objPostScripts.ContainsKey(objAttribute.IncludeName) && objBaseScripts.ContainsKey(objAttribute.IncludeName))
                            objPostScripts.Add(objAttribute.IncludeName, objBaseScripts[objAttribute.IncludeName]);
                    }
                }
                
                if (objPreStylesRequired != null)
                {
                    foreach (ResourceLoader.RequiresPreStyleAttribute objAttribute in objPreStylesRequired)
                    {
                        if (!objPreStyles.ContainsKey(objAttribute.IncludeName) && objBaseStyles.ContainsKey(objAttribute.IncludeName))
                            objPreStyles.Add(objAttribute.IncludeName, objBaseStyles[objAttribute.IncludeName]);
                    }
                }
                
                if (objPostStylesRequired != null)
                {
                    foreach (ResourceLoader.RequiresPostStyleAttribute objAttribute in objPostStylesRequired)
                    {
                        if (!objPostStyles.ContainsKey(objAttribute.IncludeName) && objBaseStyles.ContainsKey(objAttribute.IncludeName))
                            objPostStyles.Add(objAttribute.IncludeName, objBaseStyles[objAttribute.IncludeName]);
                    }
                }
            }

            // The shared lists are filled only now, and the flag is set last.
            mobjDynamicPreScripts.AddRange(objPreScripts.Values);
            mobjDynamicPostScripts.AddRange(objPostScripts.Values);
            mobjDynamicPreStyles.AddRange(objPreStyles.Values);
            mobjDynamicPostStyles.AddRange(objPostStyles.Values);

            mblnDynamicIncludesInitialized = true;
        }

        /// <summary>
        /// Raises the framework's private static cache version through reflection. Because the
        /// field is static, the new value applies to every context in the process.
        /// </summary>
        private static void ClearApplicationCache()
        {
            FieldInfo objPrivateCacheVersionField = typeof(Gizmox.WebGUI.WGConst).GetField("mstrPrivateCacheVersion", BindingFlags.NonPublic | BindingFlags.Static);
            string strPrivateCacheVersion = (string)objPrivateCacheVersionField.GetValue(null);

            string[] arrCacheParts = strPrivateCacheVersion.Split('.');
            if (arrCacheParts.Length<4)
                strPrivateCacheVersion += ".1";
            else
            {
                int intInc=0;
                if (int.TryParse(arrCacheParts[arrCacheParts.Length - 1], out intInc))
                {
                    arrCacheParts[arrCacheParts.Length - 1] = (intInc + 1).ToString();
                }
                else
                {
                    arrCacheParts[arrCacheParts.Length - 1] = "1";
                }
                strPrivateCacheVersion = string.Join(".", arrCacheParts);
            }

            objPrivateCacheVersionField.SetValue(null, strPrivateCacheVersion);

        }
    }
}
