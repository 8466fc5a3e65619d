/*
 * Page code-behind that opens AdvancedSettingsDialog from a button and copies the dialog's choices
 * into the MainWindowViewModel found in the DataContext.
 */
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class DirectorySelectionPage: UserControl
    {
        public DirectorySelectionPage()
        {
            InitializeComponent();
        }

        private void AdvancedSettingsOptions(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as MainWindowViewModel;

            if(viewModel == null)
            {
                return;
            }

            // The initializer assigns IsReInstallation after AllowUpdate, so seeding AllowUpdate
            // here never forces RepairRequest on.
            var advSettingDialog = new AdvancedSettingsDialog
            {
                RepairRequest = viewModel.RepairRequested,
                AllowUpdate = viewModel.IsUpdatesAllowed,
                IsReInstallation = viewModel.IsReInstallation
            };
            var result = advSettingDialog.ShowDialog();
            // ShowDialog returns null or false unless OK was pressed, and in that case the view
            // model keeps its old values.
            if(result != true)
            {
                return;
            }

            viewModel.RepairRequested = advSettingDialog.RepairRequest;
            viewModel.IsUpdatesAllowed = advSettingDialog.AllowUpdate;
        }
    }
}
