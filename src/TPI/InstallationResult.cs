/*
 * Holds the outcome of one setup run: whether it succeeded, the setup's exit code and whether a
 * reboot is needed, all set once by the constructor.
 */
namespace TPI {
    public class InstallationResult {
        public bool Success { get; }
        public int ReturningCode { get; }
        public bool Reboot { get; }

        public InstallationResult(bool success, int returningCode, bool reboot) {
            Success = success;
            ReturningCode = returningCode;
            Reboot = reboot;
        }
    }
}
