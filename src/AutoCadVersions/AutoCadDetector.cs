/*
 * Reads the machine-wide uninstall registry entries whose key names match a fixed product-code
 * pattern, and keeps the display name and version of those that mention AutoCAD. It then checks
 * those names against product prefixes built from resource strings. Each Is...Installed check
 * calls GetAutoCadInstalledVersions again, so every check re-reads the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ralnelix.Rc2dSuite.Installer.UI.Utils;
using Microsoft.Win32;

namespace Ralnelix.Rc2dSuite.Installer.UI.AutoCadVersions
{
    public static class AutoCadDetector
    {
        internal static List<AutoCadProduct> GetAutoCadInstalledVersions()
        {
            // Key names must have fixed first and last GUID groups and hex middle groups,
            // optionally wrapped in braces or parentheses; with no ignore-case option, hex letters
            // must be uppercase.
            var autoCadProductCodePattern = new Regex(@"^[({]?28B89EEF-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-CF3F3A09B77D[})]?$");
            List<AutoCadProduct> installedVersions = new List<AutoCadProduct>();

            string uninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // Matching keys come back through the out list, and the loop below closes each one
            // after reading it.
            WinRegistryUtils.GetKeys(RegistryHive.LocalMachine, uninstallKeyPath, autoCadProductCodePattern, out List<RegistryKey> regKeys);

            foreach (var autoCadKey in regKeys)
            {
                var keyValues = WinRegistryUtils.GetKeyValues(autoCadKey);

                // Keys that lack either value are skipped, but they are still closed below.
                if (keyValues.TryGetValue("DisplayName", out object displayName)
                    && keyValues.TryGetValue("DisplayVersion", out object displayVersion))
                {
                    if (!string.IsNullOrEmpty(displayName.ToString()) && displayName.ToString().Contains("AutoCAD"))
                    {
                        installedVersions.Add(new AutoCadProduct(displayName.ToString(), displayVersion.ToString()));
                    }
                }
                // Close the key when it is no longer needed.  It signals the os to free system resources
                autoCadKey.Close();
            }

            return installedVersions;
        }

        internal static bool IsAnyAutodeskProductsInstalled()
        {
            // The check short-circuits, so the architecture scan only runs when the plain AutoCAD
            // check finds nothing.
            return IsAutoCadInstalled() || IsAutoCadArchitectureInstalled();
        }

        internal static bool IsAutoCadInstalled()
        {
            List<AutoCadProduct> installedVersions = GetAutoCadInstalledVersions();
            string autocadName = Resources.AutoCadText + " " + Resources.AutoCadVersion;
            // The prefix match ignores case, so any display name that starts with the product
            // text, a space and the version counts.
            return installedVersions.Any(product => product.DisplayName.StartsWith(autocadName, StringComparison.OrdinalIgnoreCase));
        }

        internal static bool IsAutoCadArchitectureInstalled()
        {
            List<AutoCadProduct> installedVersions = GetAutoCadInstalledVersions();
            string autocadArchitectureName = Resources.AutoCadArchitectureText + " " + Resources.AutoCadVersion;
            return installedVersions.Any(product => product.DisplayName.StartsWith(autocadArchitectureName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
