using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for SummaryPage.xaml
    /// </summary>
    public partial class SummaryPage : UserControl
    {
        /// <summary>
        /// Intializes <see cref="SummaryPage"/> instance.
        /// </summary>
        public SummaryPage()
        {
            // This page has no behaviour in code beyond loading its XAML.
            InitializeComponent();
        }
    }
}
