namespace Ralnelix.Rc2dSuite.Installer.UI.Utils
{
    /// <summary>
    /// How the version of an already installed related bundle compares with this bundle's version.
    /// </summary>
    public enum RelatedBundleState
    {
        // No related bundle installed.
        None,

        SameVersion,

        HigherVersion,

        LowerVersion,
    }
    public enum BootStrapperUpdate
    {
        // Not checking for updates
        Unknown,

        // Actively checking for updates.
        Checking,

        // New version available to download.
        Available,

        // failed to retrieve the update metadata.
        Failed
    }

    public enum InstallationState
    {
        Initializing,
        DetectedAbsent,
        DetectedPresent,
        /// <summary>
        /// A newer version than this bundle is already installed.
        /// </summary>
        DetectedNewer,
        Applying,
        Applied,
        Failed
    }

    public enum WizardPageType
    {
        BootStrapperUpdate,
        Welcome,
        RegionPage,
        LicenseSheet,
        License,
        DirectorySelection,
        AutoCadSelectionPage,
        PackageList,
        ProgressPage,
        Summary
    }
}
