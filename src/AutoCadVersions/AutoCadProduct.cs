namespace Ralnelix.Rc2dSuite.Installer.UI.AutoCadVersions
{
    /// <summary>
    /// An AutoCAD product as its uninstall entry in the registry names it.
    /// </summary>
    public class AutoCadProduct
    {
        public AutoCadProduct(string displayName, string displayVersion)
        {
            DisplayName = displayName;
            DisplayVersion = displayVersion;
        }

        public string DisplayName { get; }

        public string DisplayVersion { get; }
    }
}
