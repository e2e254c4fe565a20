/*
 * Tests the static lookup tables keyed by model name: device specs, landscape media, print
 * constraints, special firmware lists, and the master paper data with its printable areas. The
 * lookups return null for a model that is not listed, while HasEWS and the monochrome check fall
 * back to fixed answers.
 */
using System.Collections.Generic;
using Norvirex.Common;
using Norvirex.Common.Device;
using Norvirex.Print;
using Xunit;

namespace Installer.Tests.Norvirex
{
    public class DeviceSpecTableTests
    {
        [Fact]
        public void StoredModelGivesItsSeriesSpec()
        {
            // StoredDeviceInfo finds the model's table entry and builds the device, printer and
            // scanner specs from that entry's series.
            var spec = BrDeviceSpec.StoredDeviceInfo("MFC-J6310W");

            Assert.Equal(BrDeviceModelType.BHM11, spec.DeviceType);
            Assert.Equal(BrPrinterModelType.PRINT_INKJET, spec.PrinterSpec.PrinterType);
            Assert.Equal(BrPrinterPDL.Jpeg_BH11, spec.PrinterSpec.DefaultPDLType);
            Assert.Equal(BrMediaSize.ISO_A3, spec.PrinterSpec.SupportMedia[0]);
            // Checking the first and last items pins the order of the media list, not just its
            // contents.
            Assert.Equal(BrMediaSize.ISO_A6, spec.PrinterSpec.SupportMedia[spec.PrinterSpec.SupportMedia.Count - 1]);
            Assert.Equal(BrPrintOutputFaceDirection.FaceUp, spec.PrinterSpec.SupportPrintOutputFaceDirection);
            // The table passes duplex before ADF; the scanner gets them the right way round.
            Assert.False(spec.ScannerSpec.ScanDuplexSupport);
            Assert.True(spec.ScannerSpec.ADFSupport);
            Assert.Equal(4318, spec.ScannerSpec.MaxFBArea.Height);
            Assert.Equal(2400, spec.ScannerSpec.OpticalResolution.Xdpi);
            // This model's entry carries no printer part, so PrinterSpec is null instead of an
            // empty spec.
            Assert.Null(BrDeviceSpec.StoredDeviceInfo("MFC-9560CDW").PrinterSpec);
            // A laser model gets the laser media list.
            Assert.Contains(BrMediaSize.ISO_B6, BrDeviceSpec.StoredDeviceInfo("MFC-9420CN").PrinterSpec.SupportMedia);
        }

        [Fact]
        public void LandscapeMediaComesFromTheTableOfItsConnection()
        {
            Assert.Contains(BrMediaSize.NA_Executive, BrDeviceSpec.GetSupportLandscapeMedia("MFC-J6530DW"));
            // The same model can appear only in the USB-only landscape table, so the general
            // lookup returns null for it.
            Assert.NotNull(BrDeviceSpec.GetSupportLandscapeMediaForOnlyUSB("MFC-J6545DW XL"));
            Assert.Null(BrDeviceSpec.GetSupportLandscapeMedia("MFC-J6545DW XL"));
        }

        [Fact]
        public void StoredPrintConstraintComesBackByTrayAndDuplexMode()
        {
            // The constraint is a single stored object, indexed by tray, duplex mode and
            // borderless use.
            var constraint = BrDeviceSpec.GetDevicePrintConstraint("MFC-J6999CDW");

            Assert.Contains(BrMediaSize.HagakiRoundTrip, constraint.TrayConstraint[BrPaperFeedingTray.MPTray].SupportMediaSizes);
            Assert.Equal(new List<BrPrintMediaType> { BrPrintMediaType.Plain }, constraint.TrayConstraint[BrPaperFeedingTray.Tray3].SupportMediaTypes);
            Assert.Equal(new List<BrMediaSize> { BrMediaSize.Hagaki },
                constraint.DuplexConstraint[BrPrintConstraint.BrDuplexConstraintType.TURN_OVER_ALONG_SHORT_SIDE].SupportMediaSizes);
            Assert.Contains(BrMediaSize.NA_Ledger, constraint.BorderlessConstraint.SupportMediaSizes);
            // Keys match by containment, so a longer name of the model finds the same entry.
            Assert.Same(constraint, BrDeviceSpec.GetDevicePrintConstraint("MFC-J6999CDW XL"));
        }

