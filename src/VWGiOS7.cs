/*
 * Declares a skin that reuses the framework's iOS7 theme as it is, with an empty constructor and
 * an empty InitializeComponent.
 */
using Gizmox.WebGUI.Common;
using Gizmox.WebGUI.Common.Interfaces;
using Gizmox.WebGUI.Common.Resources;
using Gizmox.WebGUI.Forms.Themes;
using RenvoNor.Themes.Server;

namespace RenvoNor.Themes
{
    /// <summary>
    /// Represents a iOS7 skin.
    /// </summary>
    public class VWGiOS7 : iOS7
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
        public VWGiOS7()
        { }
        #endregion
    }
}
