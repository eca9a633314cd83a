/*
 * Starts the program as a single instance and wires up the app service. On startup it takes a
 * named mutex and shuts down at once if another process already holds it. Otherwise it builds the
 * dependency container, resolves the app service, and gives it an exit action that tears
 * everything down on the UI thread. ChangeTheme swaps the application's theme dictionary when the
 * settings window is shown.
 */
using Microsoft.Extensions.DependencyInjection;
using PriorityCharge.Contracts;
using PriorityCharge.Helpers;
using System.Threading;
using System.Windows;

namespace PriorityCharge
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// A second launch that opens a mutex with this same name finds it already created, which
        /// is how a duplicate instance is detected.
        /// </summary>
        private static readonly string MutexName = "Lorvolin.BatteryChargingPriorityMode.{04498E3B-476C-4CB2-BB4A-6CB5D958104C}.Mutex";
        private Mutex _mutex;

        private ResourceDictionary _resourceDictionary;

        private Window _window = new Window();

        public void ChangeTheme(string themeName)
        {
            if (_resourceDictionary == null)
            {
                _resourceDictionary = new ResourceDictionary();
                Current.Resources.MergedDictionaries.Add(_resourceDictionary);
            }
            string themeNameWithExt = $"pack://application:,,,/ResourceDictionary/{themeName}.xaml";
            _resourceDictionary.Source = new System.Uri(themeNameWithExt);
        }

        public App()
        {
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The app has no main window, so it runs until Shutdown is called explicitly rather
            // than ending when a window closes.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // The mutex is requested as initially owned; newMutex is false when another instance
            // had already created it.
            _mutex = new Mutex(true, MutexName, out bool newMutex);

            if (!newMutex)
            {
                _mutex?.Dispose();
                Shutdown();
                return;
            }

            ServiceProvider serviceProvider = DIContainer.RegisterDependencies();
            IAppService appService = serviceProvider.GetRequiredService<IAppService>();

            // Dispatcher.Invoke runs the teardown on the UI thread, whichever thread calls the
            // action. The service is stopped first, then the mutex is released, and only then is
            // the application shut down.
            appService.RegisterExitAction(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    appService.Stop();
                    _mutex?.Dispose();
                    Shutdown();
                });
            });
            // Start comes after RegisterExitAction because Start can call the exit action at once
            // when native initialization fails.
            appService.Start();
        }
    }
}
