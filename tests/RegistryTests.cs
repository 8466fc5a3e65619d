/*
 * Checks WinRegistryUtils against a scratch key under the current user's hive. GetKeys returns the
 * opened subkeys whose names match a regex, and GetKeyValues reads one key's values into a
 * dictionary by name. The scratch tree is created before the try and removed in finally, whether
 * or not the asserts pass.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class RegistryTests
    {
        private const string TestPath = @"Software\RalnelixInstallerTests";

        [Fact]
        public void GetKeysOpensTheSubkeysThatTheRegexMatchesWithTheirValues()
        {
            using (var parent = Registry.CurrentUser.CreateSubKey(TestPath))
            {
                using (var matching = parent.CreateSubKey("autocad-1"))
                {
                    matching.SetValue("DisplayName", "AutoCAD 2025 - English");
                    matching.SetValue("DisplayVersion", "25.0");
                }

                // This sibling does not match the regex, so a single result shows that the regex
                // filters the subkeys.
                parent.CreateSubKey("other").Close();
            }

            try
            {
                WinRegistryUtils.GetKeys(RegistryHive.CurrentUser, TestPath, new Regex("^autocad-"), out var keys);
                // An empty regex matches any name, so the empty result can only come from the
                // missing parent path, which gives an empty list rather than an exception.
                WinRegistryUtils.GetKeys(RegistryHive.CurrentUser, TestPath + @"\missing", new Regex(""), out var none);

                var key = Assert.Single(keys);
                var values = WinRegistryUtils.GetKeyValues(key);
                // GetKeys hands back open keys, and the caller closes them.
                key.Close();
                Assert.Equal(new[] { "DisplayName", "DisplayVersion" }, values.Keys.OrderBy(name => name));
                Assert.Equal("AutoCAD 2025 - English", values["DisplayName"]);
                Assert.Empty(none);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(TestPath);
            }
        }
    }
}
