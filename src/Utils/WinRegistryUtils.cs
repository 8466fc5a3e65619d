using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Ralnelix.Rc2dSuite.Installer.UI.Utils
{
    public static class WinRegistryUtils
    {
        /// <summary>
        /// Opens for reading each subkey of the hive's path whose name the regex matches. The 64-bit
        /// view is read, where 64-bit applications register. A missing path gives no keys. The
        /// caller closes the keys.
        /// </summary>
        public static void GetKeys(RegistryHive hive, string path, Regex regex, out List<RegistryKey> keys)
        {
            keys = new List<RegistryKey>();

            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (var parentKey = baseKey.OpenSubKey(path))
            {
                if (parentKey == null)
                {
                    return;
                }

                keys.AddRange(parentKey.GetSubKeyNames().Where(name => regex.IsMatch(name)).Select(name => parentKey.OpenSubKey(name)));
            }
        }

        /// <summary>
        /// The key's values by name.
        /// </summary>
        public static Dictionary<string, object> GetKeyValues(RegistryKey key)
        {
            return key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
        }
    }
}
