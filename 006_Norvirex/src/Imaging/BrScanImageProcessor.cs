/*
 * Turns scanned pages into JPEG files on a background worker. A producer queues pages with
 * AddImage, and Start runs ImageProcessTask on a Task. The worker takes one page at a time through
 * GetScanImage, decodes it, deskews or rotates it as needed, writes a JPEG into the cache folder
 * and reports the file through the callback. _lockObj guards the queue and flags, and the
 * manual-reset _event wakes the worker when state changes. Terminate drains then waits; Cancel
 * drops queued pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvirex.Common.DeviceControl;
using Norvirex.Common.Device;
using System.Threading.Tasks;
using System.Threading;
using Norvirex.IO;
using Norvirex.Common;
using System.IO;

namespace Norvirex.Imaging
{
    public class BrScanImageProcessor {

        private const int JPEG_SAVE_QUALITY = 100;

        private BrScanImageProcessorContext _context = null;

        private IBrDirectoryInfo _storageFolder = null;

        private BrScannedImageToFileCallback _callback = null;

        private Task _currentTask = null;

        /// <summary>
        /// The worker sets this true itself when it starts and false in its finally block;
        /// Terminate also clears it. Start only checks the flag, so a new worker can be started
        /// once the previous one has finished.
        /// </summary>
        private bool _inProcessing = false;
        private bool _canceled = false;

        object _lockObj = new object();

        private List<BrScanImage> _images = new List<BrScanImage>();

        /// <summary>
        /// GetScanImage resets this after each wake-up and then rechecks the queue count.
        /// </summary>
        private ManualResetEvent _event = new ManualResetEvent(false);

        private readonly IBrImageFactory ImageFactory = Norvirex.Environment.Current.ImageFactory;

        /// <summary>
        /// duplex controls the 180 degree turn of even pages. noJpegImageSaveQuality, default 50,
        /// is the JPEG quality for pages scanned in raw bitmap formats.
        /// </summary>
        public class BrScanImageProcessorContext {
            public BrDuplex duplex;
            public bool whitePageRemove;
            public int noJpegImageSaveQuality;

            public BrScanImageProcessorContext() {
                duplex = BrDuplex.Simplex;
                whitePageRemove = false;
                noJpegImageSaveQuality = 50;
            }
        }

        public delegate void BrScannedImageToFileCallback(IBrFileInfo scannedImage, int pageIndex);

        /// <summary>
        /// Every argument is required and the cache folder must already exist; otherwise
        /// ArgumentNullException or IOException is thrown.
        /// </summary>
        public BrScanImageProcessor(BrScanImageProcessorContext processorContext, IBrDirectoryInfo cacheDir, BrScannedImageToFileCallback callback)
        {
            if (processorContext == null || cacheDir == null || callback == null) throw new ArgumentNullException();
            if (!cacheDir.Exists()) throw new IOException("Directory Not Found");

            _callback = callback;
            _context = processorContext;
            _storageFolder = cacheDir;
            _images = new List<BrScanImage>();
            _inProcessing = false;
            _canceled = false;
            _currentTask = null;
        }

        /// <summary>
        /// Does nothing while a worker has marked itself in progress. Clears a previous Cancel so
        /// the new worker runs.
        /// </summary>
        public void Start()
        {
            if (!_inProcessing) {
                _canceled = false;
                _currentTask = Task.Factory.StartNew(ImageProcessTask);
            }
        }


        /// <summary>
        /// The worker first finishes every page still queued, and this call blocks until its task
        /// ends. A worker exception surfaces from Wait wrapped in an AggregateException.
        /// </summary>
        public void Terminate()
        {
            lock (_lockObj) {
                _inProcessing = false;
                _event.Set();
            }
            if (_currentTask != null) {
                _currentTask.Wait();
                _currentTask = null;
            }
        }

        /// <summary>
        /// Pages may be queued before Start and are taken first-in, first-out.
        /// </summary>
        public void AddImage(BrScanImage image)
        {
            lock (_lockObj) {
                _images.Add(image);
                _event.Set();
            }
        }

        /// <summary>
        /// Queued pages are discarded. A page the worker is already converting is still saved and
        /// passed to the callback before the loop stops.
        /// </summary>
        public void Cancel() {
            lock (_lockObj) {
                _canceled = true;
                _images.Clear();
                _event.Set();
            }
        }

        /// <summary>
        /// Returns the next queued page, or null after Cancel, or after Terminate once the queue
        /// is empty.
        /// </summary>
        private BrScanImage GetScanImage()
        {
            // Waits only while the queue is empty and neither Terminate nor Cancel has run. After
            // Terminate, the remaining pages are handed out without waiting.
            while (_images.Count < 1 && _inProcessing && !_canceled) {
                _event.WaitOne();
                _event.Reset();
            }

            lock (_lockObj) {
                BrScanImage image = null;

                if (_images.Count > 0 && !_canceled) {
                    image = _images[0];
                    _images.RemoveAt(0);
                }
                return image;
            }
        }

        /// <summary>
        /// Worker loop. An exception on any page ends the worker, later pages are not processed,
        /// and Terminate throws it.
        /// </summary>
        public void ImageProcessTask()
        {
            try {
                {
                    lock (_lockObj) _inProcessing = true;
                }
                // The loop ends when GetScanImage returns null, after Terminate once the queue is
                // empty, or after Cancel.
                do {
                    BrScanImage brscanImage = GetScanImage();
                    if (brscanImage == null) break;

                    int pageIndex = brscanImage.PageIndex;

                    IBrImage nativeImage = CreateBitmapFromScanImage(brscanImage);
                    bool shortEdgeFlip = false;

                    // With short-edge duplex, pages with even PageIndex (0, 2, 4, and so on) are
                    // turned 180 degrees and odd ones are left as scanned.
                    if (_context.duplex == BrDuplex.FlipOnShortEdge && (pageIndex % 2) == 0) {
                        shortEdgeFlip = true;
                    }
                    if (brscanImage.CornerInfo != null || shortEdgeFlip) {
                        AdjustImage(nativeImage, brscanImage.CornerInfo, shortEdgeFlip);
                    }
                    // Output is always JPEG: JPEG sources are re-encoded at 100 and raw bitmaps at
                    // the context quality.
                    var quality = (brscanImage.Format == BrScanCommandParameters.BrScanImageDataFormat.Jpeg) ? JPEG_SAVE_QUALITY : _context.noJpegImageSaveQuality;
                    IBrFileInfo file = CreateSaveFile(pageIndex);
                    nativeImage.SaveTo(file, BrImageFormat.JPEG, quality);

                    // The callback runs on the worker task's thread.
                    _callback(file, pageIndex);

                    if (!_inProcessing && _images.Count <= 0) break;

                } while (!_canceled);
            }
            catch (Exception ex) {
                string p = ex.Message;
                throw;
            }
            finally {
                // Cleared even when a page throws, so Start can launch a new worker afterwards.
                lock (_lockObj) _inProcessing = false;
            }

        }

        /// <summary>
        /// For raw formats the pixel width comes from the row stride: 8 pixels per byte for the
        /// 1-bit formats, 1 for Gray8, and stride / 3 for the 24-bit ones. Height is the data
        /// length divided by the stride. A 1-bit page with stride 300 and 120000 bytes is therefore
        /// 2400 x 400 pixels.
        /// </summary>
        private IBrImage CreateBitmapFromScanImage(BrScanImage image)
        {
            BrPixels.BrColorFormat format = BrPixels.BrColorFormat.ARGB8888;
            int width, height;
            switch (image.Format) {
                case BrScanCommandParameters.BrScanImageDataFormat.Jpeg:
                    using (System.IO.Stream stream = new System.IO.MemoryStream(image.Data)) {
                        return ImageFactory.CreateImageObject(stream, image.Width, image.Height);
                    }
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_BlackAndWhite:
                    format = BrPixels.BrColorFormat.BW1;
                    width = image.Stride * 8;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_BlackAndWhiteReversal:
                    format = BrPixels.BrColorFormat.WB1;
                    width = image.Stride * 8;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_Gray8:
                    format = BrPixels.BrColorFormat.Gray8;
                    width = image.Stride;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_RGB24:
                    format = BrPixels.BrColorFormat.RGB888;
                    width = image.Stride / 3;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_BGR24:
                    format = BrPixels.BrColorFormat.BGR888;
                    width = image.Stride / 3;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                case BrScanCommandParameters.BrScanImageDataFormat.Bitmap_R_G_B_24:
                    format = BrPixels.BrColorFormat.R8_G8_B8;
                    width = image.Stride / 3;
                    height = (int)(image.Data.Length / image.Stride);
                    break;
                // Any other format stops the worker with an IOException.
                default:
                    throw new IOException("Unknown Scan Image Data Format");
            }

            BrPixels pixels = new BrPixels(image.Data, width, height, image.Stride, format);

            return ImageFactory.CreateImageObject(pixels);
        }

        /// <summary>
        /// Files are named Scan&lt;yyyyMMdd&gt;_&lt;pageIndex&gt;.jpg using local time. A taken
        /// name gets a counter starting at pageIndex + 1, so page 3 tries Scan&lt;date&gt;_3.jpg,
        /// then Scan&lt;date&gt;_3_4.jpg, then Scan&lt;date&gt;_3_5.jpg. The folder listing is read
        /// once per call.
        /// </summary>
        private IBrFileInfo CreateSaveFile(int pageIndex)
		{
			DateTime now = DateTime.Now;

			string date = now.ToString("yyyyMMdd");
	
			string fileprefix = "Scan"+date+"_" + String.Format(@"{0}", pageIndex);
			int sameCount = pageIndex;
			string checkstr = fileprefix;
			var existingNames = _storageFolder.GetFiles().Select(scanfile => scanfile.GetFileName()).ToList();
			while (existingNames.Contains(checkstr + ".jpg")) {
				sameCount++;
				checkstr = fileprefix + "_" + String.Format(@"{0}", sameCount);
			}
            return _storageFolder.CreateNewFile(checkstr + ".jpg");
        }

        /// <summary>
        /// Deskews first, using the left-top, right-top and left-bottom corners from CornerInfo,
        /// and only then applies the 180 degree turn.
        /// </summary>
        private void AdjustImage(IBrImage brimage, BrScanImage.ImageCornerInfo info, bool checkShortEdge)
        {
            var imageCreator = new BrPageImageCreator();

            if (info != null) {
                BrPoint[] points = new BrPoint[3];
                points[0] = new BrPoint(info.LeftTopX, info.LeftTopY);

                points[1] = new BrPoint(info.RightTopX, info.RightTopY);

                points[2] = new BrPoint(info.LeftBottomX, info.LeftBottomY);

                imageCreator.DeskewImage(brimage, points);
            }
            if (checkShortEdge) {
                imageCreator.RotateImage(brimage, 180);
            }
        }
    }
}
