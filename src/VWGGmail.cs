/*
 * Declares a skin derived from the framework's Gmail theme that adds nothing; its constructor and
 * InitializeComponent are empty.
 */
using Gizmox.WebGUI.Common;
using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Forms.Themes;
using RenvoNor.Themes.Server;

namespace RenvoNor.Themes
{
    /// <summary>
    /// Represents a Gmail skin.
    /// </summary>
    public class VWGGmail : Gmail
    {
        #region Methods

        private void InitializeComponent()
        {
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Ctor.
        /// </summary>
        public VWGGmail()
        { }
        #endregion
    }
}
