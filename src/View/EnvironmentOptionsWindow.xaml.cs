/*
 * Modal dialog that shows the RC and Steelwork profile names and template paths, bound to its own
 * properties as its own DataContext. The caller fills it through SetProfileAndTemplateInformation,
 * which also derives RcProfileLabel, and then calls ShowDialog. The browse buttons replace a
 * template path with the file picked in an open-file dialog, and each string property raises
 * PropertyChanged so the bound fields refresh. OK and Cancel set DialogResult to true or false,
 * after which the caller reads the paths back.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;

using Ralnelix.Rc2dSuite.Installer.UI;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for EnvironmentOptionsWindow.xaml
    /// </summary>
    public partial class EnvironmentOptionsWindow : Window, INotifyPropertyChanged
    {
        private string _ralnelixRcProfileName;
        private string _ralnelixSteelworkTemplatePath;
        private string _ralnelixRcTemplatePath;
        private string _ralnelixSteelworkProfileName;

        public EnvironmentOptionsWindow()
        {
            InitializeComponent();
            this.DataContext = this; // Bind to this instance
        }

        /// <summary>
        /// Call this before ShowDialog. IsRalnelixSteelworkVisible and RcProfileLabel raise no
        /// change notification, so later changes to them are not shown. The profile name must not
        /// be null, because SetRcLabelText calls Equals on it.
        /// </summary>
        public void SetProfileAndTemplateInformation(string ralnelixRcProfileName, string ralnelixSwProfileName, string ralnelixRcTemplatePath, string ralnelixSwTemplatePath, bool isSteelWorkAvailable)
        {
            RalnelixRcProfileName = ralnelixRcProfileName;
            RalnelixSteelworkProfileName = ralnelixSwProfileName;
            RalnelixRcTemplatePath = ralnelixRcTemplatePath;
            RalnelixSteelworkTemplatePath = ralnelixSwTemplatePath;
            IsRalnelixSteelworkVisible = isSteelWorkAvailable;
            // This must run after RalnelixRcProfileName is assigned, because the label is derived
            // from it.
            SetRcLabelText();
        }
        /// <summary>
        /// The four string properties raise PropertyChanged on every set, even when the value is
        /// unchanged, so the bindings pick up values assigned after the window is built.
        /// </summary>
        public string RalnelixRcProfileName
        {
            get => _ralnelixRcProfileName;
            set
            {
                _ralnelixRcProfileName = value;
                OnPropertyChanged(nameof(RalnelixRcProfileName));
            }
        }

        public string RalnelixSteelworkProfileName
        {
            get => _ralnelixSteelworkProfileName;
            set
            {
                _ralnelixSteelworkProfileName = value;
                OnPropertyChanged(nameof(RalnelixSteelworkProfileName));
            }
        }

        public string RalnelixRcTemplatePath
        {
            get => _ralnelixRcTemplatePath;
            set
            {
                _ralnelixRcTemplatePath = value;
                OnPropertyChanged(nameof(RalnelixRcTemplatePath));
            }
        }

        public string RalnelixSteelworkTemplatePath
        {
            get => _ralnelixSteelworkTemplatePath;
            set
            {
                _ralnelixSteelworkTemplatePath = value;
                OnPropertyChanged(nameof(RalnelixSteelworkTemplatePath));
            }
        }

        public bool IsRalnelixSteelworkVisible { get; set; }

        public string RcProfileLabel { get; set; }

        private void SetRcLabelText()
        {
            // The expected US profile name is a format resource filled with the product version,
            // with its dots turned into hyphens; a version of 1.2 is inserted as 1-2.
            var usProfileName = string.Format(UI.Resources.UsProfileName, UI.Resources.ProductVersion.Replace(".", "-"));
            // The match ignores case and culture; any profile name other than the US one,
            // including an empty one, gets the UK product name.
            RcProfileLabel = RalnelixRcProfileName.Equals(usProfileName, System.StringComparison.OrdinalIgnoreCase)
                ? UI.Resources.UsProductName
                : UI.Resources.UkProductName;
        }

        private void BrowseRcTemplate_Click(object sender, RoutedEventArgs e)
        {
            // The filter offers .dwt templates first, with an all-files fallback.
            var openFileDialog = new OpenFileDialog
            {
                Filter = "Drawing Template Files (*.dwt)|*.dwt|All Files (*.*)|*.*",
                Title = "Select RALNELIX-RC Template File"
            };
            // ShowDialog returns true only when a file was chosen; on cancel the previous path
            // stays.
            if (openFileDialog.ShowDialog() == true)
            {
                RalnelixRcTemplatePath = openFileDialog.FileName;
            }
        }

        private void BrowseSwTemplate_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = "Drawing Template Files (*.dwt)|*.dwt|All Files (*.*)|*.*",
                Title = "Select RALNELIX-SW Template File"
            };
            // As with the RC browse, a cancelled dialog leaves the Steelwork path unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                RalnelixSteelworkTemplatePath = openFileDialog.FileName;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is the value ShowDialog hands back to the caller: true here and false
            // from Cancel.
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name each setter passes; when nothing has subscribed,
        /// the null check skips the call.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
