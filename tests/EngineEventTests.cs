using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    /// <summary>
    /// The engine's callbacks, made through IBootstrapperApplication as Burn makes them.
    /// </summary>
    public class EngineEventTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own engine, and the
        /// CheckUpdates value set in the update tests does not carry into other tests.
        /// </summary>
        private readonly FakeEngine _engine = new FakeEngine();

        public EngineEventTests()
        {
            // Register runs here so the handler is in place before a test method that reaches
            // InstallerUiBootstrapper through Burn.Start is compiled.
            WpfStandIn.Register();
            // GetVariableVersion returns this packed value to the installer as its own bundle
            // version.
            _engine.Versions["WixBundleVersion"] = FakeEngine.Pack("1.0.0.0");
        }

        [Fact]
        public void DetectionFillsTheInstalledVersionsAndSpotsAReinstallation()
        {
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);
            var products = viewModel.ProductListViewModel.Products;
            IBootstrapperApplication burn = installer;

            burn.OnDetectRelatedMsiPackage("RalnelixSteelwork", "{code}", true, FakeEngine.Pack("0.9.0.0"), RelatedOperation.MajorUpgrade);
            burn.OnDetectPackageComplete("OtherPackage", 0, PackageState.Present);
            burn.OnDetectPackageComplete("RalnelixSteelwork", 0, PackageState.Absent);

            Assert.Equal("0.9.0.0", products[2].InstalledVersion);
            Assert.False(viewModel.IsReInstallation);

            // Once the first product's package completes as Present, that product reports "1.0.0"
            // and the run becomes a reinstallation.
            burn.OnDetectPackageComplete("RalnelixRc", 0, PackageState.Present);

            Assert.Equal("1.0.0", products[0].InstalledVersion);
            Assert.True(viewModel.IsReInstallation);
        }

        [Theory]
        [InlineData("1.0.0.0", RelatedBundleState.SameVersion, true)]
        [InlineData("1.2.0.0", RelatedBundleState.HigherVersion, false)]
        [InlineData("0.9.0.0", RelatedBundleState.LowerVersion, false)]
        public void ARelatedBundleIsComparedWithThisBundlesVersion(string version, RelatedBundleState expected, bool reinstallation)
        {
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);

            ((IBootstrapperApplication) installer).OnDetectRelatedBundle("{bundle}", RelationType.Upgrade, "", true, FakeEngine.Pack(version), RelatedOperation.None);

            Assert.Equal(expected, viewModel.RelatedBundleState);
            Assert.Equal(reinstallation, viewModel.IsReInstallation);
        }

        [Fact]
        public void PlanningRequestsTheSelectedProductsAndRemovesTheOthers()
        {
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);
            // Clearing Install on the steelwork product makes planning request Absent for it,
            // while the selected first product gets Present. A package that is not in the product
            // list keeps the Cache state that Plan passes in.
            viewModel.ProductListViewModel.Products[2].Install = false;

            Assert.Equal(RequestState.Present, Plan(installer, "RalnelixRc"));
            Assert.Equal(RequestState.Absent, Plan(installer, "RalnelixSteelwork"));
            Assert.Equal(RequestState.Cache, Plan(installer, "OtherPackage"));

            // When a repair is requested, a selected product moves to Repair, but a product that
            // is not selected stays Absent.
            viewModel.RepairRequested = true;

            Assert.Equal(RequestState.Repair, Plan(installer, "RalnelixRc"));
            Assert.Equal(RequestState.Absent, Plan(installer, "RalnelixSteelwork"));
        }

        [Fact]
        public void UninstallPlansEveryProductAbsent()
        {
            // Starting with LaunchAction.Uninstall makes planning request Absent even for a
            // product whose Install flag is still set.
            var installer = Burn.Start(_engine, LaunchAction.Uninstall);
            new MainWindowViewModel(installer);

            Assert.Equal(RequestState.Absent, Plan(installer, "RalnelixRc"));
        }

        [Fact]
        public void ApplyingShowsEachProductsStateAndTheOverallProgress()
        {
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);
            var products = viewModel.ProductListViewModel.Products;
            IBootstrapperApplication burn = installer;

            // Acquiring the package for the cache marks the product Downloading, and starting its
            // execution marks it Installing.
            burn.OnCacheAcquireBegin("RalnelixRc", null, CacheOperation.Copy, "source");
            Assert.Equal(InstallState.Downloading, products[0].InstallState);
            burn.OnExecutePackageBegin("RalnelixRc", true);
            Assert.Equal(InstallState.Installing, products[0].InstallState);
            // OnProgress returns Result.None, which lets Burn carry on. The overall percentage
            // (40), not the package percentage (50), becomes Progress.
            Assert.Equal(Result.None, burn.OnProgress(50, 40));
            Assert.Equal(40, viewModel.Progress);
            burn.OnExecutePackageComplete("RalnelixRc", 0, ApplyRestart.None, 0);
            Assert.Equal(InstallState.Installed, products[0].InstallState);

            // A begin with the execute flag false shows the product as Skipped. A later begin with
            // true, followed by a completion with a failing status code, still leaves it Skipped.
            burn.OnExecutePackageBegin("RalnelixSteelwork", false);
            Assert.Equal(InstallState.Skipped, products[2].InstallState);
            burn.OnExecutePackageBegin("RalnelixSteelwork", true);
            burn.OnExecutePackageComplete("RalnelixSteelwork", unchecked((int) 0x80070643), ApplyRestart.None, 0);
            Assert.Equal(InstallState.Skipped, products[2].InstallState);
        }

        [Fact]
        public void AnUpdateRunChecksTheFeedAndTakesANewerBundle()
        {
            // A nonzero CheckUpdates in the engine's numeric variables turns on the feed check.
            _engine.Numeric["CheckUpdates"] = 1;
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);
            IBootstrapperApplication burn = installer;

            Assert.Equal(Result.Ok, burn.OnDetectUpdateBegin("https://feed", (int) Result.None));
            Assert.Equal(BootStrapperUpdate.Checking, viewModel.UpdateState);
            Assert.Equal(Result.None, burn.OnDetectUpdate("https://feed", 1, FakeEngine.Pack("1.0.0.0"), "", "", "", "", (int) Result.None));
            Assert.Equal(BootStrapperUpdate.Checking, viewModel.UpdateState);
            Assert.Equal(Result.Ok, burn.OnDetectUpdate("https://feed", 1, FakeEngine.Pack("1.1.0.0"), "", "", "", "", (int) Result.None));
            burn.OnDetectUpdateComplete(0, "https://feed");

            Assert.Equal(BootStrapperUpdate.Available, viewModel.UpdateState);
        }

        [Fact]
        public void AnUpdateCheckThatFailsOrFindsNothingEndsWithoutAnUpdate()
        {
            _engine.Numeric["CheckUpdates"] = 1;
            var installer = Burn.Start(_engine);
            var viewModel = new MainWindowViewModel(installer);
            IBootstrapperApplication burn = installer;

            // Each check begins again before it completes. A completion with status 0 and no
            // update location ends Unknown, and a completion with a failing status ends Failed.
            burn.OnDetectUpdateBegin("https://feed", (int) Result.None);
            burn.OnDetectUpdateComplete(0, null);
            Assert.Equal(BootStrapperUpdate.Unknown, viewModel.UpdateState);

            burn.OnDetectUpdateBegin("https://feed", (int) Result.None);
            burn.OnDetectUpdateComplete(unchecked((int) 0x80072EE7), null);
            Assert.Equal(BootStrapperUpdate.Failed, viewModel.UpdateState);
        }

        [Fact]
        public void ARunWithoutCheckUpdatesSkipsTheFeed()
        {
            // CheckUpdates is never set in this run, so begin returns None to skip the feed and
            // the state stays Unknown.
            var installer = Burn.Start(_engine, LaunchAction.Repair);
            var viewModel = new MainWindowViewModel(installer);

            Assert.Equal(Result.None, ((IBootstrapperApplication) installer).OnDetectUpdateBegin("https://feed", (int) Result.None));
            Assert.Equal(BootStrapperUpdate.Unknown, viewModel.UpdateState);
        }

        private static RequestState Plan(IBootstrapperApplication burn, string packageId)
        {
            // The request starts as Cache, so a package the installer does not change reads back
            // as Cache.
            var state = RequestState.Cache;
            burn.OnPlanPackageBegin(packageId, ref state);
            return state;
        }
    }
}
