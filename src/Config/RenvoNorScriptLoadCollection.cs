namespace RenvoNor.Themes.Config
{
    using System;
    using System.Configuration;

    /// <summary>
    /// The script loading configuration collection class.
    /// </summary>
    [ConfigurationCollection(typeof(RenvoNorScriptLoadConfig))]
    public class RenvoNorScriptLoadCollection : ConfigurationElementCollection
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
                // Items appear as plain child tags named by ElementName, with no add, remove or
                // clear tags.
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
        public new RenvoNorScriptLoadConfig this[int idx]
        {
            get
            {
                return (RenvoNorScriptLoadConfig)BaseGet(idx);
            }
        }

        /// <summary>
        /// Get the element by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The element.</returns>
        public new RenvoNorScriptLoadConfig this[string key]
        {
            get
            {
                // BaseGet returns null when no element has this IncludeName.
                return (RenvoNorScriptLoadConfig)BaseGet(key);
            }
        }

        /// <summary>
        /// Checks if an element name is "Include".
        /// </summary>
        /// <param name="elementName">The element name.</param>
        protected override bool IsElementName(string elementName)
        {
            // Tag matching ignores case, so "include" is accepted as well as "Include".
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
        /// Creates a new ScriptInclude element.
        /// </summary>
        /// <returns>The new element.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new RenvoNorScriptLoadConfig();
        }

        /// <summary>
        /// Get element key.
        /// </summary>
        /// <param name="scriptInclude">An element.</param>
        protected override object GetElementKey(ConfigurationElement scriptInclude)
        {
            // IncludeName is the lookup key, so each Include tag in one collection should carry a
            // distinct name.
            return ((RenvoNorScriptLoadConfig)scriptInclude).IncludeName;
        }
    }
}
