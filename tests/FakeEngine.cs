/*
 * Implements IBootstrapperEngine in memory for the tests. Variables are kept in three dictionaries
 * keyed by name, and Plan and SetUpdate calls are recorded so tests can assert on them. Numeric
 * and version reads return 0 when the name is present and the NotFound status when it is not.
 * String reads always return NotFound, and every setter overwrites the earlier value. Members
 * other than the variable methods, SetUpdate, Plan and Log throw NotSupportedException, so any
 * call to them fails the test.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    /// <summary>
    /// Stand-in for Burn's engine: keeps the variables, as Burn does, and records what the
    /// installer asks of it.
    /// </summary>
    internal class FakeEngine : IBootstrapperEngine
    {
        /// <summary>
        /// The getters return this failing status for an unknown variable, so the installer sees a
        /// status code instead of an exception.
        /// </summary>
        private const int NotFound = unchecked((int) 0x80070490);

        /// <summary>
        /// Tests fill these before Burn.Start to set what the installer reads, and read them
        /// afterwards to check what it wrote.
        /// </summary>
        public Dictionary<string, long> Numeric { get; } = new Dictionary<string, long>();

        public Dictionary<string, string> Strings { get; } = new Dictionary<string, string>();

        public Dictionary<string, long> Versions { get; } = new Dictionary<string, long>();

        /// <summary>
        /// Holds one entry per Plan call, in call order, so a test can assert a single plan and its
        /// action.
        /// </summary>
        public List<LaunchAction> Plans { get; } = new List<LaunchAction>();

        /// <summary>
        /// Stays null until SetUpdate runs, and only the download source is kept.
        /// </summary>
        public string UpdateSource { get; private set; }

        /// <summary>
        /// A version as Burn passes it: four 16-bit parts in one number.
        /// </summary>
        public static long Pack(string version)
        {
            var parts = System.Version.Parse(version);
            return ((long) parts.Major << 48) | ((long) parts.Minor << 32) | ((long) parts.Build << 16) | (long) parts.Revision;
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            return Numeric.TryGetValue(wzVariable, out pllValue) ? 0 : NotFound;
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            // String variables can't be read back through the engine, so values set with
            // SetVariableString are visible only in Strings.
            return NotFound;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            return Versions.TryGetValue(wzVariable, out pqwValue) ? 0 : NotFound;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            Numeric[wzVariable] = llValue;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            // The value arrives as a pointer to a UTF-16 string, so it is read into a managed
            // string with PtrToStringUni during the call.
            Strings[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            Versions[wzVariable] = qwValue;
        }

        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash)
        {
            UpdateSource = wzDownloadSource;
        }

        public void Plan(LaunchAction action)
        {
            Plans.Add(action);
        }

        /// <summary>
        /// Log messages are dropped.
        /// </summary>
        public void Log(LogLevel level, string wzMessage)
        {
        }

        public void GetPackageCount(out int pcPackages) => throw new NotSupportedException();

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();

        public void EvaluateCondition(string wzCondition, out bool pf) => throw new NotSupportedException();

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => throw new NotSupportedException();

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => throw new NotSupportedException();

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) => throw new NotSupportedException();

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) => throw new NotSupportedException();

        public void CloseSplashScreen() => throw new NotSupportedException();

        public void Detect(IntPtr hwndParent) => throw new NotSupportedException();

        public int Elevate(IntPtr hwndParent) => throw new NotSupportedException();

        public void Apply(IntPtr hwndParent) => throw new NotSupportedException();

        public void Quit(int dwExitCode) => throw new NotSupportedException();

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) => throw new NotSupportedException();
    }
}
