using System;

namespace Ralnelix.Rc2dSuite.Installer.UI.Utils
{
    public static class VersionUtils
    {
        /// <summary>
        /// Compares two dotted versions part by part as numbers, a missing part counting as 0, so
        /// "1.2" equals "1.2.0" and "1.10" is above "1.9". A missing or empty version is lower than
        /// any other. Returns a negative number, zero or a positive number, as CompareTo does.
        /// </summary>
        public static int CompareTo(string version, string otherVersion)
        {
            if (string.IsNullOrWhiteSpace(version) || string.IsNullOrWhiteSpace(otherVersion))
            {
                return string.IsNullOrWhiteSpace(otherVersion).CompareTo(string.IsNullOrWhiteSpace(version));
            }

            var parts = version.Split('.');
            var otherParts = otherVersion.Split('.');

            for (int i = 0; i < Math.Max(parts.Length, otherParts.Length); i++)
            {
                var comparison = (i < parts.Length ? long.Parse(parts[i]) : 0).CompareTo(i < otherParts.Length ? long.Parse(otherParts[i]) : 0);

                if (comparison != 0)
                {
                    return comparison;
                }
            }

            return 0;
        }
    }
}
