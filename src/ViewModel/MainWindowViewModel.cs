using System.Diagnostics;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    /// <summary>
    /// The state of the installer wizard, bound by MainWindow and its pages.
    /// </summary>
    public class MainWindowViewModel : Mvvm.BindableBase
    {
        private const string SteelworkProductId = "RalnelixSteelwork";

        private readonly InstallerUiBootstrapper _bootstrapper;
        private string _regionSelected;

        public MainWindowViewModel(InstallerUiBootstrapper bootstrapper)
        {
            _bootstrapper = bootstrapper;
            ProductListViewModel = new ProductListViewModel();
            SteelWorkProfileName = string.Format(Resources.SwProfileName, Resources.ProductVersion.Replace(".", "-"));
            SteelWorkTemplateFile = Resources.SwTemplateFile;
            // The links of the UK strings serve until a region is chosen.
            RegionSelected = null;
        }

        /// <summary>
        /// The title that InstallerUiBootstrapper.Run computed, for every message box.
        /// </summary>
        public static string InstallerOrUpdaterTitle { get; internal set; }

        public static string SupportEmail { get; private set; }

        public static string ReleaseNotesWebsite { get; private set; }

        public static string ProductDemoLink { get; private set; }

        public static string SupportWebsite { get; private set; }

        public static string HelpAndTutorialsWebsite { get; private set; }

        /// <summary>
        /// The x:Name of the region chosen on RegionPage. region_us picks the US strings,
        /// region_india the Indian ones, and every other region, or none, the UK ones. Choosing a
        /// region resets the RC profile and template to the region's.
        /// </summary>
        public string RegionSelected
        {
            get => _regionSelected;
            set
            {
                _regionSelected = value;
                SupportEmail = Regional(Resources.UkSupportEmail, Resources.UsSupportEmail, Resources.IsSupportEmail);
                ReleaseNotesWebsite = Regional(Resources.UkReleaseNotes, Resources.UsReleaseNotes, Resources.IsReleaseNotes);
                ProductDemoLink = Regional(Resources.UkDemoLink, Resources.UsDemoLink, Resources.IsDemoLink);
                SupportWebsite = Regional(Resources.UkRalnelixWebsite, Resources.UsRalnelixWebsite, Resources.IsRalnelixWebsite);
                HelpAndTutorialsWebsite = Regional(Resources.UkHelp, Resources.UsHelp, Resources.IsHelp);
                RcProfileName = string.Format(Regional(Resources.UkProfileName, Resources.UsProfileName, Resources.IsProfileName), Resources.ProductVersion.Replace(".", "-"));
                RcTemplateFile = Regional(Resources.UkTemplateFile, Resources.UsTemplateFile, Resources.IsTemplateFile);
                OnPropertyChanged(() => RegionSelected);
            }
        }

        public string ProductName => Regional(Resources.UkProductName, Resources.UsProductName, Resources.IsProductName);

        /// <summary>
        /// The region's website, under which the release notes and EULA links lie.
        /// </summary>
        public string RootUrlFolder => SupportWebsite;

        public string RcProfileName { get; set; }

        public string SteelWorkProfileName { get; set; }

        public string RcTemplateFile { get; set; }

        public string SteelWorkTemplateFile { get; set; }

        public bool IsSteelworkAvailable => ProductListViewModel.Products.Any(product => product.Id == SteelworkProductId && product.Install);

        public bool RepairRequested { get; set; }

        public bool IsUpdatesAllowed { get; set; }

        public bool IsReInstallation { get; set; }

        public ProductListViewModel ProductListViewModel { get; }

        /// <summary>
        /// True, after telling the user to close it, while AutoCAD runs.
        /// </summary>
        public bool CheckApplicationsRunning()
        {
            if (!Process.GetProcessesByName("acad").Any())
            {
                return false;
            }

            var message = _bootstrapper.Command.Action == LaunchAction.Uninstall ? Resources.CloseAutocadToUninstall
                : _bootstrapper.Command.Action == LaunchAction.Install && _bootstrapper.Engine.NumericVariables["CheckUpdates"] == 1 ? Resources.CloseAutocadToUpdate
                : Resources.CloseAutocadToInstall;
            _bootstrapper.Engine.Log(LogLevel.Error, message);
            _bootstrapper.Alert(message);
            return true;
        }

        public void UpdateEngineVariable(string name, string value)
        {
            _bootstrapper.Engine.StringVariables[name] = value;
        }

        private string Regional(string uk, string us, string india)
        {
            return RegionSelected == "region_us" ? us : RegionSelected == "region_india" ? india : uk;
        }
    }
}
