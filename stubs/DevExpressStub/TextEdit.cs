// Stand-in for the DevExpress TextEdit editor: a TextBox that raises EditValueChanged when its text
// changes and, with a RegEx mask and WaitForValidValue, keeps the focus until the text matches.
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Editors.Validation;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
        public MaskType MaskType { get; set; }

        public string Mask { get; set; }

        public InvalidValueBehavior InvalidValueBehavior { get; set; }

        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);
            e.Handled |= MaskType == MaskType.RegEx && InvalidValueBehavior == InvalidValueBehavior.WaitForValidValue
                && !Regex.IsMatch(Text, "^(?:" + Mask + ")$");
        }
    }
}
