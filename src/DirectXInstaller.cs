/*
 * Treats DirectX as installed when one of four registry keys holds a ship date no earlier than a
 * fixed cutoff, and turns installer exit codes into an installation result. IsInstalled stops at
 * the first key FindKey accepts, so a failing date there is never rescued by a later key.
 */
using System;
using Microsoft.Win32;
using TPI;

namespace DirectXInstaller {
    public class DirectXInstaller : ThirdPartyInstaller {
        public DirectXInstaller(): base("DirectX", "9.0c (June 2010)", "") { }

        public override bool IsInstalled() {
            if (FindKey(@"SOFTWARE\GalleNex\APB")) {
                return CheckDate(@"SOFTWARE\GalleNex\APB");

            } else if (FindKey(@"SOFTWARE\Wow6432Node\GalleNex\APB")) {
                return CheckDate(@"SOFTWARE\Wow6432Node\GalleNex\APB");

            } else if (FindKey(@"SOFTWARE\Realtime Worlds\APB")) {
                return CheckDate(@"SOFTWARE\Realtime Worlds\APB");

            } else if (FindKey(@"SOFTWARE\Wow6432Node\Realtime Worlds\APB")) {
                return CheckDate(@"SOFTWARE\Wow6432Node\Realtime Worlds\APB");
            }

            return false;
        }

        private Boolean CheckDate(string regKey) {
            try {
                using RegistryKey regKeyCheckDate = Registry.LocalMachine.OpenSubKey(regKey);
                // If the key cannot be opened, OpenSubKey yields null, so this call throws and the
                // catch returns false.
                object installed = regKeyCheckDate.GetValue("directX ShipDate");

                // Check date versus DirectX version
                if (installed is string) {

                    // DateTime.Parse follows the current culture; a string it cannot parse throws
                    // and ends in false.
                    DateTime Existing = DateTime.Parse(installed.ToString());
                    DateTime Required = new DateTime(2011, 4, 18);

                    // 18th of April 2011
                    // The shipped date counts as new enough when it falls on or after the required
                    // date, so an equal date passes.
                    return DateTime.Compare(Existing, Required) >= 0;
                }
            }
            catch (Exception e) {
                OnError(e);
                return false;
            }

            // Reached when the value is missing or is not a string, such as a DWORD.
            return false;
        }

        public override bool CanInstall(out string reason) {
            reason = "";
            return true;
        }

        protected override InstallationResult GetInstallationResult(int returningCode) {
            bool success = false;
            bool reboot = false;

            // Any code other than 0 or 1 leaves both flags false, reporting failure while keeping
            // the raw code.
            switch (returningCode) {
                //case 0: Install Compleat
                case 0: success = true; break;

                //case 1: Reboot needed
                case 1: success = true; reboot = true; break;
            }


            return new InstallationResult(success, returningCode, reboot);
        }
    }
}
