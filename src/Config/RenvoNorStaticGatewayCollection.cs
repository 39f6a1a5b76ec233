namespace RenvoNor.Themes.Config
{
    using System;
    using System.Configuration;

    /// <summary>
    /// A static gateway collection configuration.
    /// </summary>
    [ConfigurationCollection(typeof(RenvoNorStaticGatewayConfig))]
    public class RenvoNorStaticGatewayCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// The Property name.
        /// </summary>
        internal const string PropertyName = "Include";

        /// <summary>
        /// The collection type.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // As with the script collection, items are plain Include tags with no add, remove
                // or clear tags.
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// Gets the element (tag) name identified with the collection.
        /// </summary>
        protected override string ElementName
        {
            get
            {
                return PropertyName;
            }
        }

        /// <summary>
        /// Get the element by index.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <returns>The element.</returns> 
        public new RenvoNorStaticGatewayConfig this[int idx]
        {
            get
            {
                return (RenvoNorStaticGatewayConfig)BaseGet(idx);
            }
        }

        /// <summary>
        /// Get the element by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The element.</returns>
        public new RenvoNorStaticGatewayConfig this[string key]
        {
            get
            {
                // BaseGet returns null when no gateway has this GatewayType.
                return (RenvoNorStaticGatewayConfig)BaseGet(key);
            }
        }

        /// <summary>
        /// Checks if an element name is "Include".
        /// </summary>
        /// <param name="elementName">The element name.</param>
        protected override bool IsElementName(string elementName)
        {
            // Tag matching ignores case, so any casing of "Include" is accepted.
            return (elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Gets if the collection is read only.
        /// </summary>
        public override bool IsReadOnly()
        {
            // Returning false leaves the collection modifiable at run time.
            return false;
        }

        /// <summary>
        /// Creates a new static gateway element.
        /// </summary>
        /// <returns>The new element.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // Gateway elements carry only a GatewayType attribute.
            return new RenvoNorStaticGatewayConfig();
        }

        /// <summary>
        /// Get element key.
        /// </summary>
        /// <param name="gatewayInclude">An element.</param>
        protected override object GetElementKey(ConfigurationElement gatewayInclude)
        {
            // GatewayType is the key, so each gateway type should appear once per collection.
            return ((RenvoNorStaticGatewayConfig)gatewayInclude).GatewayType;
        }
    }
}
