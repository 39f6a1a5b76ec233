/*
 * Loader for the Syncfusion package assembly. It registers rules that map theme-based request
 * paths onto manifest resource names in that assembly, and rewrites image URLs in stylesheets so
 * the images are fetched through this same loader.
 */
using System;
using System.Reflection;

using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Common;

using System.IO;

using RenvoNor.Themes.Server;

namespace RenvoNor.ResourceLoader
{
    public class SFLoader : EmbeddedLoaderBase, IStaticGateway
    {
        private bool mblnInitialized = false;

        /// <summary>
        /// The kickstart in RenvoNorContext calls this with true, so no placeholders are registered
        /// for that instance.
        /// </summary>
        public SFLoader(bool blnSkipInitialize)
            : base(typeof(SFLoader).FullName, typeof(SFLoader))
        {
            // Gateway types are created with a single true argument by RenvoNorContext, so this
            // constructor must stay.
            if (!blnSkipInitialize)
                Initialize();
        }

        public SFLoader()
            : base(typeof(SFLoader).FullName, typeof(SFLoader))
        {
            Initialize();
        }

        public SFLoader(string strBasePath, string strResourceName)
            : base(strBasePath, strResourceName, typeof(SFLoader).FullName, typeof(SFLoader))
        {
            Initialize();
        }

        protected internal SFLoader(string strBasePath, string strResourceName, string strTypeName, Type objType)
            : base(strBasePath, strResourceName, strTypeName, objType)
        {
            Initialize();
        }

        private string IMAGES_BASEPATH
        {
            get
            {
                return "RenvoNor.Syncfusion.Packages.Content.ejthemes.web.common-images";
            }
        }

        /// <summary>
        /// Path rules run in order. For example, BP "content/[%Theme]/css" with theme
        /// "flat-azure-dark" becomes "content/flat-azure-dark/css", then
        /// "content/flat_azure_dark/css", then "content.flat_azure_dark.css". The theme is inserted
        /// first so its hyphens are converted too.
        /// </summary>
        private void Initialize()
        {
            if (mblnInitialized)
                return;

            PathPlaceholders.Add(new PlaceHolder("[%Theme]", RenvoNorContext.SyncFusionTheme));
            PathPlaceholders.Add(new PlaceHolder("-", "_"));
            PathPlaceholders.Add(new PlaceHolder("/", "."));

            // The name rules have no hyphen rule, so the theme is converted to underscores here.
            NamePlaceHolders.Add(new PlaceHolder("[%Theme]", RenvoNorContext.SyncFusionTheme.Replace("-","_")));
            NamePlaceHolders.Add(new PlaceHolder("/", "."));

            // Handles url('common-images/x.png?v=1') by dropping the query part; the name stops at
            // the url's quote. It must run before the next rule, which would otherwise keep '?v=1'
            // inside the name.
            StyleRegexReplacements.Add(new PlaceHolder("(url\\(')common-images/([^']+?)\\?.*?('\\))", string.Format("$1{0}?{1}={2}&{3}=$2$3", GATEWAY_URL, BASEPATH, IMAGES_BASEPATH, RESOURCE_NAME)));
            // Covers the form without a query: url('common-images/a.png') becomes
            // url('<gateway>?BP=...common-images&RN=a.png'). On request that BP passes the path
            // rules, which turn the hyphen into an underscore.
            StyleRegexReplacements.Add(new PlaceHolder("(url\\(')common-images/(.+?)('\\))", string.Format("$1{0}?{1}={2}&{3}=$2$3", GATEWAY_URL, BASEPATH, IMAGES_BASEPATH, RESOURCE_NAME)));
        }

        public override Assembly ResourcesAssembly
        {
            get
            {
                // Loads the assembly by name on each access; Assembly.Load throws if it cannot be
                // found.
                return Assembly.Load("RenvoNor.Syncfusion.Packages");
            }
        }

        public override string File
        {
            get
            {
                return GetType().FullName;
            }
            set
            {
            }
        }
    }
}
