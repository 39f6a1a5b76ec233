namespace RenvoNor.Themes.ResourceLoader
{
    using System;

    /// <summary>
    /// A required include type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class RequiresPostStyleAttribute : RequiresResourceAttribute
    {
        /// <summary>
        /// Constructs a RequiresPostStyle attribute.
        /// </summary>
        /// <param name="strIncludeName">The include name.</param>
        public RequiresPostStyleAttribute(string strIncludeName)
            : base(strIncludeName)
        {
        }
    }
}
