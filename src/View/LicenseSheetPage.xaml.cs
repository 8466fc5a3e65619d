/*
 * Code-behind for a page that has no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class LicenseSheetPage: UserControl
    {
        public LicenseSheetPage()
        {
            InitializeComponent();
        }
    }
}
