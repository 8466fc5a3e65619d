/*
 * Walks the MainWindowViewModel wizard with NextCommand and BackCommand and checks which page each
 * step reaches. The last Next writes the user's choices into engine string variables and asks the
 * engine to plan. The other tests check that the buttons follow the current page, that licence
 * validity needs all four fields, and that the steelwork options follow that product's Install
 * flag.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class WizardTests
    {
        public WizardTests()
        {
            WpfStandIn.Register();
        }

        [Fact]
        public void NextLeadsFromWelcomeThroughEveryPageToPlanningWithTheUsersChoices()
        {
            var engine = new FakeEngine();
            var viewModel = new MainWindowViewModel(Burn.Start(engine));

            Assert.Equal(WizardPageType.Welcome, viewModel.CurrentPage);
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.RegionPage, viewModel.CurrentPage);
            // The placeholder region value keeps the wizard on the region page, and a real region
            // lets it move on.
            viewModel.RegionSelected = "region_select_region";
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.RegionPage, viewModel.CurrentPage);
            viewModel.RegionSelected = "region_uk";
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.LicenseSheet, viewModel.CurrentPage);
            viewModel.LicenseDetails.CompanyName = "Company";
            viewModel.LicenseDetails.CompanyReferenceNumber = "Reference";
            // Text typed into the redacted fields becomes the codes that are later written to the
            // engine.
            viewModel.LicenseDetails.LicenseCodeRedacted = "Licence code";
            viewModel.LicenseDetails.AuthorisationCodeRedacted = "Authorisation code";
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.License, viewModel.CurrentPage);
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.DirectorySelection, viewModel.CurrentPage);
            // RepairRequested makes the plan action Repair, and IsUpdatesAllowed is written as the
            // string "TRUE".
            viewModel.RepairRequested = true;
            viewModel.IsUpdatesAllowed = true;
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.AutoCadSelectionPage, viewModel.CurrentPage);
            // The installed-check flag is false in this run, and the page still moves on once a
            // steelwork template file is given.
            Assert.False(viewModel.IsAutoCadInstalled);
            viewModel.SteelWorkTemplateFile = "Steelwork.dwt";
            viewModel.NextCommand.Execute(null);
            Assert.Equal(WizardPageType.PackageList, viewModel.CurrentPage);
            // This Next leads to ProgressPage and calls Plan exactly once.
            viewModel.NextCommand.Execute(null);

            Assert.Equal(WizardPageType.ProgressPage, viewModel.CurrentPage);
            Assert.Equal(LaunchAction.Repair, Assert.Single(engine.Plans));
            Assert.Equal("Company", engine.Strings["CompanyName"]);
            Assert.Equal("Reference", engine.Strings["CompanyReferenceNumber"]);
            Assert.Equal("Licence code", engine.Strings["LicenseCode"]);
            Assert.Equal("Authorisation code", engine.Strings["AuthorisationCode"]);
            Assert.Equal(viewModel.RcProfileName, engine.Strings["RcProfileName"]);
            Assert.Equal(viewModel.SteelWorkProfileName, engine.Strings["SteelWorkProfileName"]);
            // The UK region chosen earlier selects the template file resource written here.
            Assert.Equal(Resources.UkTemplateFile, engine.Strings["RcTemplateFile"]);
            Assert.Equal("Steelwork.dwt", engine.Strings["SteelWorkTemplateFile"]);
            Assert.Equal("TRUE", engine.Strings["IsUpdatesAllowed"]);
        }

        [Fact]
        public void TheButtonsFollowThePage()
        {
            var viewModel = new MainWindowViewModel(Burn.Start(new FakeEngine()));

            Assert.False(viewModel.ShowBackButton);
            // Back is shown on the License page and leads back to LicenseSheet.
            viewModel.CurrentPage = WizardPageType.License;
            Assert.True(viewModel.ShowBackButton);
            viewModel.BackCommand.Execute(null);
            Assert.Equal(WizardPageType.LicenseSheet, viewModel.CurrentPage);

            // During progress only Cancel is shown. On Summary, Next reads Finish and Cancel is
            // hidden.
            viewModel.CurrentPage = WizardPageType.ProgressPage;
            Assert.False(viewModel.ShowBackButton);
            Assert.False(viewModel.ShowNextButton);
            Assert.True(viewModel.ShowCancelButton);

            viewModel.CurrentPage = WizardPageType.Summary;
            Assert.Equal(Resources.Finish, viewModel.NextButtonText);
            Assert.True(viewModel.ShowNextButton);
            Assert.False(viewModel.ShowCancelButton);
        }

        [Fact]
        public void TheLicenceDetailsAreValidOnlyWhileAllFourAreFilled()
        {
            var viewModel = new MainWindowViewModel(Burn.Start(new FakeEngine()));
            var details = viewModel.LicenseDetails;

            details.CompanyName = "Company";
            details.CompanyReferenceNumber = "Reference";
            details.LicenseCode = "Licence code";
            // With three of the four fields filled the state is InValid, and it becomes Valid once
            // the authorisation code is set through its redacted property. A reference number of
            // only whitespace counts as empty.
            Assert.Equal(LicenseState.InValid, viewModel.LicenseState);

            details.AuthorisationCodeRedacted = "Authorisation code";
            Assert.Equal(LicenseState.Valid, viewModel.LicenseState);

            details.CompanyReferenceNumber = " ";
            Assert.Equal(LicenseState.InValid, viewModel.LicenseState);
        }

        [Fact]
        public void SteelworkOptionsAreAvailableWhileTheSteelworkProductIsSelected()
        {
            var viewModel = new MainWindowViewModel(Burn.Start(new FakeEngine()));

            Assert.True(viewModel.IsSteelworkAvailable);
            // IsSteelworkAvailable follows the steelwork product's Install flag as it changes.
            viewModel.ProductListViewModel.Products.Find(product => product.Id == "RalnelixSteelwork").Install = false;
            Assert.False(viewModel.IsSteelworkAvailable);
        }
    }
}
