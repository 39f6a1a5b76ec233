// Stand-in for the host web framework (Gizmox.WebGUI), which no registry serves: only the members
// that RenvoNor.Themes calls, doing their work over Mono's real System.Web.
using System.Web;

using Gizmox.WebGUI.Common.Interfaces;

namespace Gizmox.WebGUI.Forms
{
    /// <summary>
    /// Gives the host context of the request being served.
    /// </summary>
    public class VWGContext
    {
        public static IContext Current
        {
            get
            {
                return HttpContext.Current == null ? null : (IContext)HttpContext.Current.Items[typeof(VWGContext)];
            }
            internal set
            {
                HttpContext.Current.Items[typeof(VWGContext)] = value;
            }
        }
    }
}

namespace Gizmox.WebGUI.Forms.Themes
{
    /// <summary>
    /// A theme that the host can be set to; its name is its type's.
    /// </summary>
    public class Theme
    {
        public virtual string Name
        {
            get
            {
                return GetType().Name;
            }
        }
    }

    public class Analytics : Theme { }
    public class Android : Theme { }
    public class AndroidMobile : Theme { }
    public class Default : Theme { }
    public class FaceBook : Theme { }
    public class Gmail : Theme { }
    public class Graphite : Theme { }
    public class LiveOffice : Theme { }
    public class Office2010 : Theme { }
    public class Vista : Theme { }
    public class iOS : Theme { }
    public class iOS6Mobile : Theme { }
    public class iOS7 : Theme { }
}
