/*
 * Declares a skin built on the framework's iOS6Mobile theme that adds nothing; the constructor and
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
    /// Represents a iOS6Mobile skin.
    /// </summary>
    public class VWGiOS6Mobile : iOS6Mobile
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
        public VWGiOS6Mobile()
        { }
        #endregion
    }
}
