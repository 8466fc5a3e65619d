/*
 * Code-behind for the main installer window: it lets the user drag the window by its title bar,
 * minimize it, and open the support mail link.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow: Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnMailTo(object sender, RequestNavigateEventArgs e)
        {
            // The link's own URI is used as a prefix, and the support address from
            // MainWindowViewModel is appended to it.
            Process.Start(e.Uri.AbsoluteUri + MainWindowViewModel.SupportEmail);
            e.Handled = true;
        }

        private void PART_TITLEBAR_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, so presses of other buttons
            // are ignored.
            if(e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void OnMinimize(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
    }
}
