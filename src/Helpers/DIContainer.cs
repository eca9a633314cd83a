/*
 * Builds the dependency-injection container, mapping each contract interface to one
 * implementation. Every registration is a singleton, so all consumers that resolve the same
 * interface from the returned provider share one instance for the provider's lifetime.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Models;
using PriorityCharge.Services;
using PriorityCharge.View;
using Microsoft.Extensions.DependencyInjection;

namespace PriorityCharge.Helpers
{
    internal static class DIContainer
    {
        public static ServiceProvider RegisterDependencies()
        {
            return new ServiceCollection()
                // シングルトン
                .AddSingleton<ISetting, Setting>()
                .AddSingleton<IPriorityCharge, Models.PriorityCharge>()
                .AddSingleton<IPcHubLauncher, PcHubLauncher>()
                .AddSingleton<IToastPresenter, ToastPresenter>()
                .AddSingleton<IBatteryInformation, BatteryInformation>()
                .AddSingleton<IThemeListener, ThemeListener>()
                .AddSingleton<IPriorityChargeSettingWindow, PriorityChargeSettingWindow>()
                .AddSingleton<IHotkeyObserver, HotkeyObserver>()
                .AddSingleton<IMessageReceiver, MessageReceiver>()
                .AddSingleton<IAppService, AppService>()
                .BuildServiceProvider();
        }
    }
}
