/*
 * Describes the optional Syncfusion element of the RenvoNor section, which carries one Theme
 * attribute; when that attribute is absent, Theme reads as the empty-string default rather than
 * null.
 */
namespace RenvoNor.Themes.Config
{
    using System.Configuration;

    /// <summary>
    /// The Syncfusion configuration class.
    /// </summary>
    public class RenvoNorSyncfusionConfig : ConfigurationElement
    {
        [ConfigurationProperty("Theme", IsKey = false, IsRequired = false, DefaultValue = "")]
        public string Theme
        {
            get
            {
                return (string)this["Theme"];
            }
            set
            {
                this["Theme"] = value;
            }
        }
    }
}
