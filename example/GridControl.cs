using RenvoNor.Themes.ResourceLoader;

namespace RenvoNor.Themes.Example
{
    /// <summary>
    /// An application's control that asks for the grid's scripts and styles; Web.config registers it.
    /// "Chart" is not among the dynamic includes that Web.config defines, so it is left out.
    /// </summary>
    [RequiresPreScript("Grid")]
    [RequiresPreScript("Chart")]
    [RequiresPostScript("GridStart")]
    [RequiresPreStyle("GridTheme")]
    [RequiresPostStyle("GridPrint")]
    public class GridControl
    {
    }
}
