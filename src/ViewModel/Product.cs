namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    /// <summary>
    /// One line of the product list: a package of the bundle, or a feature of one, that the user
    /// can select.
    /// </summary>
    public class Product : Mvvm.BindableBase
    {
        private bool _install;
        private InstallState _installState;

        public string Id { get; set; }

        public string Name { get; set; }

        public string CurrentVersion { get; set; }

        /// <summary>
        /// Filled by Burn's detection; empty while the product is not installed.
        /// </summary>
        public string InstalledVersion { get; set; }

        public bool Install
        {
            get => _install;
            set
            {
                _install = value;
                OnPropertyChanged(() => Install);
            }
        }

        public bool IsFeature { get; set; }

        public string ParentProductId { get; set; }

        public string Prerequisite { get; set; }

        /// <summary>
        /// How far the engine has got with the product's package while it applies.
        /// </summary>
        public InstallState InstallState
        {
            get => _installState;
            set
            {
                _installState = value;
                OnPropertyChanged(() => InstallState);
            }
        }
    }
}
