/*
 * Wraps the wizard's Back, Next and Cancel buttons behind bindable dependency properties so a page
 * can drive them from its view model. Each property's change callback writes straight into the
 * named button. Visibility flags become Visible or Collapsed, commands become Button.Command, and
 * texts become AccessText with a leading underscore so the first letter serves as the Alt access
 * key. The Cancel settings target the button named CloseButton. Because WPF runs change callbacks
 * only when a value actually changes, the buttons keep their XAML state until a property is set to
 * something other than its default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// A navigation control for <see cref="MainWindow"/>.
    /// </summary>
    public partial class WizardNavigationControl
    {
        /// <summary>
        /// Next button visibility property.
        /// </summary>
        public static readonly DependencyProperty ShowNextButtonProperty = DependencyProperty.Register(
            "ShowNextButton", typeof(bool), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                true,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnNextButtonVisibilityChanged));

        /// <summary>
        /// Cancel button visiblity property.
        /// </summary>
        public static readonly DependencyProperty ShowCancelButtonProperty = DependencyProperty.Register(
            "ShowCancelButton", typeof(bool), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnCancelButtonVisibilityChanged));

        /// <summary>
        /// Back button visiblity property.
        /// </summary>
        public static readonly DependencyProperty ShowBackButtonProperty = DependencyProperty.Register(
            "ShowBackButton", typeof(bool), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                true,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBackButtonVisibilityChanged));

        /// <summary>
        /// Back button command property.
        /// </summary>
        public static readonly DependencyProperty BackButtonCommandProperty = DependencyProperty.Register(
            "BackButtonCommand", typeof(ICommand), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                null, OnBackCommandChanged));

        /// <summary>
        /// Next button command.
        /// </summary>
        public static readonly DependencyProperty NextButtonCommandProperty = DependencyProperty.Register(
            "NextButtonCommand", typeof(ICommand), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                null,
                OnNextCommandChanged));

        /// <summary>
        /// Cancel button command.
        /// </summary>
        public static readonly DependencyProperty CancelButtonCommandProperty = DependencyProperty.Register(
            "CancelButtonCommand", typeof(ICommand), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                null,
                OnCloseCommandChanged));

        /// <summary>
        /// Text shown for next button.
        /// </summary>
        public static readonly DependencyProperty NextButtonTextProperty = DependencyProperty.Register(
            "NextButtonText",
            typeof(string), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                "Next",
                OnNextButtonTextChanged));

        /// <summary>
        /// Text shown for cancel button.
        /// </summary>
        public static readonly DependencyProperty CancelButtonTextProperty = DependencyProperty.Register(
            "CancelButtonText",
            typeof(string), typeof(WizardNavigationControl),
            new FrameworkPropertyMetadata(
                "Cancel",
                OnCancelButtonTextChanged));

        /// <summary>
        /// Initializes <see cref="WizardNavigationControl"/> instance.
        /// </summary>
        public WizardNavigationControl()
        {
            // InitializeComponent must run first, because it creates BackButton, NextButton and
            // CloseButton, and every change callback below writes to them.
            InitializeComponent();
        }

        /// <summary>
        /// Next button text.
        /// </summary>
        public string NextButtonText
        {
            // The default "Next" never passes through OnNextButtonTextChanged, so the button shows
            // its XAML content until a different text is assigned.
            get => (string) GetValue(NextButtonTextProperty);
            set => SetValue(NextButtonTextProperty, value);
        }

        /// <summary>
        /// Cancel button text.
        /// </summary>
        public string CancelButtonText
        {
            // Likewise, "Cancel" is the default, and it becomes AccessText only once another value
            // is set.
            get => (string) GetValue(CancelButtonTextProperty);
            set => SetValue(CancelButtonTextProperty, value);
        }

        /// <summary>
        /// Back button command.
        /// </summary>
        public ICommand BackButtonCommand
        {
            get => (ICommand) GetValue(BackButtonCommandProperty);
            set => SetValue(BackButtonCommandProperty, value);
        }

        /// <summary>
        /// Back button visiblity.
        /// </summary>
        public bool ShowBackButton
        {
            // Binds two-way by default, like the other two visibility flags, so the control can
            // push a changed value back to its source.
            get => (bool) GetValue(ShowBackButtonProperty);
            set => SetValue(ShowBackButtonProperty, value);
        }

        /// <summary>
        /// Next button visibility
        /// </summary>
        public bool ShowNextButton
        {
            get => (bool) GetValue(ShowNextButtonProperty);
            set => SetValue(ShowNextButtonProperty, value);
        }

        /// <summary>
        /// Next button command.
        /// </summary>
        public ICommand NextButtonCommand
        {
            get => (ICommand) GetValue(NextButtonCommandProperty);
            set => SetValue(NextButtonCommandProperty, value);
        }

        /// <summary>
        /// Cancel button visibility.
        /// </summary>
        public bool ShowCancelButton
        {
            get => (bool) GetValue(ShowCancelButtonProperty);
            set => SetValue(ShowCancelButtonProperty, value);
        }

        /// <summary>
        /// Cancel button command.
        /// </summary>
        public ICommand CancelButtonCommand
        {
            get => (ICommand) GetValue(CancelButtonCommandProperty);
            set => SetValue(CancelButtonCommandProperty, value);
        }

        /// <summary>
        /// Hidden buttons are Collapsed rather than Hidden, so they give up their layout space
        /// instead of leaving a gap.
        /// </summary>
        private static void OnBackButtonVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wizard = (WizardNavigationControl) d;

            if ((bool) e.NewValue)
            {
                wizard.BackButton.Visibility = Visibility.Visible;
            }
            else
            {
                wizard.BackButton.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnNextButtonVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wizard = (WizardNavigationControl) d;

            if ((bool) e.NewValue)
            {
                wizard.NextButton.Visibility = Visibility.Visible;
            }
            else
            {
                wizard.NextButton.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnCancelButtonVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wizard = (WizardNavigationControl) d;

            if ((bool) e.NewValue)
            {
                wizard.CloseButton.Visibility = Visibility.Visible;
            }
            else
            {
                wizard.CloseButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Assigning null leaves the button with no command, so clicking it then runs nothing.
        /// </summary>
        private static void OnBackCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardNavigationControl) d).BackButton.Command = (ICommand) e.NewValue;
        }

        private static void OnNextCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardNavigationControl) d).NextButton.Command = (ICommand) e.NewValue;
        }

        /// <summary>
        /// CancelButtonCommand lands on CloseButton; the cancel and close names refer to the same
        /// button.
        /// </summary>
        private static void OnCloseCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardNavigationControl) d).CloseButton.Command = (ICommand) e.NewValue;
        }

        private static void OnNextButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardNavigationControl) d).NextButton.Content = new AccessText
            {
                Text = InsertAccessKeyPrefix((string) e.NewValue)
            };
        }

        private static void OnCancelButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WizardNavigationControl) d).CloseButton.Content = new AccessText
            {
                Text = InsertAccessKeyPrefix((string) e.NewValue)
            };
        }

        /// <summary>
        /// Turns the label into an access-key string by adding one leading underscore, which
        /// AccessText hides while underlining the next character.
        /// </summary>
        private static string InsertAccessKeyPrefix(string text)
        {
            // Null, empty or whitespace text comes back unchanged and gets no access key.
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            // Text that already starts with an underscore is kept as is, so "_Back" does not
            // become "__Back", which AccessText would show with a literal underscore.
            return !text.StartsWith("_") ? "_" + text : text;
        }
    }
}
