/*
 * Describes one Include element of the static-gateway list. It has a single required GatewayType
 * string, which RenvoNorStaticGatewayCollection uses as the element key.
 */
namespace RenvoNor.Themes.Config
{
    using System.Configuration;

    /// <summary>
    /// A static gateway configuration class.
    /// </summary>
    public class RenvoNorStaticGatewayConfig : ConfigurationElement
    {
        /// <summary>
        /// The value is kept as plain text, and IsRequired means the attribute must be present.
        /// </summary>
        [ConfigurationProperty("GatewayType", IsKey = true, IsRequired = true, DefaultValue = "")]
        public string GatewayType
        {
            get
            {
                return (string)this["GatewayType"];
            }
            set
            {
                this["GatewayType"] = value;
            }
        }
    }
}
