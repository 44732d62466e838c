/*
 * Runs one installer from the console. It prints the installer's name and version, then reports
 * that it is already installed, or why it cannot be installed, or runs setup from the first
 * argument and prints the mapped result.
 */
using System;
using TPI;

// Does the launcher's part.
class Program {
    static void Main(string[] args) {
        ThirdPartyInstaller installer = new DirectXInstaller.DirectXInstaller();
        // Subscribed before the checks below so errors raised while checking are printed too.
        installer.Error += e => Console.WriteLine("Error: " + e.Message);
        Console.WriteLine(installer.Name + " " + installer.Version);
        if (installer.IsInstalled()) {
            Console.WriteLine("Installed");
        } else if (!installer.CanInstall(out string reason)) {
            Console.WriteLine("Can't install: " + reason);
        } else {
            // args[0] is read only in this branch, so no argument is needed when the package is
            // already installed or cannot be installed.
            InstallationResult r = installer.Install(args[0]);
            Console.WriteLine("Success {0}, code {1}, reboot {2}", r.Success, r.ReturningCode, r.Reboot);
        }
    }
}
