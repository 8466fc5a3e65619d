using System.Windows.Controls;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for WizardContent.xaml
    /// </summary>
    public partial class WizardContent : UserControl
    {
        /// <summary>
        /// Intializes <see cref="WizardContent"/> instance.
        /// </summary>
        public WizardContent()
        {
            // This control has no behaviour in code beyond loading its XAML.
            InitializeComponent();
        }
    }
}
