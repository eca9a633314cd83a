/*
 * Maps the system theme to a ThemeKind, checking high contrast first and then the per-user
 * AppsUseLightTheme registry value.
 */
using PriorityCharge.Contracts;
using System.Windows;
using Microsoft.Win32;

namespace PriorityCharge.Models
{
    internal class ThemeListener : IThemeListener
    {
        private static readonly string KeyName = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private static readonly string ValueName = "AppsUseLightTheme";

        public ThemeKind GetValue()
        {
            if (SystemParameters.HighContrast)
            {
                return ThemeKind.HighContrast;
            }
            // 0 means dark and 1 means light; a missing value or any other number falls back to
            // Light.
            if (Registry.GetValue(KeyName, ValueName, null) is int x)
            {
                switch (x)
                {
                    case 0: return ThemeKind.Dark;
                    case 1: return ThemeKind.Light;
                }
            }
            return ThemeKind.Light;
        }
    }
}
