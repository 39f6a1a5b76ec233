namespace RenvoNor.Themes.ResourceLoader
{
    using System;

    /// <summary>
    /// A required include type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
    public class RequiresPostScriptAttribute : RequiresResourceAttribute
    {
        /// <summary>
        /// Constructs a RequiresPostScript attribute.
        /// </summary>
        /// <param name="strIncludeName">The include name.</param>
        public RequiresPostScriptAttribute(string strIncludeName)
            : base(strIncludeName)
        {
        }
    }
}
