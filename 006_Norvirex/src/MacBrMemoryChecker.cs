/*
 * Memory checker whose image checks always allow processing. Both MayProcessImage overrides return
 * true without calling GetAvailableMemoryMB, which throws NotImplementedException when called
 * directly.
 */
using Norvirex.Common.Device;
using Norvirex.Environment;
using System;

namespace Norvirex
{
    public class MacBrMemoryChecker : BrMemoryChecker
    {
        public override double GetAvailableMemoryMB()
        {
            throw new NotImplementedException();
        }

        public override bool MayProcessImage(int width, int height, int bytesPerPixel, long reservedMemoryBytes)
        {
            return true;
        }

        public override bool MayProcessImage(BrMediaSize mediaSize, int dpi, int bytesPerPixel, long reservedMemoryBytes)
        {
            return true;
        }
    }
}
