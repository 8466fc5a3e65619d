/*
 * Hosts the WPF user interface for a WiX Burn bootstrapper. Run turns command-line switches into
 * engine numeric variables, sets the shared window title, and builds the main window with its view
 * model. It then either quits early or starts detection, and in every case enters the dispatcher
 * loop that keeps the UI alive. Closing the window shuts that loop down, which ends Run. The
 * public helpers queue work onto the window's dispatcher so callers on other threads can use them,
 * and QuitEngine releases the single-instance mutex before telling the engine to quit.
 */
using Ralnelix.Rc2dSuite.Installer.UI.View;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

[assembly: BootstrapperApplication(typeof(Ralnelix.Rc2dSuite.Installer.UI.InstallerUiBootstrapper))]

namespace Ralnelix.Rc2dSuite.Installer.UI
{
    public class InstallerUiBootstrapper : BootstrapperApplication
    {
        private const string InstallerMutexId = "RALNELIX RC2D Installer 862B4CC0-7895-4243-A10A-6FAD55D3A5DA";
        private Mutex _mutex;

        internal MainWindow MainWindow { get; set; }
        internal IntPtr MainWindowHandle { get; private set; }

        protected override void Run()
        {
            try
            {
                var args = Environment.GetCommandLineArgs();

                // Becomes 1 when any argument matches -burn.related.upgrade, ignoring case,
                // otherwise 0.
                Engine.NumericVariables["BootstrapperUpgrade"] = args.Any(arg => new Regex(@"^-burn.related.upgrade$", RegexOptions.IgnoreCase).IsMatch(arg)) ? 1 : 0;

                // CheckUpdates and ShowUpdatesScreen are only written for Install, and for other
                // actions they keep whatever the engine already holds.
                if (Command.Action == LaunchAction.Install)
                {
                    Engine.NumericVariables["CheckUpdates"] = args.Any(arg => new Regex(@"^CheckUpdates=1$", RegexOptions.IgnoreCase).IsMatch(arg)) ? 1 : 0;
                    // The updates screen follows CheckUpdates unless the related-update switch is
                    // present; for example CheckUpdates=1 alone gives 1, while adding
                    // -burn.related.update gives 0.
                    Engine.NumericVariables["ShowUpdatesScreen"] = args.Any(arg => new Regex(@"^-burn.related.update$", RegexOptions.IgnoreCase).IsMatch(arg)) ?
                        0 : Engine.NumericVariables["CheckUpdates"];
                }

                string bundleName = Engine.StringVariables["WixBundleName"];
                // The Updater suffix is used only when installing with CheckUpdates 1, and every
                // other case gets the Installer suffix.
                MainWindowViewModel.InstallerOrUpdaterTitle = Command.Action == LaunchAction.Install && Engine.NumericVariables["CheckUpdates"] == 1 ?
                    bundleName + " " + Resources.Updater : bundleName + " " + Resources.Installer;

                Engine.Log(LogLevel.Verbose, "Creating UI");
                var mainWindowViewModel = new MainWindowViewModel(this);
                MainWindow = new MainWindow() { DataContext = mainWindowViewModel };
                // Closing the window ends the dispatcher loop started at the bottom of Run, so Run
                // can return.
                MainWindow.Closed += (sender, e) => MainWindow.Dispatcher.InvokeShutdown();
                // Creates the native handle without showing the window, so a handle exists even in
                // modes where the window stays hidden.
                MainWindowHandle = new WindowInteropHelper(MainWindow).EnsureHandle();

                // The instance check runs first and may show its own message box; the
                // running-applications check only applies to uninstall or non-full display.
                if (CheckInstallerRunningAlready() || ((Command.Action == LaunchAction.Uninstall || Command.Display != Display.Full) && mainWindowViewModel.CheckApplicationsRunning()))
                    Exit();
                else
                {
                    ExecutePackageComplete += OnExecutePackageComplete;
                    Engine.Detect();

                    if (Command.Display == Display.Full || Command.Display == Display.Passive)
                        MainWindow.Show();
                }

                // Runs on both branches, so a close queued by Exit is processed here, raises
                // Closed and stops the loop.
                Dispatcher.Run();
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Error, ex.ToString());
                // The exception's HResult becomes the engine's exit code.
                Engine.Quit(ex.HResult);
            }
        }

