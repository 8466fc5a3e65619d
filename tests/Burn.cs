using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Reflection;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    /// <summary>
    /// Starts the installer as Burn does: BootstrapperApplicationFactory reads the shipped
    /// BootstrapperCore.config (this test assembly's configuration file), creates the class that
    /// the named assembly's attribute gives and hands it the engine and the command line.
    /// </summary>
    internal static class Burn
    {
        public static InstallerUiBootstrapper Start(FakeEngine engine, LaunchAction action = LaunchAction.Install, Display display = Display.Full)
        {
            object command = new Command();
            typeof(Command).GetField("action", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, action);
            typeof(Command).GetField("display", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, display);
            var commandLine = (Command) command;

            return (InstallerUiBootstrapper) new BootstrapperApplicationFactory().Create(engine, ref commandLine);
        }
    }
}
