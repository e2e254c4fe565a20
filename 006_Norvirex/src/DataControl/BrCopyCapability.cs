/*
 * Parses a whole copy capability document. Get loads the stream once into a
 * RemoteCopyCapabilityParseManager and hands that same parser to each capability and then to the
 * validation group, and each one fills its own values from it. Calls run in a fixed sequence with
 * no guard between them, so the first element that fails to parse ends Get with its exception.
 */
using System;
using System.IO;

namespace Norvirex.DataControl
{
    public class BrCopyCapability
    {
        public string Version { set; get; }
        public BrColorModeCapability ColorModeCapability { set; get; }
        public BrNumCopiesCapability NumCopiesCapability { set; get; }
        public BrCopyQualityCapability CopyQualityCapability { set; get; }
        public BrPaperTypeCapability PaperTypeCapability { set; get; }
        public BrPaperSizeCapability PaperSizeCapability { set; get; }
        public BrEnlargeReduceCapability EnlargeReduceCapability { set; get; }
        public BrDensityCapability DensityCapability { set; get; }
        public BrRemoveBackgroundMonoCapability RemoveBackgroundMonoCapability { set; get; }
        public BrRemoveBackgroundColorCapability RemoveBackgroundColorCapability { set; get; }
        public BrLayoutCapability LayoutCapability { set; get; }
        public BrLayoutOrientationCapability LayoutOrientationCapability { set; get; }

        public BrJobFinAckUrlCapability JobFinAckUrlCapability { set; get; }
        public BrJobStatusAckUrlCapability JobStatusAckUrlCapability { set; get; }
        public BrPagePrintAckUrlCapability PagePrintAckUrlCapability { set; get; }
        public BrPageScanAckUrlCapability PageScanAckUrlCapability { set; get; }
        public BrSubCommandAckUrlCapability SubCommandAckUrlCapability { set; get; }

        public BrValidationGroup ValidationGroup { set; get; }

        /// <summary>
        /// Each property is assigned before its Get runs. After an exception, the failing
        /// capability is left partly filled, and properties later in the sequence keep their
        /// earlier values (null on a new instance). The stream is read but not disposed here; the
        /// caller keeps ownership of it.
        /// </summary>
        public void Get(Stream capabilityStream)
        {
            // The document is loaded in the constructor, so malformed XML throws here, before any
            // property is replaced.
            RemoteCopyCapabilityParseManager parseManager = new RemoteCopyCapabilityParseManager(capabilityStream);

            ColorModeCapability = new BrColorModeCapability();
            ColorModeCapability.Get(parseManager);

            ColorModeCapability = new BrColorModeCapability();
            ColorModeCapability.Get(parseManager);

            NumCopiesCapability = new BrNumCopiesCapability();
            NumCopiesCapability.Get(parseManager);

            CopyQualityCapability = new BrCopyQualityCapability();
            CopyQualityCapability.Get(parseManager);

            PaperTypeCapability = new BrPaperTypeCapability();
            PaperTypeCapability.Get(parseManager);

            PaperSizeCapability = new BrPaperSizeCapability();
            PaperSizeCapability.Get(parseManager);

            // EnlargeReduce parses the Ratio, FitToPage and PaperSizeScale elements itself, so
            // those three need no separate calls here.
            EnlargeReduceCapability = new BrEnlargeReduceCapability();
            EnlargeReduceCapability.Get(parseManager);

            DensityCapability = new BrDensityCapability();
            DensityCapability.Get(parseManager);

            RemoveBackgroundMonoCapability = new BrRemoveBackgroundMonoCapability();
            RemoveBackgroundMonoCapability.Get(parseManager);

            RemoveBackgroundColorCapability = new BrRemoveBackgroundColorCapability();
            RemoveBackgroundColorCapability.Get(parseManager);

            LayoutCapability = new BrLayoutCapability();
            LayoutCapability.Get(parseManager);

            LayoutOrientationCapability = new BrLayoutOrientationCapability();
            LayoutOrientationCapability.Get(parseManager);

            JobFinAckUrlCapability = new BrJobFinAckUrlCapability();
            JobFinAckUrlCapability.Get(parseManager);

            JobStatusAckUrlCapability = new BrJobStatusAckUrlCapability();
            JobStatusAckUrlCapability.Get(parseManager);

            PagePrintAckUrlCapability = new BrPagePrintAckUrlCapability();
            PagePrintAckUrlCapability.Get(parseManager);

            PageScanAckUrlCapability = new BrPageScanAckUrlCapability();
            PageScanAckUrlCapability.Get(parseManager);

            SubCommandAckUrlCapability = new BrSubCommandAckUrlCapability();
            SubCommandAckUrlCapability.Get(parseManager);

            // Validation rules come last, read from the same loaded document after every
            // capability.
            ValidationGroup = new BrValidationGroup();
            ValidationGroup.Get(parseManager);
        }
    }
}
