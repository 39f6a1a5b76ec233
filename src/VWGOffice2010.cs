/*
 * Declares a skin that takes the framework's Office2010 theme as it is; the constructor and
 * InitializeComponent contain no code.
 */
using Gizmox.WebGUI.Common;
using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Forms.Themes;
using RenvoNor.Themes.Server;

namespace RenvoNor.Themes
{
    /// <summary>
    /// Represents an Office 2010 skin.
    /// </summary>
    public class VWGOffice2010 : Office2010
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
        public VWGOffice2010()
        { }
        #endregion
    }
}
