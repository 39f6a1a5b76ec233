/*
 * These tests check that the Syncfusion theme is kept in the session, using TestGateway and
 * TestHost's calls inside the application domain. They also check that InitializeStaticGateways
 * creates a gateway only once.
 */
using RenvoNor.Themes.Example;
using Xunit;

namespace RenvoNor.Themes.Tests
{
    /// <summary>
    /// RenvoNorContext.SyncFusionTheme per session, and RenvoNorRouter.InitializeStaticGateways.
    /// </summary>
    public class SyncfusionThemeTests
    {
        /// <summary>
        /// The theme stylesheet's query, appended to different gateway urls below.
        /// </summary>
        private const string THEME_STYLE = "?TP=Style&BP=RenvoNor.Syncfusion.Packages/Content/ejthemes/web/[%Theme]&RN=ej.theme.css";

        [Fact]
        public void SettingTheThemeStoresItInTheSessionAndRefreshes()
        {
            string strHead;
            string strStyle = TestHost.Get(TestHost.Create<TestHost>(), "RenvoNor.Themes.Tests.TestGateway.wgx" + THEME_STYLE + "&SetTheme=flat-azure-dark", out strHead);

            // The theme is given with dashes but is expected back in the session with underscores.
            Assert.Contains("X-Session-Theme: flat_azure_dark", strHead);
            // Although TestGateway sets the theme twice, the cache version is expected to change
            // only once, from the stub's 1.0.0.
            Assert.Contains("X-Cache-Version: 1.0.0.1", strHead);
            Assert.Contains("X-Refresh: True", strHead);
            Assert.Contains("flat-azure-dark theme", strStyle);
        }

        [Fact]
        public void WithoutAConfiguredThemeFlatAzureDarkIsServed()
        {
            // With the Syncfusion element removed, flat-azure-dark is the theme expected to be
            // served.
            ExampleHost objHost = TestHost.Create<ExampleHost>(objConfig => objConfig.Element("RenvoNor.Config").Element("Syncfusion").Remove());

            string strHead;
            Assert.Contains("flat-azure-dark theme", TestHost.Get(objHost, "RenvoNor.ResourceLoader.SFLoader.wgx" + THEME_STYLE, out strHead));
        }

        [Fact]
        public void SettingTheThemeWithASessionAndNoCurrentContextStoresIt()
        {
            // No host context exists here, yet the session is still expected to receive the theme.
            Assert.Equal("flat_azure_dark", TestHost.Create<TestHost>().SetSyncFusionThemeWithoutContext("flat-azure-dark"));
        }

        [Fact]
        public void InitializeStaticGatewaysCreatesRenvoNorGatewaysOnceAndTheyAreServed()
        {
            // Without xunit.assert.dll, not all of this assembly's types can be loaded.
            TestHost objHost = TestHost.Create<TestHost>(null, "xunit.assert.dll");

            // The example's start has called it once already.
            Assert.Equal(1, objHost.TestGatewayInstances);
            objHost.InitializeStaticGateways();
            // A second call must create no further TestGateway instance.
            Assert.Equal(1, objHost.TestGatewayInstances);

            string strHead;
            // Without SetTheme, TestGateway serves the request as SFLoader does.
            Assert.Contains("concat(\"Core\")", TestHost.Get(objHost, "RenvoNor.Themes.Tests.TestGateway.wgx?TP=Script&BP=RenvoNor.Syncfusion.Packages/Scripts&RN=ej.core.js", out strHead));
        }
    }
}
