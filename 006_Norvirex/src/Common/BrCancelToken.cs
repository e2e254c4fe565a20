/*
 * Interface that callers poll to learn whether an operation was cancelled.
 */
namespace Norvirex.Common {

    public interface BrCancelToken {
        bool IsCancelled();
    }
}
