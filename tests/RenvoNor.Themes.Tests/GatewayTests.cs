/*
 * Each test runs requests against its own host from TestHost.Create, which is a fresh copy of the
 * example application, so one test's Web.config change cannot reach another. Requests go to the
 * SFLoader gateway's url with the query keys TP, BP and RN. Each test checks the status line and
 * headers collected in strHead, and the response body.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;

using RenvoNor.Themes.Example;
using Xunit;

namespace RenvoNor.Themes.Tests
{
    /// <summary>
    /// Resources served by the SFLoader gateway that RegisterStaticGateways names.
    /// </summary>
    public class GatewayTests
    {
        /// <summary>
        /// The stub host routes a request by its file name without extension, and a gateway's url
        /// is its type name plus ".wgx", so this name must match the registered gateway type
        /// exactly.
        /// </summary>
        private const string GATEWAY = "RenvoNor.ResourceLoader.SFLoader.wgx";
        /// <summary>
        /// The base path that rewritten image urls are expected to carry. It is dotted with a dash,
        /// while the manifest name read at 585 uses common_images.
        /// </summary>
        private const string IMAGES = "BP=RenvoNor.Syncfusion.Packages.Content.ejthemes.web.common-images";

        [Fact]
        public void StylesheetHasTheConfiguredThemeAndImageUrlsOfTheGateway()
        {
            string strHead;
            // The [%Theme] placeholder goes into the url as it stands. The test expects the
            // configured theme's stylesheet back, here flat-lime.
            string strStyle = TestHost.Get(TestHost.Create<ExampleHost>(), GATEWAY + "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content/ejthemes/web/[%Theme]&RN=ej.theme.css", out strHead);

            Assert.Contains("Content-Type: text/css", strHead);
            Assert.Contains("Cache-Control: public", strHead);
            Assert.Contains("flat-lime theme", strStyle);
            // Relative image urls in the stylesheet are expected to point back at the gateway,
            // with IMAGES as the base path and the image's file name as RN.
            Assert.Contains("url('" + GATEWAY + "?" + IMAGES + "&RN=sprite.png')", strStyle);
            Assert.Contains("url('" + GATEWAY + "?" + IMAGES + "&RN=arrow.png')", strStyle);
            // A minified line: a common image url without a query, then another image url with a query.
            Assert.Contains(".e-check{background-image:url('" + GATEWAY + "?" + IMAGES + "&RN=arrow.png')}.e-radio{background-image:url('images/radio.png?v=2')}", strStyle);
            // No raw common-images/ path may remain, so every such url in the stylesheet must have
            // been rewritten.
            Assert.DoesNotContain("common-images/", strStyle);
        }

        [Fact]
        public void ImageIsServedAsItsBytes()
        {
            string strHead;
            // ProcessRequest is called directly rather than TestHost.Get, because decoding a PNG
            // as UTF-8 would change its bytes.
            byte[] arrImage = TestHost.Create<ExampleHost>().ProcessRequest(GATEWAY + "?" + IMAGES + "&RN=sprite.png", out strHead);

            MemoryStream objExpected = new MemoryStream();
            // The expected bytes are read straight from the embedded resource, so the served image
            // must match it byte for byte.
            Assembly.Load("RenvoNor.Syncfusion.Packages").GetManifestResourceStream("RenvoNor.Syncfusion.Packages.Content.ejthemes.web.common_images.sprite.png").CopyTo(objExpected);

            Assert.Contains("Content-Type: image/png", strHead);
            Assert.Equal(objExpected.ToArray(), arrImage);
        }

        [Fact]
        public void ScriptIsServed()
        {
            string strHead;
            string strScript = TestHost.Get(TestHost.Create<ExampleHost>(), GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.core.js", out strHead);

            Assert.Contains("Content-Type: application/javascript", strHead);
            Assert.Contains("concat(\"Core\")", strScript);
        }

        [Fact]
        public void ResourceHandleUrlServesItsResource()
        {
            // A TestHost is needed because GetResourceHandleUrl has to run inside the ASP.NET
            // application domain. The base path is given dotted, and the url it yields must still
            // serve the grid script.
            TestHost objHost = TestHost.Create<TestHost>();
            string strUrl = objHost.GetResourceHandleUrl("RenvoNor.Syncfusion.Packages.Scripts", "ej.grid.js");

            string strHead;
            Assert.StartsWith(GATEWAY + "?", strUrl);
            Assert.Contains("concat(\"Grid\")", TestHost.Get(objHost, strUrl, out strHead));
        }

        [Fact]
        public void WithoutCachingResponsesAreNotCached()
        {
            // The added setting makes ConfigHelper.IsCacheEnabled parse as false. Without it, the
            // test at 569 expects public caching.
            ExampleHost objHost = TestHost.Create<ExampleHost>(objConfig =>
                objConfig.Element("appSettings").Add(new XElement("add", new XAttribute("key", "Gizmox.WebGUI.CacheEnabled"), new XAttribute("value", "false"))));

            string strHead;
            TestHost.Get(objHost, GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.core.js", out strHead);

            Assert.Contains("Cache-Control: no-cache", strHead);
        }

        [Fact]
        public void MissingResourceOrBasePathGivesAnEmptyBody()
        {
            ExampleHost objHost = TestHost.Create<ExampleHost>();
            string strHead;

            // A missing resource still gives status 200 with an empty body. The same holds when BP
            // is absent (632).
            Assert.Equal(string.Empty, TestHost.Get(objHost, GATEWAY + "?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=missing.js", out strHead));
            Assert.StartsWith("200", strHead);
            Assert.Equal(string.Empty, TestHost.Get(objHost, GATEWAY + "?TP=Script&RN=ej.core.js", out strHead));
            Assert.StartsWith("200", strHead);
        }

        [Fact]
        public void EmbeddedLoaderBaseEntryRegistersItsOwnGateway()
        {
            // Adds a RegisterStaticGateways entry, after which EmbeddedLoaderBase is expected to
            // answer at its own type name's url. Only the content type is checked, so the body may
            // be empty.
            ExampleHost objHost = TestHost.Create<ExampleHost>(objConfig =>
                objConfig.Element("RenvoNor.Config").Element("RegisterStaticGateways").Add(new XElement("Include", new XAttribute("GatewayType", "RenvoNor.ResourceLoader.EmbeddedLoaderBase"))));

            string strHead;
            TestHost.Get(objHost, "RenvoNor.ResourceLoader.EmbeddedLoaderBase.wgx?TP=Script&BP=RenvoNor.Themes&RN=none.js", out strHead);

            Assert.Contains("Content-Type: application/javascript", strHead);
        }
    }
}
