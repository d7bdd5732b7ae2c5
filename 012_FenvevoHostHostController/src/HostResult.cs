namespace Fenvevo.Host.HostController {
    /*
     * This class returns common type of results for host controller.
     */
    public class HostResult {
        public const int RPC_NOTSUPPORTED = 1722;

        public int LastErrorCode;
        public bool Status;

        /// <summary>
        /// Status starts false, so a result counts as failure until the operation explicitly marks
        /// success.
        /// </summary>
        public HostResult() {
            this.LastErrorCode = 0;
            this.Status        = false;
        }
    }
}
