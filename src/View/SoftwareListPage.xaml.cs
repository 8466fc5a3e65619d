/*
 * Enforces selection rules on the product list's check boxes before an install choice sticks.
 * SelectProduct and DeselectProduct read the page's MainWindowViewModel and the Product behind the
 * clicked box, then look up related products in ProductListViewModel.Products. When a rule is
 * broken, they flip Product.Install back, tell the user why and mark the event handled. Feature
 * entries, and the features of a deselected parent, go through UpdateFeatureSelection, which also
 * writes the feature's engine variable as TRUE or FALSE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using MoreLinq;

namespace Ralnelix.Rc2dSuite.Installer.UI.View
{
    /// <summary>
    /// Interaction logic for SoftwareListPage.xaml
    /// </summary>
    public partial class SoftwareListPage : UserControl
    {
        /// <summary>
        /// Intializes <see cref="SoftwareListPage"/> instance.
        /// </summary>
        public SoftwareListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Validate selection
        /// </summary>
        /// <param name="sender">The check box.</param>
        /// <param name="e">Event arguments.</param>
        private void SelectProduct(object sender, RoutedEventArgs e)
        {
            // Without the main view model there is nothing to check against, so the click stands
            // unvalidated.
            if (!(DataContext is MainWindowViewModel mainWindowViewModel))
            {
                return;
            }

            if (!((sender as CheckBox)?.DataContext is Product product))
            {
                return;
            }

            // Features are checked against their parent product rather than a prerequisite, and
            // setting Handled keeps later handlers from acting on this click.
            if (product.IsFeature)
            {
                UpdateFeatureSelection(mainWindowViewModel, product, true);
                e.Handled = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(product.Prerequisite))
            {
                return;
            }

            // Single throws if no product carries the prerequisite Id, or if more than one does.
            Product prerequisite = mainWindowViewModel.ProductListViewModel.Products.Single(p => p.Id == product.Prerequisite);
            // The prerequisite only has to be selected when it still needs installing: if
            // CompareTo does not report CurrentVersion above InstalledVersion, for example when
            // both are equal, the product is accepted with the prerequisite unticked.
            if (VersionUtils.CompareTo(prerequisite.CurrentVersion, prerequisite.InstalledVersion) > 0 && !prerequisite.Install)
            {
                // The selection is undone before the message explains which product to pick first.
                product.Install = false;
                MessageBox.Show(
                    product.Name + " cannot be installed without " + prerequisite.Name + ".\n" +
                    "Please select " + prerequisite.Name + " before selecting " + product.Name + ".",
                    MainWindowViewModel.InstallerOrUpdaterTitle);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Deselecting always clears Install and sets the feature's engine variable to FALSE.
        /// Selecting succeeds only if the product named by ParentProductId has Install set, and
        /// then the variable becomes TRUE. Non-features and features without a parent are ignored.
        /// </summary>
        private void UpdateFeatureSelection(MainWindowViewModel mainWindowViewModel, Product featureProduct,
            bool isSelected)
        {
            if ((featureProduct == null) || !featureProduct.IsFeature)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(featureProduct.ParentProductId))
            {
                return;
            }

            if (!isSelected)
            {
                featureProduct.Install = false;
                mainWindowViewModel.UpdateEngineVariable(featureProduct.Id, "FALSE");
            }
            else
            {
                Product productFeatureIsFor = mainWindowViewModel
                    .ProductListViewModel
                    .Products
                    .Single(p => p.Id == featureProduct.ParentProductId);

                // On success Install is not set here; only the engine variable changes.
                if (productFeatureIsFor.Install == true)
                {
                    mainWindowViewModel.UpdateEngineVariable(featureProduct.Id, "TRUE");
                }
                else
                {
                    featureProduct.Install = false;
                    MessageBox.Show(
                        featureProduct.Name + " cannot be installed without " + productFeatureIsFor.Name + ".\n" +
                        "Please select " + productFeatureIsFor.Name + " before selecting " + featureProduct.Name + ".",
                        MainWindowViewModel.InstallerOrUpdaterTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Validate deselected
        /// </summary>
        /// <param name="sender">The check box.</param>
        /// <param name="e">Event arguments.</param>
        private void DeselectProduct(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel mainWindowViewModel))
            {
                return;
            }

            if (!((sender as CheckBox)?.DataContext is Product product))
            {
                return;
            }

            // Ticked products whose Prerequisite is this product block the deselection. Example:
            // deselecting A while B and C both name A and are ticked restores A and reports "A is
            // required to install B, C."
            List<string> dependentProductNames = mainWindowViewModel.ProductListViewModel.Products
                .Where(p => p.Prerequisite == product.Id && p.Install)
                .Select(p => p.Name)
                .ToList();

            if (dependentProductNames.Any())
            {
                product.Install = true;
                MessageBox.Show(
                    product.Name + " is required to install " + string.Join(", ", dependentProductNames) + ".\n" +
                    "Please deselect these product(s) before deselecting " + product.Name + ".",
                    MainWindowViewModel.InstallerOrUpdaterTitle);
                e.Handled = true;
                return;
            }

            // Once a parent product is really deselected, each of its features is deselected too.
            // That clears their Install and sets their engine variables to FALSE. MoreLinq's
            // ForEach runs this immediately.
            if (!product.IsFeature)
            {
                mainWindowViewModel.ProductListViewModel.Products
                    .Where(p => p.ParentProductId == product.Id)
                    .ForEach(f => UpdateFeatureSelection(mainWindowViewModel, f, false));
            }
        }
    }
}
