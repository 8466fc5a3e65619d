/*
 * Two enums, package status during installation and license validity, each with None as its
 * default.
 */
namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    /// <summary>
    /// Package Status During Installation
    /// </summary>
    public enum InstallState
    {
        None,
        Downloading,
        Installing,
        Installed,
        Skipped
    }

    public enum LicenseState
    {
        None,
        Valid,
        InValid
    }
}
