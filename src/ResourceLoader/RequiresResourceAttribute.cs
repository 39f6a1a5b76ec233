namespace RenvoNor.Themes.ResourceLoader
{
    using System;

    /// <summary>
    /// The base required include attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class RequiresResourceAttribute : Attribute
    {
        public string IncludeName
        {
            get
            {
                return mstrIncludeName;
            }
        }
        /// <summary>
        /// The field starts empty, but the constructor always overwrites it, even with null.
        /// </summary>
        private string mstrIncludeName = string.Empty;

        /// <summary>
        /// Constructs a RequiresResource attribute.
        /// </summary>
        /// <param name="strIncludeName">The include name.</param>
        public RequiresResourceAttribute(string strIncludeName)
        {
            // The name is stored as given, with no trimming, case change or null check.
            this.mstrIncludeName = strIncludeName;
        }
    }
}
