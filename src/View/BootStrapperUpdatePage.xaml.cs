/*
 * Code-behind for the bootstrapper update page, whose hyperlink handler builds a release-notes
 * address from view-model values and opens it.
 */
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class BootStrapperUpdatePage : UserControl
    {
        public BootStrapperUpdatePage()
        {
            InitializeComponent();
        }

        private void OnWhatsNew(object sender, RequestNavigateEventArgs e)
        {
            var model = this.DataContext as MainWindowViewModel;
            if (model == null)
                return;

            // The resource is a format string that takes the root URL folder as its first argument
            // and the product name as its second.
            var releaseNote = string.Format(global::Ralnelix.Rc2dSuite.Installer.UI.Resources.ReleaseNotesLink, model.RootUrlFolder, model.ProductName);
            Process.Start(releaseNote);
            // Marks the navigation request as handled after the address has been started.
            e.Handled = true;
        }
    }
}
