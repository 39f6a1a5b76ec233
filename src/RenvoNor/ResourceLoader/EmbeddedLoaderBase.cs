/*
 * Serves resources embedded in an assembly over HTTP and builds the URLs that point at them. A
 * request comes in through GetGatewayHandler, which reads the type, base path and name from the
 * query string and rewrites the path and name with the literal placeholder lists. Write then sends
 * the cache headers, the content type and the body. ToStream joins base path and name into a
 * manifest resource name. Style and script bodies are read as text and passed through the regex
 * lists before they are written; every other type is copied as raw bytes. Subclasses fill the four
 * placeholder lists and may replace ResourcesAssembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Common;
using Gizmox.WebGUI.Common.Configuration;

using System.Reflection;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;


namespace RenvoNor.ResourceLoader
{
    [Serializable()]
    public class EmbeddedLoaderBase : StaticGatewayResourceHandle, IStaticGateway
    {
        /// <summary>
        /// Query-string keys shared by both sides: GetSpecificResourceHandle writes them into URLs
        /// and the gateway handler reads them back; SFLoader also uses them to build image URLs
        /// inside stylesheets.
        /// </summary>
        protected const string RESOURCE_TYPE = "TP";
        protected const string BASEPATH = "BP";
        protected const string RESOURCE_NAME = "RN";

        /// <summary>
        /// Gateway address without any query string, taken from the base class handle; it is the
        /// prefix for URLs that point back at this loader.
        /// </summary>
        protected string GATEWAY_URL
        {
            get
            {
                return GetBaseSpecificResourceHandle();
            }
        }

        #region --PlaceHolder--
        /// <summary>
        /// A source/target pair. In the path and name lists both parts are literal text for
        /// string.Replace; in the script and style lists Source is a regex pattern and Target a
        /// replacement that may use $1-style group references.
        /// </summary>
        [Serializable]
        public class PlaceHolder
        {
            string mstrSource = string.Empty;
            string mstrTarget = string.Empty;

            public PlaceHolder(string strSource, string strTarget)
            {
                mstrSource = strSource;
                mstrTarget = strTarget;
            }

            public string Source
            {
                get
                {
                    return mstrSource;
                }
            }

            public string Target
            {
                get
                {
                    return mstrTarget;
                }
                set
                {
                    mstrTarget = value;
                }
            }

        }


        [Serializable]
        public class PlaceHolderList : List<PlaceHolder>
        {

        }
        #endregion

        /// <summary>
        /// Per-request state: each gateway call overwrites these from the query string before
        /// ToStream and WriteContent read them.
        /// </summary>
        protected string mstrResourceType = string.Empty;
        protected string mstrBasepath = string.Empty;
        protected string mstrResourceName = string.Empty;

        /// <summary>
        /// Each list is applied in insertion order, so a later entry works on the output of the
        /// earlier ones.
        /// </summary>
        private PlaceHolderList mobjPathPlaceholders = new PlaceHolderList();
        private PlaceHolderList mobjNamePlaceholders = new PlaceHolderList();
        private PlaceHolderList mobjScriptRegexReplacements = new PlaceHolderList();
        private PlaceHolderList mobjStyleRegexReplacements = new PlaceHolderList();

        /// <summary>
        /// The flag is ignored here; the base is registered under this type's name.
        /// </summary>
        public EmbeddedLoaderBase(bool blnSkipInitialize)
            : base(typeof(EmbeddedLoaderBase).FullName, typeof(EmbeddedLoaderBase))
        {

        }

        public EmbeddedLoaderBase()
            : base(typeof(EmbeddedLoaderBase).FullName, typeof(EmbeddedLoaderBase))
        {

        }

        /// <summary>
        /// Lets subclasses register under their own type name and type, as SFLoader does.
        /// </summary>
        public EmbeddedLoaderBase(string strTypeName, Type objType)
            : base(strTypeName, objType)
        {

        }

        /// <summary>
        /// Presets base path and name so GetSpecificResourceHandle can build a URL for one specific
        /// resource before any request has been handled.
        /// </summary>
        protected internal EmbeddedLoaderBase(string strBasePath, string strResourceName, string strTypeName, Type objType)
            : base(strTypeName, objType)
        {
            mstrBasepath = strBasePath;
            mstrResourceName = strResourceName;
        }

        IStaticGatewayHandler IStaticGateway.GetGatewayHandler(IContext objContext)
        {
            // The explicit interface member forwards to a protected virtual method so subclasses
            // can override request handling.
            return IStaticGatewayGetGatewayHandler(objContext);
        }

        protected virtual IStaticGatewayHandler IStaticGatewayGetGatewayHandler(IContext objContext)
        {
            NameValueCollection objQueryString = objContext.HostContext.Request.QueryString;
            // A missing TP value is turned into an empty string just below, so the ToLower calls
            // in WriteContent never see null.
            mstrResourceType = HttpUtility.UrlDecode(objQueryString[RESOURCE_TYPE]);
            mstrBasepath = objQueryString[BASEPATH];
            // The name rules run on the value as taken from the query string, and decoding happens
            // afterwards; the path follows the same order once its null check has passed.
            mstrResourceName = HttpUtility.UrlDecode(PerformNameReplacements(objQueryString[RESOURCE_NAME]));

            if (mstrResourceType == null)
                mstrResourceType = string.Empty;

            // A missing BP parameter becomes an empty base path before the path replacements.
            if (mstrBasepath == null)
                mstrBasepath = string.Empty;
            mstrBasepath = HttpUtility.UrlDecode(PerformPathReplacements(mstrBasepath));

            // The content type is derived from the resource name, so the name must keep its
            // extension through the replacements.
            Write(objContext, Gizmox.WebGUI.CommonUtils.GetMimeType(mstrResourceName));

            // The response has been written in full above; no separate handler object is returned.
            return null;
        }

        #region --Placeholders--
        protected PlaceHolderList PathPlaceholders
        {
            get
            {
                return mobjPathPlaceholders;
            }
        }

        protected PlaceHolderList NamePlaceHolders
        {
            get
            {
                return mobjNamePlaceholders;
            }
        }

        protected PlaceHolderList ScriptRegexReplacements
        {
            get
            {
                return mobjScriptRegexReplacements;
            }
        }

        protected PlaceHolderList StyleRegexReplacements
        {
            get
            {
                return mobjStyleRegexReplacements;
            }
        }

        /// <summary>
        /// Plain string replacement of every occurrence, one rule after another; SFLoader's
        /// Initialize shows a traced example.
        /// </summary>
        protected virtual string PerformPathReplacements(string strPath)
        {
            string strResult = strPath;

            foreach (PlaceHolder objPlaceholder in PathPlaceholders)
                strResult = strResult.Replace(objPlaceholder.Source, objPlaceholder.Target);

            return strResult;
        }

        protected virtual string PerformNameReplacements(string strName)
        {
            string strResult = strName;

            foreach (PlaceHolder objPlaceholder in NamePlaceHolders)
                strResult = strResult.Replace(objPlaceholder.Source, objPlaceholder.Target);

            return strResult;
        }

        /// <summary>
        /// Regex.Replace replaces every match of the pattern, and each rule runs over the whole
        /// text produced by the rule before it.
        /// </summary>
        protected virtual string PerformScriptReplacements(string strScript)
        {
            foreach (PlaceHolder objReplacement in ScriptRegexReplacements)
                strScript = Regex.Replace(strScript, objReplacement.Source, objReplacement.Target);

            return strScript;
        }

        protected virtual string PerformStyleReplacements(string strStyle)
        {
            foreach (PlaceHolder objReplacement in StyleRegexReplacements)
                strStyle = Regex.Replace(strStyle, objReplacement.Source, objReplacement.Target);

            return strStyle;
        }
        #endregion

        /// <summary>
        /// Headers and content type are set before any body is written, because WriteContent
        /// streams straight into the response.
        /// </summary>
        protected virtual void Write(IContext objContext, string strContentType)
        {
            WriteCacheHeaders(objContext);
            WriteContentType(objContext, strContentType);
            WriteContent(objContext);
        }

        protected virtual void WriteCacheHeaders(IContext objContext)
        {
            // With caching on, the response is public and expires in one year, and
            // SetValidUntilExpires(true) lets the cached copy be used until then. Otherwise it
            // expires immediately and is marked no-cache.
            if (ConfigHelper.IsCacheEnabled)
            {
                objContext.HostContext.Response.Cache.SetExpires(DateTime.Now.AddYears(1));
                objContext.HostContext.Response.Cache.SetCacheability(HttpCacheability.Public);
                objContext.HostContext.Response.Cache.SetValidUntilExpires(true);
            }
            else
            {
                objContext.HostContext.Response.Cache.SetExpires(DateTime.Now);
                objContext.HostContext.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                objContext.HostContext.Response.Cache.SetValidUntilExpires(false);
            }
        }

        protected virtual void WriteContentType(IContext objContext, string strContentType)
        {
            objContext.HostContext.Response.ContentType = strContentType;
        }

        protected virtual void WriteContent(IContext objContext)
        {
            // The comparison ignores case, so "Style" and "Script" from RenvoNorContext's URLs
            // both take the text path.
            if (mstrResourceType.ToLower() == "style" || mstrResourceType.ToLower() == "script")
            {
                // The resource is copied into memory first and the reader works on that copy.
                using (MemoryStream objCopyStream = new MemoryStream())
                {
                    using (Stream objStream = this.ToStream())
                    {
                        CopyStream(objStream, objCopyStream);
                        // Copying leaves the position at the end; without rewinding, ReadToEnd
                        // would return an empty string.
                        objCopyStream.Seek(0, SeekOrigin.Begin);

                        using (StreamReader objFileReader = new StreamReader(objCopyStream))
                        {
                            // StreamReader decodes with its default UTF-8 handling, which detects
                            // a byte order mark; Response.Write then re-encodes the text with the
                            // response encoding.
                            string strFileContents = objFileReader.ReadToEnd();
                            if (mstrResourceType.ToLower() == "style")
                                strFileContents = PerformStyleReplacements(strFileContents);
                            else if (mstrResourceType.ToLower() == "script")
                                strFileContents = PerformScriptReplacements(strFileContents);
                            objContext.HostContext.Response.Write(strFileContents);
                        }
                    }
                }
            }
            else
            {
                using (Stream objStream = this.ToStream())
                {
                    // Binary resources such as images skip all replacements and are copied byte
                    // for byte.
                    CopyStream(objStream, objContext.HostContext.Response.OutputStream);
                }
            }
        }

        #region --Publics--

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsServerResource
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the resource content as stream.
        /// </summary>
        /// <returns>The resource content as stream.</returns>
        public override Stream ToStream()
        {
            // Example: BP "A.B" and RN "c.css" give "A.B.c.css". When no resource has that name,
            // GetManifestResourceStream returns null, CopyStream writes nothing, and the body is
            // empty.
            string strFullname = mstrBasepath + "." + mstrResourceName;
            return ResourcesAssembly.GetManifestResourceStream(strFullname);
        }

        /// <summary>
        /// Returns a string representing a client url for fetching the resource.
        /// </summary>
        /// <returns>A string representing a client url for fetching the resource.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override string GetSpecificResourceHandle()
        {
            // Example: with base handle H, BP "A.B", RN "c.css" and type "Style" the result is
            // "H?BP=A.B&RN=c.css&TP=Style"; base path and name are URL-encoded, the type is not.
            return string.Format("{0}?{1}={2}&{3}={4}&{5}={6}", GetBaseSpecificResourceHandle(), BASEPATH, HttpUtility.UrlEncode(mstrBasepath), RESOURCE_NAME, HttpUtility.UrlEncode(mstrResourceName), RESOURCE_TYPE, mstrResourceType);
        }

        public virtual Assembly ResourcesAssembly
        {
            get
            {
                // The runtime type's assembly is used, so a subclass in another assembly reads its
                // own resources unless it overrides this.
                return GetType().Assembly;
            }
        }

        public override string File
        {
            get
            {
                // The getter reports the runtime type's full name; the setter discards any value.
                return GetType().FullName;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gives access to the base class URL without the query that this class's override appends.
        /// </summary>
        protected string GetBaseSpecificResourceHandle()
        {
            return base.GetSpecificResourceHandle();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Copies in 32 KB chunks until Read returns 0; if either stream is null, nothing is
        /// copied.
        /// </summary>
        private static void CopyStream(Stream objFromStream, Stream objToStream)
        {
            if ((objFromStream != null) && (objToStream != null))
            {
                int intRead;
                byte[] arrData = new byte[32768];
                while ((intRead = objFromStream.Read(arrData, 0, arrData.Length)) > 0)
                {
                    objToStream.Write(arrData, 0, intRead);
                }
            }
        }

        #endregion
    }
}
