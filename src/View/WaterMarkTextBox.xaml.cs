/*
 * Wraps a DevExpress text editor, InputBox, with a placeholder block that behaves like a floating
 * label. Text, PlaceHolderText and Mask are dependency properties whose change callbacks push
 * values into the inner controls, while OnUiTextChanged copies the user's typing back into Text.
 * ValidateVisibility moves and resizes the label whenever Text or keyboard focus changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Control for watermark textbox.
    /// </summary>
    public partial class WaterMarkTextBox
    {
        /// <summary>
        /// Text binds two-way by default so typing reaches the bound source. The default "N/A"
        /// never triggers OnTextChanged, because callbacks run only when a value differs from the
        /// current one. The same rule ends the InputBox-to-Text-to-InputBox round trip after one
        /// step.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(WaterMarkTextBox), new FrameworkPropertyMetadata(
                "N/A",
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTextChanged));

        public static readonly DependencyProperty PlaceHolderTextProperty = DependencyProperty.Register(
            "PlaceHolderText", typeof(string), typeof(WaterMarkTextBox),
            new FrameworkPropertyMetadata(
                "N/A",
                OnPlaceHolderTextChanged));

        /// <summary>
        /// As with the other properties, the default never reaches OnMaskChanged, so InputBox keeps
        /// the mask settings it was given in XAML until Mask is set.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask",
            typeof(string), typeof(WaterMarkTextBox),
            new FrameworkPropertyMetadata("N/A", OnMaskChanged));

        /// <summary>
        /// Intializes <see cref="WaterMarkTextBox"/> instance.
        /// </summary>
        public WaterMarkTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets or sets placeholder text.
        /// </summary>
        public string PlaceHolderText
        {
            get => (string) GetValue(PlaceHolderTextProperty);
            set => SetValue(PlaceHolderTextProperty, value);
        }

        /// <summary>
        /// Gets or sets mask.
        /// </summary>
        public string Mask
        {
            get => (string) GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WaterMarkTextBox waterMarkTextBox = (WaterMarkTextBox) d;

            waterMarkTextBox.InputBox.Text = (string) e.NewValue;
            waterMarkTextBox.ValidateVisibility();
        }

        private static void OnPlaceHolderTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WaterMarkTextBox) d).PlaceHolderBlock.Text = (string) e.NewValue;
        }


        private static void OnMaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string mask = (string) e.NewValue;

            var inputBox = ((WaterMarkTextBox) d).InputBox;

            // A null, empty or whitespace mask removes masking and lets focus leave the editor
            // with any value.
            if (string.IsNullOrWhiteSpace(mask))
            {
                inputBox.MaskType = DevExpress.Xpf.Editors.MaskType.None;
                inputBox.Mask = string.Empty;
                inputBox.InvalidValueBehavior = 
                    DevExpress.Xpf.Editors.Validation.InvalidValueBehavior.AllowLeaveEditor;
                
                return;
            }

            // Otherwise the mask is a regular expression, and WaitForValidValue keeps the user in
            // the editor until the input matches.
            inputBox.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            inputBox.Mask = mask;
            inputBox.InvalidValueBehavior = DevExpress.Xpf.Editors.Validation.InvalidValueBehavior.WaitForValidValue;
        }

        /// <summary>
        /// This is needed besides OnTextChanged because the label position also depends on keyboard
        /// focus, which can change while Text stays the same.
        /// </summary>
        private void OnChangeDetected(object sender, RoutedEventArgs e)
        {
            ValidateVisibility();
        }

        private void OnUiTextChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Text = InputBox.Text;
        }

        private void ValidateVisibility()
        {
            // When the box is empty and unfocused, the placeholder sits low at size 16 with a text
            // cursor like a hint. Otherwise it moves up and shrinks to 12, acting as a label above
            // the content.
            if (string.IsNullOrEmpty(Text) && !InputBox.IsKeyboardFocusWithin)
            {
                PlaceHolderBlock.VerticalAlignment = VerticalAlignment.Bottom;
                PlaceHolderBlock.FontSize = 16;
                PlaceHolderBlock.Cursor = Cursors.IBeam;
            }
            else
            {
                PlaceHolderBlock.VerticalAlignment = VerticalAlignment.Top;
                PlaceHolderBlock.FontSize = 12;
                PlaceHolderBlock.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Moves focus into the editor, so clicking the hint starts editing.
        /// </summary>
        private void PlaceHolderBlock_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InputBox.Focus();
        }
    }
}
