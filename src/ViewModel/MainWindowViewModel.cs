/*
 * Holds the installer wizard's state for data binding and steers the Burn engine through detect,
 * plan and apply by handling its events. The constructor builds the product list, fills the
 * regional strings, wires the wizard commands and subscribes to the engine. Next and Cancel move
 * between pages, and the package list page or the update page hands the user's choices to the
 * engine through Plan. Detection events fill RelatedBundleState, IsReInstallation, UpdateState and
 * each product's installed version, and OnDetectComplete reads them to plan at once, ask first, or
 * leave the wizard open. Planning turns each product's selection into a request state, plan
 * completion starts Apply, and apply events update each product's InstallState, the progress value
 * and the summary text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using Ralnelix.Rc2dSuite.Installer.UI.AutoCadVersions;
using Ralnelix.Rc2dSuite.Installer.UI.Mvvm;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;

namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    /// <summary>
    /// The state of the installer wizard, bound by MainWindow and its pages, and the engine's
    /// events that drive it.
    /// </summary>
    public class MainWindowViewModel : BindableBase
    {
        /// <summary>
        /// Package id of the steelwork product in the product list; IsSteelworkAvailable looks it
        /// up.
        /// </summary>
        private const string SteelworkProductId = "RalnelixSteelwork";

        private readonly InstallerUiBootstrapper _bootstrapper;
        private string _regionSelected;
        private WizardPageType _currentPage = WizardPageType.Welcome;
        private bool _isAutoCadInstalled;
        private int _progress;
        private string _summaryText;
        /// <summary>
        /// Set once the user confirms Cancel during apply and never cleared; OnProgress and
        /// OnApplyComplete read it.
        /// </summary>
        private bool _cancelRequested;

        public MainWindowViewModel(InstallerUiBootstrapper bootstrapper)
        {
            _bootstrapper = bootstrapper;
            ProductListViewModel = new ProductListViewModel();
            // The profile name format gets the product version with dots turned into dashes, so a
            // version such as 1.2 is filled in as 1-2.
            SteelWorkProfileName = string.Format(Resources.SwProfileName, Resources.ProductVersion.Replace(".", "-"));
            SteelWorkTemplateFile = Resources.SwTemplateFile;
            // The links of the UK strings serve until a region is chosen.
            RegionSelected = null;

            LicenseDetails = new LicenseDetails();
            // Recomputed on every update of the details: all four fields must hold more than white
            // space, so a company name of only spaces leaves the state InValid.
            LicenseDetails.LicenseDetailsUpdated += (sender, e) => LicenseState =
                new[] { LicenseDetails.CompanyName, LicenseDetails.CompanyReferenceNumber, LicenseDetails.LicenseCode, LicenseDetails.AuthorisationCode }
                    .All(detail => !string.IsNullOrWhiteSpace(detail)) ? LicenseState.Valid : LicenseState.InValid;

            // Back steps to the previous WizardPageType value with no check of its own;
            // ShowBackButton keeps the button hidden on Welcome and from ProgressPage on.
            BackCommand = new DelegateCommand(() => CurrentPage--);
            NextCommand = new DelegateCommand(Next);
            CancelCommand = new DelegateCommand(Cancel);
            ImportLicenseSheetCommand = new DelegateCommand(ImportLicenseSheet);
            ExportLicenseSheetCommand = new DelegateCommand(ExportLicenseSheet);

            // These handlers must be attached before the engine raises its events, since an event
            // raised earlier reaches no handler.
            bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
            bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
            bootstrapper.DetectRelatedMsiPackage += OnDetectRelatedMsiPackage;
            bootstrapper.DetectUpdateBegin += OnDetectUpdateBegin;
            bootstrapper.DetectUpdate += OnDetectUpdate;
            bootstrapper.DetectUpdateComplete += OnDetectUpdateComplete;
            bootstrapper.DetectComplete += OnDetectComplete;
            bootstrapper.PlanPackageBegin += OnPlanPackageBegin;
            bootstrapper.PlanComplete += OnPlanComplete;
            // Cache, execute and completion events are mapped to the matching product's
            // InstallState; packages not in the product list are ignored by SetInstallState.
            bootstrapper.CacheAcquireBegin += (sender, e) => SetInstallState(e.PackageOrContainerId, InstallState.Downloading);
            bootstrapper.ExecutePackageBegin += (sender, e) => SetInstallState(e.PackageId, e.ShouldExecute ? InstallState.Installing : InstallState.Skipped);
            // A package that finishes with status 0 shows Installed, any other status Skipped.
            bootstrapper.ExecutePackageComplete += (sender, e) => SetInstallState(e.PackageId, e.Status == 0 ? InstallState.Installed : InstallState.Skipped);
            bootstrapper.Progress += OnProgress;
            bootstrapper.Error += OnError;
            bootstrapper.ApplyComplete += OnApplyComplete;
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

        public ICommand BackCommand { get; }

        public ICommand NextCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand ImportLicenseSheetCommand { get; }

        public ICommand ExportLicenseSheetCommand { get; }

        /// <summary>
        /// The page that MainWindow shows. Entering the AutoCAD page looks for a supported AutoCAD.
        /// </summary>
        public WizardPageType CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;

                if (value == WizardPageType.AutoCadSelectionPage)
                {
                    // Detection runs again each time the AutoCAD page is entered, so an AutoCAD
                    // installed meanwhile is found.
                    IsAutoCadInstalled = AutoCadDetector.IsAnyAutodeskProductsInstalled();
                }

                // The button properties are computed from CurrentPage, so they get change notices
                // here too; without them the bound buttons keep the old page's look.
                OnPropertyChanged(() => CurrentPage);
                OnPropertyChanged(() => ShowBackButton);
                OnPropertyChanged(() => ShowNextButton);
                OnPropertyChanged(() => ShowCancelButton);
                OnPropertyChanged(() => NextButtonText);
            }
        }

        /// <summary>
        /// Compares enum values, so this holds only for pages whose value lies strictly between
        /// Welcome and ProgressPage.
        /// </summary>
        public bool ShowBackButton => CurrentPage > WizardPageType.Welcome && CurrentPage < WizardPageType.ProgressPage;

        public bool ShowNextButton => CurrentPage != WizardPageType.ProgressPage;

        public bool ShowCancelButton => CurrentPage != WizardPageType.Summary;

        /// <summary>
        /// Next doubles as Finish on the Summary page, where Next exits the installer.
        /// </summary>
        public string NextButtonText => CurrentPage == WizardPageType.Summary ? Resources.Finish : "Next";

        public string CancelButtonText => Resources.Cancel;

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
                // Stored first, because every Regional call below reads RegionSelected.
                _regionSelected = value;
                // These links are static, so each region change replaces them for every reader at
                // once.
                SupportEmail = Regional(Resources.UkSupportEmail, Resources.UsSupportEmail, Resources.IsSupportEmail);
                ReleaseNotesWebsite = Regional(Resources.UkReleaseNotes, Resources.UsReleaseNotes, Resources.IsReleaseNotes);
                ProductDemoLink = Regional(Resources.UkDemoLink, Resources.UsDemoLink, Resources.IsDemoLink);
                SupportWebsite = Regional(Resources.UkRalnelixWebsite, Resources.UsRalnelixWebsite, Resources.IsRalnelixWebsite);
                HelpAndTutorialsWebsite = Regional(Resources.UkHelp, Resources.UsHelp, Resources.IsHelp);
                // The regional profile name format gets the version with dots as dashes, as the
                // steelwork name does in the constructor.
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

        public LicenseDetails LicenseDetails { get; }

        /// <summary>
        /// Valid once company name, company reference, licence code and authorisation code are all
        /// filled; the LicenseSheet page moves on only then.
        /// </summary>
        public LicenseState LicenseState { get; private set; }

        public string RcProfileName { get; set; }

        public string SteelWorkProfileName { get; set; }

        public string RcTemplateFile { get; set; }

        public string SteelWorkTemplateFile { get; set; }

        /// <summary>
        /// True only when the steelwork line is in the list and still selected.
        /// </summary>
        public bool IsSteelworkAvailable => ProductListViewModel.Products.Any(product => product.Id == SteelworkProductId && product.Install);

        public bool IsAutoCadInstalled
        {
            get => _isAutoCadInstalled;
            private set
            {
                _isAutoCadInstalled = value;
                OnPropertyChanged(() => IsAutoCadInstalled);
            }
        }

        public bool RepairRequested { get; set; }

        public bool IsUpdatesAllowed { get; set; }

        /// <summary>
        /// True when this bundle's version is already installed: a related bundle of the same
        /// version, or a product's package, was detected.
        /// </summary>
        public bool IsReInstallation { get; set; }

        public ProductListViewModel ProductListViewModel { get; }

        public InstallationState InstallationState { get; private set; }

        public RelatedBundleState RelatedBundleState { get; private set; }

        public BootStrapperUpdate UpdateState { get; private set; }

        public int Progress
        {
            get => _progress;
            private set
            {
                _progress = value;
                OnPropertyChanged(() => Progress);
            }
        }

        public string SummaryText
        {
            get => _summaryText;
            private set
            {
                _summaryText = value;
                OnPropertyChanged(() => SummaryText);
            }
        }

        /// <summary>
        /// An update run is an Install launch whose engine variable CheckUpdates is 1; any other
        /// value or action counts as an ordinary run.
        /// </summary>
        private bool IsUpdateRun => _bootstrapper.Command.Action == LaunchAction.Install && _bootstrapper.Engine.NumericVariables["CheckUpdates"] == 1;

        /// <summary>
        /// The running bundle's own version, against which related bundles and feed entries are
        /// compared.
        /// </summary>
        private Version BundleVersion => _bootstrapper.Engine.VersionVariables["WixBundleVersion"];

        /// <summary>
        /// True, after telling the user to close it, while AutoCAD runs.
        /// </summary>
        public bool CheckApplicationsRunning()
        {
            // Looks for processes named acad; with none running the caller may go on.
            if (!Process.GetProcessesByName("acad").Any())
            {
                return false;
            }

            // Uninstall takes precedence over an update run, which takes precedence over a plain
            // install.
            var message = _bootstrapper.Command.Action == LaunchAction.Uninstall ? Resources.CloseAutocadToUninstall
                : IsUpdateRun ? Resources.CloseAutocadToUpdate
                : Resources.CloseAutocadToInstall;
            // The message is both logged at error level and shown, so passive runs still leave a
            // trace in the log.
            _bootstrapper.Engine.Log(LogLevel.Error, message);
            _bootstrapper.Alert(message);
            return true;
        }

        public void UpdateEngineVariable(string name, string value)
        {
            // Writes a Burn string variable by name; Next uses it to pass the wizard's values to
            // the packages before planning.
            _bootstrapper.Engine.StringVariables[name] = value;
        }

        private string Regional(string uk, string us, string india)
        {
            // For example region_us gives the US value, region_india the Indian one, and
            // region_select_region or null the UK one.
            return RegionSelected == "region_us" ? us : RegionSelected == "region_india" ? india : uk;
        }

        private Product FindProduct(string id)
        {
            // Returns the first product with that id, or null when the package is not one of the
            // listed products.
            return ProductListViewModel.Products.FirstOrDefault(product => product.Id == id);
        }

        private void SetInstallState(string packageId, InstallState installState)
        {
            var product = FindProduct(packageId);

            if (product != null)
            {
                product.InstallState = installState;
            }
        }

        /// <summary>
        /// Moves to the next page. The region page needs a region, the licence sheet page valid
        /// details; the package list passes the choices to the engine and plans, the update page
        /// plans the update, and Finish ends the installer.
        /// </summary>
        private void Next()
        {
            // Cases that return keep the page where it is; any page left without a return falls
            // through to the increment at the end.
            switch (CurrentPage)
            {
                case WizardPageType.BootStrapperUpdate:
                    Plan(LaunchAction.UpdateReplace);
                    return;
                // With no region or the placeholder chosen, Next does nothing and shows no
                // message.
                case WizardPageType.RegionPage when RegionSelected == null || RegionSelected == "region_select_region":
                    return;
                case WizardPageType.LicenseSheet when LicenseState != LicenseState.Valid:
                    _bootstrapper.Alert(Resources.InvalidLicenceSheetDetails);
                    return;
                // Nothing is planned while AutoCAD runs; the user is told and stays on this page.
                case WizardPageType.PackageList:
                    if (!CheckApplicationsRunning())
                    {
                        // The engine variable names come from nameof, so each variable is named
                        // exactly as the property, such as CompanyName.
                        UpdateEngineVariable(nameof(LicenseDetails.CompanyName), LicenseDetails.CompanyName);
                        UpdateEngineVariable(nameof(LicenseDetails.CompanyReferenceNumber), LicenseDetails.CompanyReferenceNumber);
                        UpdateEngineVariable(nameof(LicenseDetails.LicenseCode), LicenseDetails.LicenseCode);
                        UpdateEngineVariable(nameof(LicenseDetails.AuthorisationCode), LicenseDetails.AuthorisationCode);
                        UpdateEngineVariable(nameof(RcProfileName), RcProfileName);
                        UpdateEngineVariable(nameof(SteelWorkProfileName), SteelWorkProfileName);
                        UpdateEngineVariable(nameof(RcTemplateFile), RcTemplateFile);
                        UpdateEngineVariable(nameof(SteelWorkTemplateFile), SteelWorkTemplateFile);
                        // The flag goes to the engine as the text TRUE or FALSE.
                        UpdateEngineVariable(nameof(IsUpdatesAllowed), IsUpdatesAllowed ? "TRUE" : "FALSE");
                        // Plan itself moves to ProgressPage, which is why this case returns
                        // instead of incrementing.
                        Plan(RepairRequested ? LaunchAction.Repair : LaunchAction.Install);
                    }

                    return;
                case WizardPageType.Summary:
                    _bootstrapper.Exit();
                    return;
            }

            // Relies on the WizardPageType values being declared in page order.
            CurrentPage++;
        }

        /// <summary>
        /// Cancel ends the installer, except while the engine applies: then, once the user
        /// confirms, the engine's next progress report is answered with Cancel.
        /// </summary>
        private void Cancel()
        {
            // Before apply there is nothing to stop, so the installer just exits.
            if (CurrentPage != WizardPageType.ProgressPage)
            {
                _bootstrapper.Exit();
                return;
            }

            var message = _bootstrapper.Command.Action == LaunchAction.Uninstall ? Resources.UninstallInProgressMessage : Resources.InstallationInProgressMessage;

            // Answering No leaves the flag unset and the apply goes on.
            if (MessageBox.Show(message, InstallerOrUpdaterTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _cancelRequested = true;
            }
        }

        private void Plan(LaunchAction action)
        {
            // State and page change before Engine.Plan, so the progress page is shown while
            // planning and applying; OnPlanComplete then starts Apply.
            InstallationState = InstallationState.Applying;
            CurrentPage = WizardPageType.ProgressPage;
            _bootstrapper.Engine.Plan(action);
        }

        private void ImportLicenseSheet()
        {
            var dialog = new OpenFileDialog { Title = Resources.ImportLicenceSheetFileDialogTitle };

            if (dialog.ShowDialog() == true)
            {
                // The chosen path is kept on the details before reading, so the details know which
                // sheet they came from.
                LicenseDetails.LicenseSheet = dialog.FileName;
                LicenseDetails.ReadLicenseDetails(dialog.FileName, _bootstrapper);
            }
        }

        private void ExportLicenseSheet()
        {
            var dialog = new SaveFileDialog { Title = Resources.ExportLicenceSheetFileDialogTitle };

            if (dialog.ShowDialog() == true)
            {
                LicenseDetails.LicenseSheet = dialog.FileName;
                LicenseDetails.WriteLicenseDetails(dialog.FileName, _bootstrapper);
            }
        }

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            var comparison = e.Version.CompareTo(BundleVersion);
            // Each related bundle overwrites the state, so with several the last one reported
            // wins.
            RelatedBundleState = comparison > 0 ? RelatedBundleState.HigherVersion
                : comparison < 0 ? RelatedBundleState.LowerVersion
                : RelatedBundleState.SameVersion;

            if (RelatedBundleState == RelatedBundleState.SameVersion)
            {
                // Never reset to false, so one same-version bundle marks the run as a
                // reinstallation.
                IsReInstallation = true;
            }
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            var product = FindProduct(e.PackageId);

            if (product != null && e.State == PackageState.Present)
            {
                // A present package is taken to be at the list's version, since this event carries
                // no version.
                product.InstalledVersion = product.CurrentVersion;
                IsReInstallation = true;
            }
        }

        private void OnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            var product = FindProduct(e.PackageId);

            if (product != null)
            {
                // A related MSI reports the version actually installed, which may differ from the
                // list's.
                product.InstalledVersion = e.Version.ToString();
            }
        }

        /// <summary>
        /// Only an update run (CheckUpdates set) asks the engine to read the update feed.
        /// </summary>
        private void OnDetectUpdateBegin(object sender, DetectUpdateBeginEventArgs e)
        {
            if (IsUpdateRun)
            {
                // Checking marks that the feed is being read; OnDetectUpdateComplete treats it
                // still being Checking as no newer entry found.
                UpdateState = BootStrapperUpdate.Checking;
                e.Result = Result.Ok;
            }
        }

        /// <summary>
        /// An entry of the feed newer than this bundle is taken as the update; older ones are
        /// passed over.
        /// </summary>
        private void OnDetectUpdate(object sender, DetectUpdateEventArgs e)
        {
            if (e.Version > BundleVersion)
            {
                // Available is what OnDetectComplete later tests to show the update page.
                UpdateState = BootStrapperUpdate.Available;
                e.Result = Result.Ok;
            }
        }

        private void OnDetectUpdateComplete(object sender, DetectUpdateCompleteEventArgs e)
        {
            // A failed check gives Failed, a check that found no newer entry gives Unknown, and an
            // Available result is kept; outside an update run the state stays as it was.
            UpdateState = e.Status != 0 ? BootStrapperUpdate.Failed
                : UpdateState == BootStrapperUpdate.Checking ? BootStrapperUpdate.Unknown
                : UpdateState;
        }

        /// <summary>
        /// A failed detection, or a newer bundle on an install, ends the installer. Passive and
        /// silent runs plan the command line's action at once; a full uninstall asks first; an
        /// update run shows the update page, or says that all is up to date.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // The body runs through ExecuteOnDispatcher because it shows message boxes and changes
            // bound page state.
            _bootstrapper.ExecuteOnDispatcher(() =>
            {
                if (e.Status != 0)
                {
                    // The engine status is turned into the system's text for that error code.
                    _bootstrapper.ShowErrorAndClose(new Win32Exception(e.Status).Message);
                    return;
                }

                // A higher related bundle outranks a reinstallation, which outranks a fresh
                // install.
                InstallationState = RelatedBundleState == RelatedBundleState.HigherVersion ? InstallationState.DetectedNewer
                    : IsReInstallation ? InstallationState.DetectedPresent
                    : InstallationState.DetectedAbsent;
                var command = _bootstrapper.Command;

                // An uninstall still goes ahead when a newer bundle is present; any other action
                // stops here.
                if (InstallationState == InstallationState.DetectedNewer && command.Action != LaunchAction.Uninstall)
                {
                    _bootstrapper.ShowErrorAndClose(Resources.NewBundleWarning);
                }
                else if (command.Display != Display.Full)
                {
                    // Passive and silent runs plan whatever action the command line asked for,
                    // with no wizard pages.
                    Plan(command.Action);
                }
                else if (command.Action == LaunchAction.Uninstall)
                {
                    if (MessageBox.Show(Resources.ConfirmUninstallMessage, InstallerOrUpdaterTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Plan(LaunchAction.Uninstall);
                    }
                    else
                    {
                        _bootstrapper.Exit();
                    }
                }
                else if (IsUpdateRun)
                {
                    // Up to date covers Unknown and Failed alike, so a failed feed check also ends
                    // with this message.
                    if (UpdateState != BootStrapperUpdate.Available)
                    {
                        _bootstrapper.ShowErrorAndClose(Resources.AllProductsUpToDateMessage);
                    }
                    else if (_bootstrapper.Engine.NumericVariables["ShowUpdatesScreen"] == 1)
                    {
                        // With ShowUpdatesScreen other than 1 and an update available, nothing is
                        // done here.
                        CurrentPage = WizardPageType.BootStrapperUpdate;
                    }
                }
            });
        }

        /// <summary>
        /// A product's package is requested present while the product is selected, else absent;
        /// on uninstall every product's package is absent. A repair repairs the selected ones.
        /// Packages that are not products keep the engine's choice.
        /// </summary>
        private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            var product = FindProduct(e.PackageId);

            if (product != null)
            {
                // For example, during a Repair a selected product is requested Repair and an
                // unselected one Absent.
                e.State = _bootstrapper.Command.Action == LaunchAction.Uninstall || !product.Install ? RequestState.Absent
                    : RepairRequested ? RequestState.Repair
                    : RequestState.Present;
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (e.Status == 0)
            {
                // Apply starts only after a successful plan, with the main window's handle as its
                // owner window.
                _bootstrapper.Engine.Apply(_bootstrapper.MainWindowHandle);
            }
            else
            {
                // A failed plan never reaches Apply; the error text is shown and the installer
                // closes.
                _bootstrapper.ShowErrorAndClose(new Win32Exception(e.Status).Message);
            }
        }

        private void OnProgress(object sender, ProgressEventArgs e)
        {
            // The engine's overall percentage drives the bound progress value.
            Progress = e.OverallPercentage;

            if (_cancelRequested)
            {
                // Once set, every later progress report is answered with Cancel until the engine
                // stops.
                e.Result = Result.Cancel;
            }
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            // Errors are shown only in a full UI; passive and silent runs show nothing.
            if (_bootstrapper.Command.Display == Display.Full)
            {
                _bootstrapper.Alert(e.ErrorMessage);
            }
        }

        /// <summary>
        /// Keeps the result for the Summary page, which a full run then shows; passive and silent
        /// runs end here.
        /// </summary>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            var uninstall = _bootstrapper.Command.Action == LaunchAction.Uninstall;
            // For example a failed install after a confirmed cancel gives
            // InstallationCancelledMessage, and a failed install without one gives
            // ProductsInstallationSkippedMessage.
            var result = e.Status == 0 ? (uninstall ? Resources.ProductsUninstalled : Resources.ProductsInstalled)
                : _cancelRequested ? (uninstall ? Resources.UninstallCancelledMessage : Resources.InstallationCancelledMessage)
                : uninstall ? Resources.ProductsUninstallationSkippedMessage : Resources.ProductsInstallationSkippedMessage;

            // Any non-zero status, a cancel included, counts as Failed.
            InstallationState = e.Status == 0 ? InstallationState.Applied : InstallationState.Failed;
            // When a restart is required, the restart message follows the result on a new line.
            SummaryText = e.Restart == ApplyRestart.RestartRequired ? result + Environment.NewLine + Resources.RestartRequiredMessage : result;

            if (_bootstrapper.Command.Display != Display.Full)
            {
                _bootstrapper.Exit();
            }
            else
            {
                // The page change goes through the dispatcher, as the Summary page is bound UI
                // state.
                _bootstrapper.ExecuteOnDispatcher(() => CurrentPage = WizardPageType.Summary);
            }
        }
    }
}
