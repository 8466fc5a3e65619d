/*
 * Checks that Burn.Start returns an InstallerUiBootstrapper, with the result held as object so the
 * type check runs at run time.
 */
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            WpfStandIn.Register();
        }

        [Fact]
        public void BurnCreatesTheInstallerThatBootstrapperCoreConfigNames()
        {
            object installer = Burn.Start(new FakeEngine());

            Assert.IsType<InstallerUiBootstrapper>(installer);
        }
    }
}