        private bool CheckInstallerRunningAlready()
        {
            // No check is made for non-full display or for an install that checks updates without
            // showing the updates screen.
            if (Command.Display != Display.Full || Command.Action == LaunchAction.Install && Engine.NumericVariables["CheckUpdates"] == 1 && Engine.NumericVariables["ShowUpdatesScreen"] == 0)
                return false;

            bool isCreatedNew;
            // isCreatedNew is false when a mutex with this name already exists, and the handle
            // stays in the field until QuitEngine closes it.
            _mutex = new Mutex(true, InstallerMutexId, out isCreatedNew);

            string[] potentialInstallerProcessNames = { "Installer", "CDInster" };
            // A process with either name counts as a running installer even when the mutex was
            // newly created.
            bool installerAlreadyRunning = potentialInstallerProcessNames.Any(installerProcessName => Process.GetProcessesByName(installerProcessName).Any());

            if (isCreatedNew && !installerAlreadyRunning)
                return false;

            Engine.Log(LogLevel.Error, Resources.InstallerRunningAlreadyMessage);
            MessageBox.Show(Resources.InstallerRunningAlreadyMessage, MainWindowViewModel.InstallerOrUpdaterTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
            return true;
        }

        public void Alert(string message)
        {
            // BeginInvoke returns at once and the box is shown later on the UI thread.
            MainWindow.Dispatcher.BeginInvoke((Action)(() => MessageBox.Show(message, MainWindowViewModel.InstallerOrUpdaterTitle)));
        }

        public void ShowErrorAndClose(string message)
        {
            MainWindow.Dispatcher.BeginInvoke((Action) (() =>
            {
                MessageBox.Show(message, MainWindowViewModel.InstallerOrUpdaterTitle);
                MainWindow.Close();
                // The engine is told to quit only after the user dismisses the message.
                QuitEngine();
            }));
        }

        public void Exit()
        {
            // With no window, only the engine is told to quit.
            MainWindow?.Dispatcher.BeginInvoke((Action) (() => MainWindow.Close()));
            QuitEngine();
        }

        public void CloseWindow()
        {
            MainWindow.Dispatcher.BeginInvoke((Action) (() => MainWindow.Close()));
        }

        public void ExecuteOnDispatcher(Action body)
        {
            MainWindow.Dispatcher.BeginInvoke(body);
        }

        private void QuitEngine()
        {
            if (_mutex != null)
            {
                _mutex.Close();
                // Clearing the field makes a later QuitEngine call skip the close.
                _mutex = null;
            }

            Engine.Quit(0);
            Engine.Log(LogLevel.Verbose, "Exiting UI.");
        }

        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            // Delay between installing packages to prevent competing installers from causing a lock issue where registry has to be checked 
            var delaySecondsBetweenPackages = (int) Engine.NumericVariables["DelaySeconds"];

            // The delay applies only to a positive setting and a package that finished with status
            // 0.
            if (delaySecondsBetweenPackages > 0 && e.Status == 0)
            {
                // Capped at 180 seconds, so a setting of 600 waits 180.
                int delaySeconds = delaySecondsBetweenPackages > 180 ? 180 : delaySecondsBetweenPackages; // just in case someone thinks "hmm, let's just wait an hour" - sure, sure

                Engine.Log(LogLevel.Standard, $"Package '{e.PackageId}' completed. Sleeping for {delaySeconds} seconds...");
                // Blocks the thread that raised the event, so the engine waits before moving on to
                // the next package.
                Thread.Sleep(TimeSpan.FromSeconds(delaySeconds));
            }
        }
    }
}
