/*
 * Base for installers of external packages. Subclasses decide whether the package is present, for
 * example by checking a registry key with FindKey, and whether it can be installed. Install starts
 * the given setup with the fixed arguments, waits for it to exit and hands the exit code to the
 * subclass's mapping. Subclasses report problems through OnError, which passes them to Error
 * subscribers.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace TPI {
    public abstract class ThirdPartyInstaller {
        public string Name { get; }
        public string Version { get; }
        private readonly string arguments;
        public event Action<Exception> Error;

        protected ThirdPartyInstaller(string name, string version, string arguments) {
            Name = name;
            Version = version;
            this.arguments = arguments;
        }

        public abstract bool IsInstalled();
        public abstract bool CanInstall(out string reason);
        protected abstract InstallationResult GetInstallationResult(int returningCode);

        public InstallationResult Install(string setupPath) {
            using (Process setup = Process.Start(setupPath, arguments)) {
                // No timeout is given, so Install blocks until the setup exits.
                setup.WaitForExit();
                return GetInstallationResult(setup.ExitCode);
            }
        }

        protected bool FindKey(string regKey) {
            // OpenSubKey gives null for a missing key, so only existence is tested, and the opened
            // key is closed at once.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey)) {
                return key != null;
            }
        }

        protected void OnError(Exception e) {
            // With no subscribers, nothing happens.
            Error?.Invoke(e);
        }
    }
}
