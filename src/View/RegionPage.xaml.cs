/*
 * Region page that pushes the Name of the selected combo-box item into
 * MainWindowViewModel.RegionSelected, which LicensePage reads to pick its agreement.
 */
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class RegionPage : UserControl
    {
        public RegionPage()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // An index below 1 covers both no selection (-1) and the first item, so a page with no
            // selection starts on the first region.
            if (RegionComboBox.SelectedIndex < 1)
            {
                RegionComboBox.SelectedIndex = 0;
            }
        }

        private void RegionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised before the page has loaded are ignored.
            if (!IsLoaded)
            {
                return;
            }
            var viewModel = DataContext as MainWindowViewModel;
            if (viewModel != null)
            {
                var selectedItem = RegionComboBox.SelectedItem as ComboBoxItem;
                // A selection that is not a ComboBoxItem stores null.
                viewModel.RegionSelected = selectedItem?.Name;
            }
        }
    }
}
