/*
 * When the page loads, fills the LicenseBox with the RTF agreement for the region in
 * MainWindowViewModel, and opens the online agreement when its link is used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class LicensePage : UserControl
    {
        public LicensePage()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as MainWindowViewModel;

            if(viewModel == null)
            {
                return;
            }
            var license = UI.Resources.Eula;
            // Only the exact, case-sensitive name region_india picks the Indian agreement; null or
            // any other region gets the standard one.
            if(string.CompareOrdinal(viewModel.RegionSelected, "region_india") == 0)
            {
                license = UI.Resources.Indian_Eula;
            }
            // The RTF string is turned into bytes with the default encoding so that TextRange.Load
            // can read it, and it replaces the whole document on each load.
            using (MemoryStream mem = new MemoryStream(Encoding.Default.GetBytes(license)))
            {
                TextRange range = new TextRange(LicenseBox.Document.ContentStart, LicenseBox.Document.ContentEnd);
                range.Load(mem, DataFormats.Rtf);
            }
        }

        private void OnViewEndUserLicenceAgreement(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as MainWindowViewModel;
            if(viewModel == null)
            {
                return;
            }
            // RegionSelected must be non-null here, since Equals is called on it; the link format
            // gets RootUrlFolder as argument 0 and ProductName as argument 1.
            Process.Start(string.Format(
                viewModel.RegionSelected.Equals("region_india",System.StringComparison.OrdinalIgnoreCase) ? UI.Resources.IndiaEndUserLicenceAgreementLink : UI.Resources.EndUserLicenceAgreementLink,
                viewModel.RootUrlFolder, viewModel.ProductName));
            e.Handled = true;
        }
    }
}
