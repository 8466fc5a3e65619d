/*
 * Checks that setting RegionSelected switches the product name, links, support email, profile name
 * and template to the resources for that region. Each region's resources share a name prefix.
 * Several of the values are static on MainWindowViewModel, so a selection changes state shared by
 * every instance. The Canada case expects the Uk prefix, and India uses Is.
 */
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class RegionTests
    {
        public RegionTests()
        {
            WpfStandIn.Register();
        }

        [Theory]
        [InlineData("region_us", "Us")]
        [InlineData("region_india", "Is")]
        [InlineData("region_canada", "Uk")]
        public void TheRegionPicksItsProductNameLinksProfileAndTemplate(string region, string prefix)
        {
            var viewModel = new MainWindowViewModel(Burn.Start(new FakeEngine()));

            viewModel.RegionSelected = region;

            Assert.Equal(Text(prefix + "ProductName"), viewModel.ProductName);
            Assert.Equal(Text(prefix + "RalnelixWebsite"), MainWindowViewModel.SupportWebsite);
            Assert.Equal(Text(prefix + "RalnelixWebsite"), viewModel.RootUrlFolder);
            Assert.Equal(Text(prefix + "Help"), MainWindowViewModel.HelpAndTutorialsWebsite);
            Assert.Equal(Text(prefix + "DemoLink"), MainWindowViewModel.ProductDemoLink);
            Assert.Equal(Text(prefix + "ReleaseNotes"), MainWindowViewModel.ReleaseNotesWebsite);
            Assert.Equal(Text(prefix + "SupportEmail"), MainWindowViewModel.SupportEmail);
            // The profile name resource is a format string filled with the product version, with
            // dots turned into dashes. For example, 1.2.3 becomes 1-2-3.
            Assert.Equal(string.Format(Text(prefix + "ProfileName"), Resources.ProductVersion.Replace(".", "-")), viewModel.RcProfileName);
            Assert.Equal(Text(prefix + "TemplateFile"), viewModel.RcTemplateFile);
        }

        private static string Text(string name)
        {
            // ResourceManager looks the name up for the current UI culture, as the view model's
            // own lookups do.
            return Resources.ResourceManager.GetString(name);
        }
    }
}
