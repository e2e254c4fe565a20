/*
 * Internal enum of two scannable sizes, with A4 as 0 and A3 as 1.
 */
namespace Norvirex.Common {
    enum BrScanableSize {
        A4 = 0,
        A3 = 1
    }
}
