/*
 * Tests DirectXInstaller against real keys under HKEY_LOCAL_MACHINE. xUnit creates a new instance
 * for each test and calls Dispose afterwards, so each test starts without the two keys. The tests
 * cover which key's ship date decides installation, rejecting non-string or unparsable dates,
 * CanInstall, and mapping setup exit codes through a stub setup.
 */
using System;
using Microsoft.Win32;
using TPI;
using Xunit;

namespace DirectXInstaller {
    public class DirectXInstallerTests : IDisposable {
        private const string First = @"SOFTWARE\GalleNex\APB", Last = @"SOFTWARE\Realtime Worlds\APB";
        private DirectXInstaller installer = new DirectXInstaller();

        public void Dispose() {
            // Passing false means a missing key is not an error, so cleanup also works for tests
            // that never created it.
            Registry.LocalMachine.DeleteSubKeyTree(First, false);
            Registry.LocalMachine.DeleteSubKeyTree(Last, false);
        }

        private static void SetDate(string key, object date) {
            // SetValue creates the key if needed, and the stored type follows the object, so a
            // string gives REG_SZ and an int gives REG_DWORD.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + key, "directX ShipDate", date);
        }

        [Fact]
        public void IsInstalledFromTheDateInTheFirstKeyFound() {
            Assert.False(installer.IsInstalled());
            SetDate(Last, "2011-04-18");
            Assert.True(installer.IsInstalled());
            // Once First has a date, it decides the result, even though Last still holds a date
            // that counted as installed.
            SetDate(First, "2011-04-17");
            Assert.False(installer.IsInstalled());
        }

        [Fact]
        public void BadShipDatesAreNotInstalled() {
            Exception error = null;
            installer.Error += e => error = e;
            // The date is stored as a DWORD rather than a string.
            SetDate(First, 20110418);
            Assert.False(installer.IsInstalled());
            SetDate(First, "not a date");
            Assert.False(installer.IsInstalled());
            // Only the last raised error is kept, so this checks the error from the unparsable
            // string.
            Assert.IsType<FormatException>(error);
        }

        [Fact]
        public void CanInstall() {
            Assert.True(installer.CanInstall(out _));
        }

        /// <summary>
        /// Exit code 0 maps to success without a reboot, 1 to success with a reboot, and 3 to
        /// failure.
        /// </summary>
        [Theory]
        [InlineData(0, true, false)]
        [InlineData(1, true, true)]
        [InlineData(3, false, false)]
        public void InstallMapsTheSetupExitCode(int code, bool success, bool reboot) {
            // Sets the code that the stub setup is expected to exit with.
            Environment.SetEnvironmentVariable("DXSETUP_EXIT", code.ToString());
            // The relative path is resolved from the test run's working directory.
            InstallationResult result = installer.Install("../../../../stubs/dxsetup");
            Assert.Equal((success, code, reboot), (result.Success, result.ReturningCode, result.Reboot));
        }
    }
}
