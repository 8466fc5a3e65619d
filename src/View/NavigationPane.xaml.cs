/*
 * Code-behind for the navigation pane, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    public partial class NavigationPane: UserControl
    {
        public NavigationPane()
        {
            InitializeComponent();
        }
    }
}
