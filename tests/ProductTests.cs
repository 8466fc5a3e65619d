/*
 * Checks that ProductListViewModel reads the product list from the file beside the assembly,
 * including feature, parent and prerequisite links, with every product selected by default. Also
 * checks how VersionUtils.CompareTo orders version strings.
 */
using System.Linq;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class ProductTests
    {
        [Fact]
        public void TheProductListIsReadFromTheFileBesideTheAssembly()
        {
            var products = new ProductListViewModel().Products;

            // The other tests rely on this order when they use products[0] and products[2].
            Assert.Equal(new[] { "RalnelixRc", "RalnelixRcSamples", "RalnelixSteelwork" }, products.Select(product => product.Id));
            var samples = products[1];
            Assert.Equal("RALNELIX RC Sample Drawings", samples.Name);
            Assert.Equal("1.0.0", samples.CurrentVersion);
            Assert.True(samples.IsFeature);
            Assert.Equal("RalnelixRc", samples.ParentProductId);
            Assert.Equal("RalnelixRc", products[2].Prerequisite);
            Assert.False(products[2].IsFeature);
            Assert.All(products, product => Assert.True(product.Install));
        }

        /// <summary>
        /// Parts compare as numbers, so 1.10 is above 1.9, and a missing trailing part equals 0.
        /// Null or empty is below any version, and null equals empty. Only the sign of the result
        /// is checked.
        /// </summary>
        [Theory]
        [InlineData("1.10", "1.9", 1)]
        [InlineData("1.2", "1.2.0", 0)]
        [InlineData("2.0.1", "2.1", -1)]
        [InlineData("1.0", null, 1)]
        [InlineData("", "1.0", -1)]
        [InlineData(null, "", 0)]
        public void VersionsCompareAsNumbersPartByPartAndAMissingVersionIsLowest(string version, string otherVersion, int expected)
        {
            Assert.Equal(expected, System.Math.Sign(VersionUtils.CompareTo(version, otherVersion)));
        }
    }
}