        [Theory]
        [InlineData(BrPrinterModelType.PRINT_INKJET, BrPrintMargin.Normal, 8.26378, 10.76378)]
        [InlineData(BrPrinterModelType.PRINT_INKJET, BrPrintMargin.NoMargin, 8.26378, 10.76378)]
        [InlineData(BrPrinterModelType.PRINT_INKJET, BrPrintMargin.Borderless, 8.7, 11.2)]
        [InlineData(BrPrinterModelType.PRINT_LASER, BrPrintMargin.Normal, 8.16378, 10.66378)]
        [InlineData(BrPrinterModelType.PRINT_LASER, BrPrintMargin.Borderless, 8.8, 11.3)]
        public void LetterPrintableAreaTakesTheMarginOfItsEngine(BrPrinterModelType model, BrPrintMargin margin, double width, double height)
        {
            // Letter is 8.5 x 11 inch. Inkjet Normal and NoMargin both take 0.23622 inch (6 mm)
            // off each side length, and laser Normal takes 0.33622. Borderless instead adds 0.2
            // inch for inkjet and 0.3 inch for laser.
            var area = BrDeviceMasterData.BrPaper.PaperSizes[BrMediaSize.NA_Letter].GetPrintableArea(model, margin);

            Assert.Equal(width, area.Width, 5);
            Assert.Equal(height, area.Height, 5);
        }

        [Fact]
        public void MetricPaperAndLabelAreas()
        {
            var a4 = BrDeviceMasterData.BrPaper.PaperSizes[BrMediaSize.ISO_A4];
            // Millimetres convert with 0.03937 inch per mm, so A4's 210 mm is about 8.2677 inch.
            Assert.Equal(210 * 0.03937, a4.Width, 5);
            var label = BrDeviceMasterData.BrPaper.PaperSizes[BrMediaSize.Label].GetLabelPrintableArea();
            Assert.Equal(120 * 0.03937, label.Height, 5);
        }

        [Fact]
        public void UnknownModelGetsTheDefaults()
        {
            const string unknown = "XX-0000";
            Assert.Null(BrDeviceSpec.StoredDeviceInfo(unknown));
            Assert.Null(BrDeviceSpec.GetDevicePrintConstraint(unknown));
            Assert.Null(BrDeviceSpec.GetSupportLandscapeMedia(unknown));
            // An unknown model is assumed to have an embedded web server and not to be forced onto
            // the monochrome PDL.
            Assert.True(BrDeviceSpec.HasEWS(unknown));
            Assert.False(BrDeviceSpec.IsForciblyBrMonochromePDLModel(unknown));
            Assert.False(NGFirmInfoUtil.ContainsModelName(SpecialDeviceList.DL_NG_FIRM_LIST, unknown));
        }

        [Fact]
        public void NGFirmNeedsModelAndRomVersionOnOneEntry()
        {
            var list = SpecialDeviceList.DL_NG_FIRM_LIST;
            // The model name with the series suffix and ROM 1.01 matches, while the bare model
            // name with 1.03 does not.
            Assert.True(NGFirmInfoUtil.IsNGFirm(list, "HL-L5100DN series", "1.01"));
            Assert.False(NGFirmInfoUtil.IsNGFirm(list, "HL-L5100DN", "1.03"));
            // Entries listed without versions match the model only.
            Assert.False(NGFirmInfoUtil.IsNGFirm(list, "DCP-L5500D", "1.00"));
            Assert.True(NGFirmInfoUtil.ContainsModelName(list, "DCP-L5500D"));
        }
    }
}
