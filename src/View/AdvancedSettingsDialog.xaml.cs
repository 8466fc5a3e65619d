/*
 * Modal dialog whose controls bind to its own RepairRequest and AllowUpdate properties, because
 * the constructor makes the window its own DataContext. The caller seeds the properties, calls
 * ShowDialog and reads them back only when OK sets DialogResult to true; Cancel sets it to false.
 */
using System.ComponentModel;
using System.Windows;

using Ralnelix.Rc2dSuite.Installer.UI;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for AdvancedSettingsDialog.xaml
    /// </summary>
    public partial class AdvancedSettingsDialog : Window, INotifyPropertyChanged
    {
        private bool _repairRequest;
        private bool _allowUpdate;

        public bool RepairRequest
        {
            get => _repairRequest;
            set
            {
                _repairRequest = value;
                OnPropertyChanged(nameof(RepairRequest));
            }
        }

        public bool AllowUpdate
        {
            get => _allowUpdate;
            set
            {
                _allowUpdate = value;

                // On a reinstallation, setting AllowUpdate to either value also turns
                // RepairRequest on, and that property's change event refreshes the bound view.
                // IsReInstallation is read at set time, so it must already be assigned for this to
                // happen.
                if(IsReInstallation)
                {
                    RepairRequest = true;
                }

                OnPropertyChanged(nameof(AllowUpdate));
            }
        }

        public bool IsReInstallation { get; set; }

        public AdvancedSettingsDialog()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
