/*
 * Opens an app execution alias in the user's WindowsApps folder with a page argument, and does
 * nothing when the alias is absent.
 */
using PriorityCharge.Contracts;
using System;
using System.Diagnostics;
using System.IO;

namespace PriorityCharge.Models
{
    internal class PcHubLauncher : IPcHubLauncher
    {
        private static readonly string Alias = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft", "WindowsApps", "ppchub.exe");
        private static readonly string Argument = "--page Power";

        public void Launch()
        {
            try
            {
                if (!File.Exists(Alias))
                    return;

                var psi = new ProcessStartInfo();
                psi.FileName = Alias;
                psi.Arguments = Argument;
                psi.UseShellExecute = true;

                // The returned process handle is disposed at once without waiting. Any exception
                // is swallowed, so a failed launch never reaches the caller.
                using var _ = Process.Start(psi);
            }
            catch (Exception)
            { }
        }
    }
}
