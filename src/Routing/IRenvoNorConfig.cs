namespace RenvoNor.Themes.Routing
{
    using global::RenvoNor.Themes.Config;

    /// <summary>
    /// Exposes the pre and post script and style lists plus the theme name, without the dynamic
    /// lists or the gateways.
    /// </summary>
    public interface IRenvoNorConfig
    {
        /// <summary>
        /// Gets the PreIncludeScripts.
        /// </summary>
        RenvoNorScriptLoadCollection PreIncludeScripts
        {
            get;
        }

        /// <summary>
        /// Gets the PostIncludeScripts.
        /// </summary>
        RenvoNorScriptLoadCollection PostIncludeScripts
        {
            get;
        }

        /// <summary>
        /// Gets the PreIncludeStyles.
        /// </summary>
        RenvoNorScriptLoadCollection PreIncludeStyles
        {
            get;
        }

        /// <summary>
        /// Gets the PostIncludeStyles.
        /// </summary>
        RenvoNorScriptLoadCollection PostIncludeStyles
        {
            get;
        }

        /// <summary>
        /// Gets the SyncFusion theme
        /// </summary>
        string SyncFusionTheme
        {
            // The name differs in case from the section's Syncfusion element, so an implementer
            // has to map between the two.
            get;
        }
    }
}
