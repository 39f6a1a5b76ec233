/*
 * Describes one Include entry in the RenvoNor script and style lists. It holds four required
 * string attributes, read and written through the ConfigurationElement indexer, and IncludeName is
 * the key that RenvoNorScriptLoadCollection uses to identify each element.
 */
namespace RenvoNor.Themes.Config
{
    using System.Configuration;

    /// <summary>
    /// A ScriptLoad include configuration class.
    /// </summary>
    public class RenvoNorScriptLoadConfig : ConfigurationElement
    {
        /// <summary>
        /// The collection's string indexer looks elements up by this value, because GetElementKey
        /// returns it.
        /// </summary>
        [ConfigurationProperty("IncludeName", IsKey = true, IsRequired = true, DefaultValue = "")]
        public string IncludeName
        {
            get
            {
                return (string)this["IncludeName"];
            }
            set
            {
                this["IncludeName"] = value;
            }
        }

        /// <summary>
        /// Basepath, Resource and Loader are required as well, so an Include element missing any of
        /// them fails when the section loads, even though a default is declared.
        /// </summary>
        [ConfigurationProperty("Basepath", IsKey = false, IsRequired = true, DefaultValue = "")]
        public string Basepath
        {
            get
            {
                return (string)this["Basepath"];
            }
            set
            {
                this["Basepath"] = value;
            }
        }

        [ConfigurationProperty("Resource", IsKey = false, IsRequired = true, DefaultValue = "")]
        public string Resource
        {
            get
            {
                return (string)this["Resource"];
            }
            set
            {
                this["Resource"] = value;
            }
        }

        [ConfigurationProperty("Loader", IsKey = false, IsRequired = true, DefaultValue = "")]
        public string Loader
        {
            get
            {
                return (string)this["Loader"];
            }
            set
            {
                this["Loader"] = value;
            }
        }
    }
}
