/*
 * A url that names no registered gateway makes Router write a page. Its title is the current
 * theme's name, PreStyle and PreScript includes go in the head, and PostStyle and PostScript
 * includes go in the body. The first test checks the order of those includes, and the second
 * checks that each skin type exists.
 */
using System;
using System.Linq;

using Gizmox.WebGUI.Forms.Themes;
using RenvoNor.Themes.Example;
using Xunit;

namespace RenvoNor.Themes.Tests
{
    /// <summary>
    /// Pages served through RenvoNorRouter: the includes that RenvoNorContext writes, and the skins.
    /// </summary>
    public class PageTests
    {
        private const string GATEWAY = "RenvoNor.ResourceLoader.SFLoader.wgx";

        [Fact]
        public void PageHoldsConfiguredThenDynamicIncludesAndTheConfiguredSkin()
        {
            string strHead;
            // The leading slash is trimmed by ProcessRequest, and "default" is no gateway name, so
            // the page path is taken.
            string strPage = TestHost.Get(TestHost.Create<ExampleHost>(), "/default.wgx", out strHead);

            Assert.StartsWith("200", strHead);
            // The title comes from Theme.Name, which is the type name of the configured theme
            // type.
            Assert.Contains("<title>VWGOffice2010</title>", strPage);

            // The expected order follows Router's format: pre styles, then pre scripts, then
            // "</head>", then post styles and post scripts. Within each group, configured entries
            // are expected before those that GridControl's attributes bring in.
            string[] arrExpected = new string[]
            {
                "<link href=\"" + GATEWAY + "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content/ejthemes/web/[%Theme]&RN=ej.theme.css\" type=\"text/css\" rel=\"stylesheet\"/>",
                "<link href=\"" + GATEWAY + "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content&RN=ej.grid.css\" type=\"text/css\" rel=\"stylesheet\"/>",
                "<script language=\"JavaScript\" src=\"" + GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.core.js\"></script>",
                "<script language=\"JavaScript\" src=\"" + GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.grid.js\"></script>",
                "</head>",
                "<link href=\"" + GATEWAY + "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content&RN=ej.overrides.css\" type=\"text/css\" rel=\"stylesheet\"/>",
                "<link href=\"" + GATEWAY + "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content&RN=ej.grid.print.css\" type=\"text/css\" rel=\"stylesheet\"/>",
                "<script language=\"JavaScript\" src=\"" + GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.start.js\"></script>",
                "<script language=\"JavaScript\" src=\"" + GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.grid.start.js\"></script>",
            };
            // Keeping "</head>" alongside the includes lets one array comparison also prove which
            // side of the head each include falls on.
            string[] arrIncludes = strPage.Split('\n').Where(strLine => strLine.StartsWith("<link") || strLine.StartsWith("<script") || strLine == "</head>").ToArray();

            // The control's "Chart" is not defined in Web.config, so it adds nothing.
            Assert.Equal(arrExpected, arrIncludes);
        }

        [Fact]
        public void EachSkinIsAThemeOfTheHost()
        {
            // Each name, prefixed with VWG, must resolve in the assembly that holds VWGDefault.
            // GetType is called with throwOnError true, so a missing skin fails the test.
            string[] arrSkins = { "Analytics", "Android", "AndroidMobile", "Default", "Facebook", "Gmail", "Graphite", "LiveOffice", "Office2010", "Vista", "iOS", "iOS6Mobile", "iOS7" };

            foreach (string strSkin in arrSkins)
                Assert.IsAssignableFrom<Theme>(Activator.CreateInstance(typeof(VWGDefault).Assembly.GetType("RenvoNor.Themes.VWG" + strSkin, true)));
        }
    }
}
