/*
 * Code-behind for a page that edits AutoCAD profile and template settings. Its button handler
 * copies four values and a steelwork availability flag from the bound MainWindowViewModel into a
 * modal EnvironmentOptionsWindow. It writes the four edited values back only when the dialog
 * returns true.
 */
using System.Windows;
using System.Windows.Controls;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{

    public partial class AutoCadSelectionPage : UserControl
    {
        public AutoCadSelectionPage()
        {
            InitializeComponent();
        }

        private void ConfigureAutoCADEnvironmentOptions_Click(object sender, RoutedEventArgs e)
        {
            var model = this.DataContext as MainWindowViewModel;
            // With no MainWindowViewModel bound, the click does nothing.
            if (model == null)
                return;

            var environmentOptions = new EnvironmentOptionsWindow();
            environmentOptions.SetProfileAndTemplateInformation(
                model.RcProfileName,
                model.SteelWorkProfileName,
                model.RcTemplateFile,
                model.SteelWorkTemplateFile,
                model.IsSteelworkAvailable);

            // A null or false dialog result leaves the model unchanged.
            if (!environmentOptions.ShowDialog().GetValueOrDefault())
                return;

            model.RcProfileName = environmentOptions.RalnelixRcProfileName;
            model.SteelWorkProfileName = environmentOptions.RalnelixSteelworkProfileName;
            model.RcTemplateFile = environmentOptions.RalnelixRcTemplatePath;
            model.SteelWorkTemplateFile = environmentOptions.RalnelixSteelworkTemplatePath;
        }
    }
}
