/*
 * Callback for progress updates, whose page argument defaults to 0, and for alive notifications.
 */
namespace Norvirex.Common {

    public interface IBrProcessCallback {
        void OnUpdateProcessProgress(int progress, int page = 0);
        void OnNotifyProcessAlive();
    }
}
