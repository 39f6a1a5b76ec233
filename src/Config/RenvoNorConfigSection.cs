namespace RenvoNor.Themes.Config
{
    using System.Configuration;

    /// <summary>
    /// RenvoNor configuration section
    /// </summary>
    public class RenvoNorConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets the collection of PreIncludeScripts directories.
        /// </summary>
        [ConfigurationProperty("PreIncludeScripts")]
        public RenvoNorScriptLoadCollection PreIncludeScripts
        {
            get
            {
                // An absent element yields an empty collection rather than null, because the
                // configuration system creates the default.
                return (RenvoNorScriptLoadCollection)this["PreIncludeScripts"];
            }
            set
            {
                this["PreIncludeScripts"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of PostIncludeScripts directories.
        /// </summary>
        [ConfigurationProperty("PostIncludeScripts")]
        public RenvoNorScriptLoadCollection PostIncludeScripts
        {
            get
            {
                return (RenvoNorScriptLoadCollection)this["PostIncludeScripts"];
            }
            set
            {
                this["PostIncludeScripts"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of PreIncludeStyles directories.
        /// </summary>
        [ConfigurationProperty("PreIncludeStyles")]
        public RenvoNorScriptLoadCollection PreIncludeStyles
        {
            get
            {
                return (RenvoNorScriptLoadCollection)this["PreIncludeStyles"];
            }
            set
            {
                this["PreIncludeStyles"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of PostIncludeStyles directories.
        /// </summary>
        [ConfigurationProperty("PostIncludeStyles")]
        public RenvoNorScriptLoadCollection PostIncludeStyles
        {
            get
            {
                return (RenvoNorScriptLoadCollection)this["PostIncludeStyles"];
            }
            set
            {
                this["PostIncludeStyles"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of IncludeDynamicScripts directories.
        /// </summary>
        [ConfigurationProperty("IncludeDynamicScripts")]
        public RenvoNorScriptLoadCollection IncludeDynamicScripts
        {
            get
            {
                // The dynamic script and style lists use the same Include tag shape as the pre and
                // post lists.
                return (RenvoNorScriptLoadCollection)this["IncludeDynamicScripts"];
            }
            set
            {
                this["IncludeDynamicScripts"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of  IncludeDynamicStyles directories.
        /// </summary>
        [ConfigurationProperty("IncludeDynamicStyles")]
        public RenvoNorScriptLoadCollection IncludeDynamicStyles
        {
            get
            {
                return (RenvoNorScriptLoadCollection)this["IncludeDynamicStyles"];
            }
            set
            {
                this["IncludeDynamicStyles"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of RegisterStaticGateways directories.
        /// </summary>
        [ConfigurationProperty("RegisterStaticGateways")]
        public RenvoNorStaticGatewayCollection RegisterStaticGateways
        {
            get
            {
                // Gateway entries use a different element type, keyed by GatewayType instead of
                // IncludeName.
                return (RenvoNorStaticGatewayCollection)this["RegisterStaticGateways"];
            }
            set
            {
                this["RegisterStaticGateways"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Syncfusion configuration.
        /// </summary>
        [ConfigurationProperty("Syncfusion")]
        public RenvoNorSyncfusionConfig Syncfusion
        {
            get
            {
                // The Syncfusion child is optional, and when it is absent its Theme is empty.
                return (RenvoNorSyncfusionConfig)this["Syncfusion"];
            }
            set
            {
                this["Syncfusion"] = value;
            }
        }
    }
}
