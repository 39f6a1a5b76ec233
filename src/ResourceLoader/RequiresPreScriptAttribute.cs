namespace RenvoNor.Themes.ResourceLoader
{
    using System;

    /// <summary>
    /// A required include type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
    public class RequiresPreScriptAttribute : RequiresResourceAttribute
    {
        /// <summary>
        /// Constructs a RequiresPreScript attribute.
        /// </summary>
        /// <param name="strIncludeName">The include name.</param>
        public RequiresPreScriptAttribute(string strIncludeName)
            : base(strIncludeName)
        {
        }
    }
}
