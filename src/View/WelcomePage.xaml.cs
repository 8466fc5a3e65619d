/*
 * Handles the welcome page's link actions by passing the matching MainWindowViewModel address to
 * Process.Start. Each handler then marks its routed event handled so it goes no further.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for WelcomePage.xaml
    /// </summary>
    public partial class WelcomePage : UserControl
    {
        /// <summary>
        /// Intializes <see cref="WelcomePage"/> instance.
        /// </summary>
        public WelcomePage()
        {
            InitializeComponent();
        }

        private void OnViewReleaseNotes(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel mainWindowViewModel))
            {
                return;
            }

            Process.Start(MainWindowViewModel.ReleaseNotesWebsite);
            e.Handled = true;
        }


        /// <summary>
        /// Unlike OnViewReleaseNotes, this handler and the ones after it do not require a
        /// MainWindowViewModel DataContext, since the addresses are static members.
        /// </summary>
        private void OnViewDemos(object sender, RoutedEventArgs e)
        {
            Process.Start(MainWindowViewModel.ProductDemoLink);
            e.Handled = true;
        }

        private void OnVisitRalnelixWebsite(object sender, RoutedEventArgs e)
        {
            Process.Start(MainWindowViewModel.SupportWebsite);
            e.Handled = true;
        }

        private void OnViewHelpAndTutorials(object sender, RoutedEventArgs e)
        {
            Process.Start(MainWindowViewModel.HelpAndTutorialsWebsite);
            e.Handled = true;
        }
    }
}
