/*
 * Readable stream contract offering a length, offset-based reads and a reset.
 */
namespace Norvirex.Common {
    public interface IBrReadStream {
        int GetLength();


        int Read(byte[] buffer, int offset, int length);

        void Reset();
    }
}
