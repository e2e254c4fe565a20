using Norvirex.Common.Device;
using Norvirex.Imaging;

namespace Norvirex.Environment
{
    /// <summary>
    /// Available memory checker
    /// </summary>
    public abstract class BrMemoryChecker
    {
        protected const int SIZE_1KB = 1024;
        protected const int SIZE_1MB = 1024 * 1024;
        const double ForRounding = 0.5;

        public abstract double GetAvailableMemoryMB();

        /// <summary>
        /// May process image of specified size
        /// Free available memory is enough larger than specified image.
        /// </summary>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        /// <param name="bytesPerPixel">Image's bytes per pixel</param>
        /// <param name="reservedMemoryBytes">Second reservation memory</param>
        /// <returns>True:May process the image False:May not process</returns>
        public virtual bool MayProcessImage(int width, int height, int bytesPerPixel, long reservedMemoryBytes)
        {
            try
            {
                // Any exception here, including from an override that does not implement the
                // query, makes the method return false.
                var availableMB = this.GetAvailableMemoryMB();
                // The long cast keeps the pixel product from overflowing int. Integer division
                // truncates to whole MB: 4961 x 7016 x 3 = 104,419,128 bytes, which gives 99.
                double imageMB = (((long)width) * height * bytesPerPixel) / (SIZE_1MB);
                // Strictly greater, so memory exactly equal to the requirement is refused.
                if (availableMB > (imageMB + ((double)reservedMemoryBytes / SIZE_1MB)))
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                _ = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// May process image of specified size
        /// Free available memory is enough larger than specified image.
        /// </summary>
        /// <param name="mediaSize">Image media size to creae</param>
        /// <param name="dpi">Image dpi to create</param>
        /// <param name="bytesPerPixel">Image's bytes per pixel</param>
        /// <param name="reservedMemoryBytes">Second reservation memory</param>
        /// <returns>True:May process the image False:May not process</returns>
        public virtual bool MayProcessImage(BrMediaSize mediaSize, int dpi, int bytesPerPixel, long reservedMemoryBytes)
        {
            // Calc image size
            var brInchSize = BrInchSize.GetInchSize(mediaSize);

            // Rounds to the nearest pixel. A width of 8.27 inches at 300 dpi gives 2481.0, plus
            // 0.5, truncated to 2481.
            int width = (int)((double)(brInchSize.Width * dpi) + ForRounding);
            int height = (int)((double)(brInchSize.Height * dpi) + ForRounding);

            // Delegates to the pixel overload, so a subclass that overrides that overload also
            // changes this result.
            return MayProcessImage(width, height, bytesPerPixel, reservedMemoryBytes);
        }
    }
}
