using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    /// <summary>
    /// Stand-in for the two PresentationFramework types that MainWindow's declaration names
    /// (Window and IStyleConnector). Mono has no WPF, and without them InstallerUiBootstrapper,
    /// whose MainWindow property has that type, does not load. No window is ever made.
    /// </summary>
    internal static class WpfStandIn
    {
        private static Assembly _presentationFramework;

        /// <summary>
        /// Call before the first method that names InstallerUiBootstrapper is compiled.
        /// </summary>
        public static void Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
            AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            if (!args.Name.StartsWith("PresentationFramework,"))
            {
                return null;
            }

            if (_presentationFramework == null)
            {
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                var module = assembly.DefineDynamicModule("PresentationFramework");
                module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
                var styleConnector = module.DefineType("System.Windows.Markup.IStyleConnector", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
                styleConnector.DefineMethod("Connect", MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot | MethodAttributes.HideBySig,
                    typeof(void), new[] { typeof(int), typeof(object) });
                styleConnector.CreateType();
                _presentationFramework = assembly;
            }

            return _presentationFramework;
        }
    }
}
