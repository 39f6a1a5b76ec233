namespace RenvoNor.Themes.ResourceLoader
{
    using System;

    /// <summary>
    /// A required include type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class RequiresPreStyleAttribute : RequiresResourceAttribute
    {
        /// <summary>
        /// Constructs a RequiresPreStyle attribute.
        /// </summary>
        /// <param name="strIncludeName">The include name.</param>
        public RequiresPreStyleAttribute(string strIncludeName)
            : base(strIncludeName)
        {
        }
    }
}
