/*
 * Builds a set of lookup tables once, in the static constructor, that map printer and scanner
 * model names to capabilities, and answers queries against them. The tables are stored device
 * specs, landscape media lists, tray, duplex and borderless print constraints, and several flag
 * lists of names, and all are filled before any static member or instance is used. The public
 * queries match an incoming name in one of two ways: exactly, after removing a fixed prefix, or by
 * substring search, some of it case-insensitive. Each stored entry comes from a private per-series
 * factory that sets DeviceType and delegates printer and scanner detail to BrPrinterSpec and
 * BrScannerSpec factory methods. All tables are shared static state, and the queries return the
 * stored objects themselves rather than new ones.
 */
using System;

using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Norvirex.Common.Device;

namespace Norvirex.Common
{
    /// <summary>
    /// Serialisable capability record for one device. Only DeviceType, PrinterSpec and ScannerSpec
    /// are data members, so the static tables never travel with a serialised instance.
    /// DataContractSerializer does not run constructors when reading. The defaults set in the
    /// parameterless constructor are therefore not applied to deserialised objects, and a spec
    /// property missing from the data stays null.
    /// </summary>
    [DataContract]
    public class BrDeviceSpec
    {
        /// <summary>
        /// Runs once, before the first use of the type, and builds every table from literals. A
        /// repeated key in any dictionary initialiser throws ArgumentException. That surfaces as
        /// TypeInitializationException on every later use of the type, so keys must stay unique
        /// when models are added. The plain string lists accept any entries, because their checks
        /// only ask whether at least one entry matches.
        /// </summary>
        static BrDeviceSpec()
        {
            // Master table read by StoredDeviceInfo, mapping an exact, case-sensitive model name
            // (without prefix) to a spec built once here. The DeviceType argument, not the
            // factory's name, decides the stored type. For example, the BHmini9 factory also
            // builds the BHmini9e, BHmini9e2 and BH9e3 entries. The remaining arguments carry the
            // per-model differences, so two models of the same series differ only in the values
            // passed here.
            BrStoredDeviceMasterSpec = new Dictionary<string, BrDeviceSpec>()
            {
				{"DCP-535CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},
				{"DCP-585CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, false)},
				{"MFC-490CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},
				{"MFC-490CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},
				{"MFC-790CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},
				{"MFC-930CDN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},
				{"MFC-990CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9, BrMediaSize.ISO_A4, true)},

				{"DCP-6690CW", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A3, true)},
				{"MFC-5890CN", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A4, true)},
				{"MFC-6490CN", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A3, true)},
				{"MFC-6490CW", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A3, true)},
				{"MFC-6890CDW", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A3, true)},
				{"MFC-6890CN", BHML9SeriesDeviceSpec(BrDeviceModelType.BHM9, BrMediaSize.ISO_A3, BrScanableSize.A3, true)},

				{"MFC-5490CN", BHML9SeriesDeviceSpec(BrDeviceModelType.BHL9, BrMediaSize.ISO_A4, BrScanableSize.A4, true)},
				{"MFC-5895CW", BHML9SeriesDeviceSpec(BrDeviceModelType.BHL9, BrMediaSize.ISO_A3, BrScanableSize.A4, true)},

				{"DCP-365CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-373CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-375CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-377CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},

				{"DCP-390CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-391CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-395CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},

				{"DCP-593CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"DCP-595CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},
				{"DCP-595CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},
				{"DCP-597CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},

				{"MFC-253CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"MFC-255CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"MFC-257CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},

				{"MFC-295CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},
				{"MFC-495CN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},
				{"MFC-495CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},

				{"MFC-695CDN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, false)},
				{"MFC-795CW", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},

				{"MFC-935CDN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},
				{"MFC-J950DN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e, BrMediaSize.ISO_A4, true)},

				{"DCP-J315W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"DCP-J515N", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"DCP-J515W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"DCP-J715N", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},
				{"DCP-J715W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},

				{"MFC-J265W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"MFC-J270W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"MFC-J410W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},
				{"MFC-J415W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},

				{"MFC-J615N", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},
				{"MFC-J615W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},
				{"MFC-J630W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, true)},
				{"MFC-J850DN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},
				{"MFC-J855DN", BHmini9SeriesDeviceSpec(BrDeviceModelType.BHmini9e2, BrMediaSize.ISO_A4, false)},

				{"DCP-J140W", BHmini9SeriesDeviceSpec(BrDeviceModelType.BH9e3, BrMediaSize.ISO_A4, false)},

				{"MFC-J6310W", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, false, true)},
				{"MFC-J6510DW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, false, true)},
				{"MFC-J6710DW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, false, true)},
				{"MFC-J6710CDW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, false, true)},
				{"MFC-J6910DW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, true, true)},
				{"MFC-J6910CDW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHM11, BrMediaSize.ISO_A3, BrScanableSize.A3, true, true)},

				{"MFC-J5910DW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHL11, BrMediaSize.ISO_A4, BrScanableSize.A4, false, true)},
				{"MFC-J5910CDW", BHML11SeriesDeviceSpec(BrDeviceModelType.BHL11, BrMediaSize.ISO_A4, BrScanableSize.A4, false, true)},

				{"DCP-J525N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"DCP-J525W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"DCP-J725N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"DCP-J725DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"DCP-J925N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"DCP-J925DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},

				{"MFC-J280W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"MFC-J430W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J625DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J635DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J705D", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"MFC-J810DN", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"MFC-J825N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J825DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J860DN", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"MFC-J955DN", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J275W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, false)},
				{"MFC-J425W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J432W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J435W", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},
				{"MFC-J835DW", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11, true)},

				{"DCP-J540N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11dash, false)},
				{"DCP-J740N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11dash, true)},
				{"MFC-J840N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11dash, true)},
				{"DCP-J940N", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11dash, true)},
				{"MFC-J960DN", BHmini11SeriesDeviceSpec(BrDeviceModelType.BHmini11dash, true)},

				{"DCP-J4110DW", BHS13SeriesDeviceSpec(false)},	// ADFなし
				{"DCP-J4210N", BHS13SeriesDeviceSpec(false)},
				{"DCP-J4215N", BHS13SeriesDeviceSpec(false)},
				{"MFC-J4310DW", BHS13SeriesDeviceSpec(false)},
				{"MFC-J4305DW", BHS13SeriesDeviceSpec(false)},
				{"MFC-J4315DW", BHS13SeriesDeviceSpec(false)},
				{"MFC-J4410DW", BHS13SeriesDeviceSpec(true)},	// ADFあり
				{"MFC-J4405DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4415DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4510DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4505DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4515DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4510N", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4610DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4605DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4615DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4710DW", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4810DN", BHS13SeriesDeviceSpec(true)},
				{"MFC-J4910CDW", BHS13SeriesDeviceSpec(true)},

				{"MFC-J2310", BHS13SeriesDeviceSpec(false)},
				{"MFC-J2510", BHS13SeriesDeviceSpec(true)},

				{"DCP-J562DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"DCP-J562N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"DCP-J762N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"DCP-J962N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"DCP-J963N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"MFC-J460DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J480DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J485DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J680DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J880DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J880N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"MFC-J885DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, false)},
				{"MFC-J730DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, false, false)},
				{"MFC-J730DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, false, false)},
				{"MFC-J830DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, false, false)},
				{"MFC-J830DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, false, false)},
				{"MFC-J900DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"MFC-J900DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"MFC-J990DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},
				{"MFC-J990DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15, true, true)},

				{"DCP-J567N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, false)},
				{"DCP-J767N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"DCP-J968N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"MFC-J887N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"MFC-J737DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, false, false)},
				{"MFC-J737DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, false, false)},
				{"MFC-J837DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, false, false)},
				{"MFC-J837DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, false, false)},
				{"MFC-J907DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"MFC-J907DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"MFC-J997DN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},
				{"MFC-J997DWN", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15dash, true, true)},

				{"DCP-J785DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15SHY, true, false)},
				{"DCP-J983N", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15SHY, true, true)},
				{"MFC-J985DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15SHY, true, false)},
				{"MFC-J775DW", BHmini15SeriesDeviceSpec(BrDeviceModelType.BHmini15SHY, true, false)},

				{"DCP-J4120DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"DCP-J4220N", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"DCP-J4225N", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4320DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4420DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4620DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4625DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4720N", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J4725N", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5320DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5620DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5520DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5625DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5620CDW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5720DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5720CDW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5820DN", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J2320", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J2720", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},
				{"MFC-J5920DW", BHS15SeriesDeviceSpec(BrDeviceModelType.BHS15, true, true)},

				{"DCP-8155DN", LaserFBDeviceSpec(BrDeviceModelType.BLFB)},
				{"DCP-8250DN", LaserFBDeviceSpec(BrDeviceModelType.BLFB)},
				{"MFC-8910DW", LaserFBDeviceSpec(BrDeviceModelType.BLFB)},
				{"MFC-8950DW", LaserFBDeviceSpec(BrDeviceModelType.BLFB)},
				{"MFC-8950DWT", LaserFBDeviceSpec(BrDeviceModelType.BLFB)},

				{"MFC-9560CDW", LaserFBDeviceSpec(BrDeviceModelType.BCFB)},
				{"MFC-9465CDN", LaserFBDeviceSpec(BrDeviceModelType.BCFB)},
				{"MFC-9970CDW", LaserFBDeviceSpec(BrDeviceModelType.BCFB)},
				{"DCP-9270CDN", LaserFBDeviceSpec(BrDeviceModelType.BCFB)},
                {"MFC-9420CN", SuperLow4C()}
            };

			// Landscape media for the first model group. These three lists must be assigned before
			// the dictionaries that use them. Each dictionary initialiser stores whatever
			// reference the field holds at that moment, so moving this block after them would
			// store null for every model.
			BHBM17SeriesSupportLandscapeMediaList = new List<BrMediaSize>()
			{
				BrMediaSize.ISO_A4,
				BrMediaSize.NA_Letter,
				BrMediaSize.JIS_B5,
				BrMediaSize.ISO_B5,
				BrMediaSize.NA_Executive
			};

			// Holds the same five sizes as the previous list but is a separate instance, so
			// changing one group's list does not change another group's answer.
			BHBM19SeriesSupportLandscapeMediaList = new List<BrMediaSize>()
			{
				BrMediaSize.ISO_A4,
				BrMediaSize.NA_Letter,
				BrMediaSize.JIS_B5,
				BrMediaSize.ISO_B5,
				BrMediaSize.NA_Executive
			};
			// Third group's list, again its own instance. Every dictionary entry that names it
			// shares this one object.
			BHM21SeriesSupportLandscapeMediaList = new List<BrMediaSize>()
			{
				BrMediaSize.ISO_A4,
				BrMediaSize.NA_Letter,
				BrMediaSize.JIS_B5,
				BrMediaSize.ISO_B5,
				BrMediaSize.NA_Executive
			};

			// Landscape media keyed by exact model name, used by GetSupportLandscapeMedia. Values
			// are shared list references: every model mapped to a group receives the same object.
			// Adding an item to a list returned for one model therefore changes the result for all
			// models in that group.
			SupportLandscapeMediaDict = new Dictionary<string, List<BrMediaSize>>()
			{
				// page1
				{"MFC-J5330DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5335DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5630CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5730DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J2330DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J2730DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5830DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5930DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6530DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6580CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6730DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6930DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6980CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J3530DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J3930DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6535DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6935DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6995CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6583CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6983CDW", BHBM17SeriesSupportLandscapeMediaList},
				// page2
				{"MFC-J7700CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6959DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5800CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"HL-J7010CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J7600CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J7500CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J7300CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J7100CDW", BHBM19SeriesSupportLandscapeMediaList},
				{"HL-J6010DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6957DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6955DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6555DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J3940DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6940DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6740DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J3540DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J6540DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5955DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5855DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5740DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J2340DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5345DW", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J5340DW", BHBM19SeriesSupportLandscapeMediaList},
				{"HL-JF1", BHBM19SeriesSupportLandscapeMediaList},
				{"MFC-J2740DW", BHBM19SeriesSupportLandscapeMediaList},
				// page3
				{"MFC-J3660DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J3960DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6560DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6760DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6860DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6960DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6975DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J6977DW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J7110CDW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J7210CDW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J7310CDW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J7510CDW", BHM21SeriesSupportLandscapeMediaList},
				{"MFC-J7610CDW", BHM21SeriesSupportLandscapeMediaList},
				{"DCP-J7205CDW", BHM21SeriesSupportLandscapeMediaList},
			};
			// Separate table consulted only by GetSupportLandscapeMediaForOnlyUSB; it reuses the
			// first group's list object. Lookup is exact, so a key with extra text after a space
			// matches only a name carrying that same text. The name without the extra text matches
			// its own key instead.
			SupportLandscapeMediaDictForOnlyUSB = new Dictionary<string, List<BrMediaSize>>()
			{
				// page1
				{"MFC-J5845DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5845DW XL", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J5945DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6545DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6545DW XL", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6945DW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6997CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6999CDW", BHBM17SeriesSupportLandscapeMediaList},
				{"MFC-J6947DW", BHBM17SeriesSupportLandscapeMediaList},
				{"HL-J6000DW", BHBM17SeriesSupportLandscapeMediaList},
				{"HL-J6100DW", BHBM17SeriesSupportLandscapeMediaList},
                // page2
                {"MFC-T4500DW", BHBM17SeriesSupportLandscapeMediaList},
				{"HL-T4000DW", BHBM17SeriesSupportLandscapeMediaList},
			};
			// Names tested by IsWrongDuplexCapabilityModel with exact, case-sensitive
			// List.Contains after prefix removal. A name with any added suffix does not match.
			WrongDuplexCapabilityModels = new List<string>()
			{
				"MFC-9130CW",
				"MFC-9140CDN",
				"MFC-9142CDN",
				"MFC-9330CDW",
				"MFC-9332CDW",
				"DCP-9020CDN",
				"DCP-9020CDW",
				"DCP-9022CDW"
			};

			// Per-model print constraints for GetDevicePrintConstraint, listing allowed media
			// sizes and types per feed tray, per duplex mode and for borderless printing. Entries
			// need not have the same shape. The first has three duplex modes, the second two, and
			// the third only long-side duplex. A tray or duplex mode with no key simply has no
			// constraint recorded here.
			PrintConstraint = new Dictionary<string, BrPrintConstraint>
			{
				{
					"MFC-J6999CDW",
					new BrPrintConstraint()
					{
						TrayConstraint = new Dictionary<BrPaperFeedingTray, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPaperFeedingTray.MPTray, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.JIS_B5,
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.JIS_B4, BrMediaSize.NA_Legal,
										BrMediaSize.ISO_A5, BrMediaSize.JIS_B6, BrMediaSize.ISO_A6,
										BrMediaSize.NA_Index5x8, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.Hagaki,
										BrMediaSize.HagakiRoundTrip, BrMediaSize.NA_Index4x6, BrMediaSize.ISO_DLEnvelope,
										BrMediaSize.Chou3Envelope, BrMediaSize.You4Envelope
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain,
										BrPrintMediaType.InkjetPaper,
										BrPrintMediaType.Photographic,
										BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray1, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.JIS_B5,
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.JIS_B4, BrMediaSize.NA_Legal,
										BrMediaSize.ISO_A5, BrMediaSize.JIS_B6, BrMediaSize.ISO_A6,
										BrMediaSize.NA_Index5x8, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.Hagaki,
										BrMediaSize.HagakiRoundTrip, BrMediaSize.NA_Index4x6, BrMediaSize.ISO_DLEnvelope,
										BrMediaSize.Chou3Envelope, BrMediaSize.You4Envelope
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain,
										BrPrintMediaType.InkjetPaper,
										BrPrintMediaType.Photographic,
										BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray2, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.JIS_B4, BrMediaSize.NA_Legal
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
							{
								BrPaperFeedingTray.Tray3, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.JIS_B4, BrMediaSize.NA_Legal
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							}
						},
						DuplexConstraint = new Dictionary<BrPrintConstraint.BrDuplexConstraintType, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPrintConstraint.BrDuplexConstraintType.TURN_OVER_ALONG_LONG_SIDE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.JIS_B4, BrMediaSize.NA_Legal,
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive,
										BrMediaSize.ISO_A5, BrMediaSize.JIS_B5, BrMediaSize.JIS_B6,
										BrMediaSize.Hagaki,
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain,
									}
								}
							},
							{
								BrPrintConstraint.BrDuplexConstraintType.TURN_OVER_ALONG_SHORT_SIDE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.Hagaki
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
							{
								BrPrintConstraint.BrDuplexConstraintType.NONE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A3, BrMediaSize.JIS_B4, BrMediaSize.ISO_A4, BrMediaSize.ISO_A5, BrMediaSize.JIS_B5
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							}
						},
						BorderlessConstraint = new BrPrintConstraint.BrMediaConstraint()
						{
							SupportMediaSizes = new List<BrMediaSize>()
							{
								BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A6, BrMediaSize.NA_Index5x8,
								BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.Hagaki, BrMediaSize.NA_Index4x6,
								BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger
							},
							SupportMediaTypes = new List<BrPrintMediaType>()
							{
								BrPrintMediaType.Plain,
								BrPrintMediaType.InkjetPaper,
								BrPrintMediaType.Photographic,
								BrPrintMediaType.BrPhotoPaper
							}
						}
					}
				},
				{
					"MFC-J6947DW",
					new BrPrintConstraint()
					{
						TrayConstraint = new Dictionary<BrPaperFeedingTray, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPaperFeedingTray.MPTray, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A5, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Index5x8, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L,
										BrMediaSize.ISO_DLEnvelope, BrMediaSize.NA_Monarch
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain, BrPrintMediaType.InkjetPaper, BrPrintMediaType.Photographic, BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray1, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A5, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Index5x8, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.ISO_DLEnvelope,
										BrMediaSize.NA_Monarch
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain, BrPrintMediaType.InkjetPaper, BrPrintMediaType.Photographic, BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray2, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
							{
								BrPaperFeedingTray.Tray3, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							}
						},
						DuplexConstraint = new Dictionary<BrPrintConstraint.BrDuplexConstraintType, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPrintConstraint.BrDuplexConstraintType.TURN_OVER_ALONG_LONG_SIDE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive,
										BrMediaSize.ISO_A5
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
							{
								BrPrintConstraint.BrDuplexConstraintType.NONE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter,
										BrMediaSize.ISO_A5
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
						},
						BorderlessConstraint = new BrPrintConstraint.BrMediaConstraint()
						{
							SupportMediaSizes = new List<BrMediaSize>()
							{
								BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L,
								BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger
							},
							SupportMediaTypes = new List<BrPrintMediaType>()
							{
								BrPrintMediaType.Plain, BrPrintMediaType.InkjetPaper, BrPrintMediaType.Photographic, BrPrintMediaType.BrPhotoPaper
							}
						}
					}
				},
				{
					"HL-J6100DW",
					new BrPrintConstraint()
					{
						TrayConstraint = new Dictionary<BrPaperFeedingTray, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPaperFeedingTray.MPTray, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.ISO_A3,
										BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A5, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Index5x8,
										BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.ISO_DLEnvelope, BrMediaSize.NA_Monarch
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain,
										BrPrintMediaType.InkjetPaper,
										BrPrintMediaType.Photographic,
										BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray1, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.ISO_A3,
										BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A5, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Index5x8,
										BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L, BrMediaSize.ISO_DLEnvelope, BrMediaSize.NA_Monarch
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain,
										BrPrintMediaType.InkjetPaper,
										BrPrintMediaType.Photographic,
										BrPrintMediaType.BrPhotoPaper
									}
								}
							},
							{
								BrPaperFeedingTray.Tray2, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							},
							{
								BrPaperFeedingTray.Tray3, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							}
						},
						DuplexConstraint = new Dictionary<BrPrintConstraint.BrDuplexConstraintType, BrPrintConstraint.BrMediaConstraint>()
						{
							{
								BrPrintConstraint.BrDuplexConstraintType.TURN_OVER_ALONG_LONG_SIDE, new BrPrintConstraint.BrMediaConstraint()
								{
									SupportMediaSizes = new List<BrMediaSize>()
									{
										BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.NA_Legal, BrMediaSize.Folio,
										BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Executive, BrMediaSize.ISO_A5
									},
									SupportMediaTypes = new List<BrPrintMediaType>()
									{
										BrPrintMediaType.Plain
									}
								}
							}
						},
						BorderlessConstraint = new BrPrintConstraint.BrMediaConstraint()
						{
							SupportMediaSizes = new List<BrMediaSize>()
							{
								BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.ISO_A6, BrMediaSize.NA_Index4x6, BrMediaSize.PhotoL, BrMediaSize.NA_Photo2L,
								BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger
							},
							SupportMediaTypes = new List<BrPrintMediaType>()
							{
								BrPrintMediaType.Plain, BrPrintMediaType.InkjetPaper, BrPrintMediaType.Photographic, BrPrintMediaType.BrPhotoPaper
							}
						}
					}
				},
			};
			// Names for which HasEWS returns false. They are matched case-insensitively as
			// substrings, so a longer device string that contains one of them also counts.
			DoesNotHaveEWS = new List<string>()
			{
				"MFC-5895CW",
				"DCP-J140W",
				"ADS-1250W"
			};

			// Names for IsDuplexSupportDisabledDevice, matched case-insensitively as substrings of
			// the device name. The check only asks whether the match count is non-zero, so the
			// order of entries has no effect. A short entry also matches any longer name that
			// contains it.
			DoesNotSupprotDuplexPrintingWithBRJPC = new List<string>()
			{
				"DCP-J572DW",
				"DCP-J572N",
				"DCP-J772DW",
				"DCP-J774DW",
				"DCP-J972N",
				"DCP-J973N",
				"MFC-J491DW",
				"MFC-J497DW",
				"MFC-J690DW",
				"MFC-J890DW",
				"MFC-J893N",
				"MFC-J895DW",
				"MFC-J738DN",
				"MFC-J998DN",
				"MFC-J5330DW",
				"MFC-J5335DW",
				"MFC-J5730DW",
				"MFC-J5830DW",
				"MFC-J2330DW",
				"MFC-J2730DW",
				"MFC-J5930DW",
				"MFC-J6530DW",
				"MFC-J6535DW",
				"MFC-J6580CDW",
				"MFC-J6730DW",
				"MFC-J6930DW",
				"MFC-J6980CDW",
				"MFC-J3530DW",
				"MFC-J3930DW",
				"MFC-J6935DW",
				"MFC-J6995CDW",
				"MFC-J5845DW",
				"MFC-J5945DW",
				"MFC-J6545DW",
				"MFC-J6945DW",
				"MFC-J6947DW",
				"MFC-J6997CDW",
				"MFC-J6999CDW",
				"MFC-J6997CDW",
				"MFC-J6999CDW",
				"MFC-J5630CDW",
				"MFC-J6583CDW",
				"MFC-J6983CDW",
				"DCP-J1100DW",
				"DCP-J988N",
				"MFC-J1300DW",
				"MFC-J1500N",
				"MFC-J995DW",
				"MFC-J1605DN",
				"MFC-J805DW",
				"MFC-J815DW",
				"DCP-T310",
				"DCP-T510W",
				"DCP-T710W",
				"MFC-T810W",
				"MFC-T910DW",
				"DCP-J577N",
				"DCP-J978N",
				"MFC-J898N",
				"MFC-J5845DW",
				"MFC-J5945DW",
				"MFC-J6545DW",
				"MFC-J6945DW",
				"MFC-J6947DW",
				"MFC-J6997CDW",
				"MFC-J6999CDW",
				"HL-J6000DW",
				"HL-J6100DW",
				"HL-J6000CDW",
				"MFC-T4500DW",
				"HL-T4000DW",
				"DCP-J582N",
				"DCP-J981N",
				"DCP-J982N",
				"MFC-J903N",
				"DCP-J587N",
				"DCP-J987N",
				"DCP-J562DW",
				"DCP-J562N",
				"DCP-J762N",
				"DCP-J962N",
				"DCP-J963N",
				"MFC-J460DW",
				"MFC-J480DW",
				"MFC-J485DW",
				"MFC-J680DW",
				"MFC-J880DW",
				"MFC-J880N",
				"MFC-J885DW",
				"MFC-J730DN",
				"MFC-J830DN",
				"MFC-J900DN",
				"MFC-J990DN",
				"DCP-J567N",
				"DCP-J767N",
				"DCP-J968N",
				"MFC-J887N",
				"MFC-J737DN",
				"MFC-J837DN",
				"MFC-J907DN",
				"MFC-J997DN",
				"DCP-J785DW",
				"DCP-J983N",
				"MFC-J985DW",
				"MFC-J775DW",
				"DCP-J4120DW",
				"DCP-J4220N",
				"DCP-J4225N",
				"MFC-J4320DW",
				"MFC-J4420DW",
				"MFC-J4620DW",
				"MFC-J4520DW",
				"MFC-J4625DW",
				"MFC-J4720N",
				"MFC-J4725N",
				"MFC-J5320DW",
				"MFC-J5620DW",
				"MFC-J5520DW",
				"MFC-J5625DW",
				"MFC-J5620CDW",
				"MFC-J5720DW",
				"MFC-J5720CDW",
				"MFC-J5820DN",
				"MFC-J2320",
				"MFC-J2720",
				"MFC-J5920DW"
			};

			// Names for IsForciblyBrMonochromePDLModel, matched case-insensitively as substrings.
			// An entry ending in a series suffix matches only device names that also contain that
			// suffix. A bare entry matches any name containing it, including longer model numbers
			// that begin with it.
			ForciblyBrMonochromeModel = new List<string>()
			{
				"HL-L2300 series",
				"HL-L2305 series",
				"HL-L2315D series",
				"HL-L2300D series",
				"HL-L2320D series",
				"HL-L2340D series",
				"HL-L2360D series",
				"HL-2260",
				"HL-2260D",
				"HL-2560DN",
				"HL-2569DW",
				"DCP-L2500D series",
				"DCP-L2520DW series",
				"DCP-L2520D series",
				"DCP-L2540DN series",
				"DCP-L2540DW series",
				"DCP-L2560DW series",
				"HL-L2380DW series",
				"DCP-7080",
				"DCP-7080D",
				"DCP-7180DN",
				"DCP-7189DW",
				"MFC-L2720DN series",
				"MFC-L2720DW series",
				"FAX-L2700DN series",
				"MFC-L2700DW series",
				"MFC-L2705DW",
				"MFC-L2707DW",
				"MFC-L2700D series",
				"MFC-L2740DW series",
				"MFC-7380",
				"MFC-7480D",
				"MFC-7880DN",
				"MFC-7889DW",
				"MFC-L2680W",
				"MFC-L2685DW",
				"MFC-L2700DN series",

			};
		}
		/// <summary>
		/// The three group lists are referenced only by the landscape dictionaries. They are kept
		/// as fields so that one instance can be shared across many keys.
		/// </summary>
		private static readonly List<BrMediaSize> BHBM17SeriesSupportLandscapeMediaList;
		private static readonly List<BrMediaSize> BHBM19SeriesSupportLandscapeMediaList;
		private static readonly List<BrMediaSize> BHM21SeriesSupportLandscapeMediaList;
		private static readonly Dictionary<string, List<BrMediaSize>> SupportLandscapeMediaDict;
		private static readonly Dictionary<string, List<BrMediaSize>> SupportLandscapeMediaDictForOnlyUSB;
		private static List<string> WrongDuplexCapabilityModels;
		/// <summary>
		/// Keyed by model name but searched by enumerating its entries in GetDevicePrintConstraint,
		/// not by key lookup.
		/// </summary>
		private static readonly Dictionary<string, BrPrintConstraint> PrintConstraint;
		private static List<string> DoesNotHaveEWS;
		private static readonly List<string> DoesNotSupprotDuplexPrintingWithBRJPC;
		private static readonly List<string> ForciblyBrMonochromeModel;


		/// <summary>
		/// Filled once in the static constructor and read only by StoredDeviceInfo.
		/// </summary>
		private static Dictionary<string, BrDeviceSpec> BrStoredDeviceMasterSpec;

		/// <summary>
		/// Series or kind of device. Table entries get a series value and VirtualDeviceInfo sets
		/// GeneralBrDevice; the parameterless constructor leaves it at the enum default.
		/// </summary>
		[DataMember]
		public BrDeviceModelType DeviceType { get; set; }

		/// <summary>
		/// Null means the device has no printer spec, as in the entries built by LaserFBDeviceSpec.
		/// </summary>
		[DataMember]
		public BrPrinterSpec PrinterSpec { get; set; }

		/// <summary>
		/// Null means no scanner spec. The BHmini15, BHS15 and SuperLow4C factories set it to null
		/// explicitly.
		/// </summary>
		[DataMember]
		public BrScannerSpec ScannerSpec { get; set; }

        /// <summary>
        /// Gives a full-colour, simplex printer default with no BRJPC spec. Every factory below
        /// calls this constructor and then overwrites all three properties in its object
        /// initialiser. These defaults therefore survive only on instances created with new and no
        /// initialiser.
        /// </summary>
        public BrDeviceSpec() {
            // Default behavior
            PrinterSpec = new BrPrinterSpec()
            {
                DefaultPDLType = BrPrinterPDL.BrCommonPDL_AutoPageFlip,
                SupportPrintColor = new List<BrColorProcessing>() { BrColorProcessing.FullColor },
                SupportPrintDuplex = false,
                BRJPCSpec = null
            };
            // Scanner default covering black-and-white, grayscale and full colour, with no ADF, no
            // duplex scan, left alignment and automatic size detection off.
            ScannerSpec = new BrScannerSpec()
            {
                ScannerModelType = BrScannerModelType.MFCScanner,
                SupportScanColor = new List<BrColorProcessing>() { BrColorProcessing.BlackAndWhite, BrColorProcessing.Grayscale, BrColorProcessing.FullColor },
                ADFSupport = false,
                ScanDuplexSupport = false,
                ScanHorizontalAlignment = BrHorizontalAlignment.Left,
                AutoDocumentSizeScamSupport = BrAutoDocumentSizeScanSupport.Off
            };
        }

		/// <summary>
		/// Looks up the landscape table by exact key after prefix removal and returns null for an
		/// unknown model. The result is the shared group list, not a copy. modelName must not be
		/// null, because prefix removal calls Contains on it.
		/// </summary>
		public static List<BrMediaSize> GetSupportLandscapeMedia(string modelName)
		{
			if (SupportLandscapeMediaDict.TryGetValue(CreateModelNameForBrDSeviceSpec(modelName), out var list))
			{
				return list;
			}

			return null;
		}
		
		/// <summary>
		/// Same lookup against the USB-only table. No key appears in both tables, so a model listed
		/// only in the other table gets null here; a caller wanting either answer queries both.
		/// </summary>
		public static List<BrMediaSize> GetSupportLandscapeMediaForOnlyUSB(string modelName)
		{
			if (SupportLandscapeMediaDictForOnlyUSB.TryGetValue(CreateModelNameForBrDSeviceSpec(modelName), out var list))
			{
				return list;
			}

			return null;
		}

        /// <summary>
        /// Printer detail comes from the media size alone and scanner detail from the ADF flag
        /// alone. Entries of the BHmini9, BHmini9e, BHmini9e2 and BH9e3 types all go through this
        /// method, differing only in these arguments.
        /// </summary>
        static BrDeviceSpec BHmini9SeriesDeviceSpec(BrDeviceModelType modelType, BrMediaSize mediaSize, bool aDFSupport)
        {
            return new BrDeviceSpec()
            {
                DeviceType = modelType,
                PrinterSpec = BrPrinterSpec.BHmini9SeriesPrinterSpec(mediaSize),
                ScannerSpec = BrScannerSpec.BHmini9SeriesScannerSpec(aDFSupport)
            };
        }

        /// <summary>
        /// Printable media size and scannable size are separate arguments, so a model can print one
        /// size and scan another. Entries passing ISO_A3 with BrScanableSize.A4 are built that way.
        /// </summary>
        static BrDeviceSpec BHML9SeriesDeviceSpec(BrDeviceModelType modelType, BrMediaSize mediaSize, BrScanableSize scanableSize, bool aDFSupport)
        {
            return new BrDeviceSpec()
            {
                DeviceType = modelType,
                PrinterSpec = BrPrinterSpec.BHML9SeriesPrinterSpec(mediaSize),
                ScannerSpec = BrScannerSpec.BHML9SeriesScannerSpec(scanableSize, aDFSupport)
            };
        }

        /// <summary>
        /// Argument order changes between this signature and the scanner call. Callers pass scan
        /// duplex before ADF, while BHML11SeriesScannerSpec receives ADF before scan duplex.
        /// Example: an entry passing false, true gets ADF true and scan duplex false. New entries
        /// must keep the call-site order, duplex then ADF.
        /// </summary>
        static BrDeviceSpec BHML11SeriesDeviceSpec(BrDeviceModelType modelType, BrMediaSize mediaSize, BrScanableSize scanableSize, bool scanDuplexSupport, bool aDFSupport)
        {
            return new BrDeviceSpec()
            {
                DeviceType = modelType,
                PrinterSpec = BrPrinterSpec.BHML11SeriesPrinterSpec(mediaSize),
				ScannerSpec = BrScannerSpec.BHML11SeriesScannerSpec(scanableSize, aDFSupport, scanDuplexSupport)
            };
        }

        /// <summary>
        /// The printer factory takes no arguments here, so only DeviceType and the ADF flag vary
        /// among the BHmini11 and BHmini11dash entries.
        /// </summary>
        static BrDeviceSpec BHmini11SeriesDeviceSpec(BrDeviceModelType modelType, bool aDFSupport)
        {
            return new BrDeviceSpec()
            {
                DeviceType = modelType,
                PrinterSpec = BrPrinterSpec.BHmini11SeriesPrinterSpec(),
                ScannerSpec = BrScannerSpec.BHmini11SeriesScannerSpec(aDFSupport)
            };
        }

        /// <summary>
        /// DeviceType is fixed to BHS13, leaving the ADF flag as the only per-model difference.
        /// </summary>
        static BrDeviceSpec BHS13SeriesDeviceSpec(bool aDFSupport)
        {
            return new BrDeviceSpec()
            {
                DeviceType = BrDeviceModelType.BHS13,
                PrinterSpec = BrPrinterSpec.BHS13SeriesPrinterSpec(),
                ScannerSpec = BrScannerSpec.BHS13SeriesScannerSpec(aDFSupport)
            };
        }

		/// <summary>
		/// Printer-only spec: ScannerSpec is set to null, replacing the default scanner the
		/// constructor created. Both flags go to the printer factory in the order they arrive,
		/// duplex print before label print.
		/// </summary>
		static BrDeviceSpec BHmini15SeriesDeviceSpec(BrDeviceModelType modelType, bool duplexPrintSupport, bool labelPrintSupport)
		{
			return new BrDeviceSpec()
			{
				DeviceType = modelType,
				PrinterSpec = BrPrinterSpec.BHmini15SeriesPrinterSpec(duplexPrintSupport, labelPrintSupport),
				ScannerSpec = null
			};
		}

		/// <summary>
		/// Printer-only spec like the previous factory. Every table entry passes true for both
		/// flags, so all BHS15 models receive equivalent specs.
		/// </summary>
		static BrDeviceSpec BHS15SeriesDeviceSpec(BrDeviceModelType modelType, bool duplexPrintSupport, bool A3PrintSupport)
		{
			return new BrDeviceSpec()
			{
				DeviceType = modelType,
				PrinterSpec = BrPrinterSpec.BHS15SeriesPrinterSpec(duplexPrintSupport, A3PrintSupport),
				ScannerSpec = null
			};
		}

		/// <summary>
		/// Scanner-only spec: PrinterSpec is null, so these entries carry no printer data at all.
		/// </summary>
		static BrDeviceSpec LaserFBDeviceSpec(BrDeviceModelType modelType)
		{
			return new BrDeviceSpec()
			{
				DeviceType = modelType,
				PrinterSpec = null,
				ScannerSpec = BrScannerSpec.LaserFBScannerSpec()
			};
		}

		/// <summary>
		/// Printer-only spec with the fixed type SuperLow4C, used by a single table entry.
		/// </summary>
		static BrDeviceSpec SuperLow4C()
		{
			return new BrDeviceSpec()
			{
				DeviceType = BrDeviceModelType.SuperLow4C,
				PrinterSpec = BrPrinterSpec.SuperLow4C(),
				ScannerSpec = null
			};
		}

		/// <summary>
		/// Returns the master-table entry for the normalised name, or null for an unknown model. A
		/// match returns the one shared instance, and its setters are public, so a caller's change
		/// to it is seen by every later lookup. Example: a table key with the prefix in front
		/// returns that key's entry, while the same key in lower case returns null.
		/// </summary>
		public static BrDeviceSpec StoredDeviceInfo(string modelName)
		{
			BrDeviceSpec spec = null;

			var name = CreateModelNameForBrDSeviceSpec(modelName);

			// The dictionary uses the default string comparer, which is ordinal, so letter case
			// must match the key exactly.
			if (BrStoredDeviceMasterSpec.ContainsKey(name))
			{
				spec = BrStoredDeviceMasterSpec[name];
			}

			return spec; 
		}

		/// <summary>
		/// Exact, case-sensitive membership test on the normalised name. A name with an added
		/// series suffix or with different letter case returns false.
		/// </summary>
		public static bool IsWrongDuplexCapabilityModel(string modelName)
		{
			modelName = CreateModelNameForBrDSeviceSpec(modelName);

			if (WrongDuplexCapabilityModels.Contains(modelName))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Normalises a name for the exact-match tables by deleting every occurrence of the literal
		/// prefix with its trailing space, wherever it appears in the string. Matching is ordinal,
		/// so the prefix in another letter case, or without the trailing space, is left in place. A
		/// null name throws NullReferenceException at the Contains call.
		/// </summary>
		static string CreateModelNameForBrDSeviceSpec(string modelName)
		{
			if (modelName.Contains("Brother "))
			{
				modelName = modelName.Replace("Brother ", "");
			}
			return modelName;
		}

		/// <summary>
		/// Builds a spec for a device that is not in the table from its reported functions. With a
		/// null list, both null-conditional tests give null, which is not equal to true, so both
		/// specs are null. A list holding only Print gives a printer spec from printerType and
		/// printSize and a null scanner spec. DeviceType is always GeneralBrDevice.
		/// </summary>
		public static BrDeviceSpec VirtualDeviceInfo(List <BrDeviceFunction> functions, BrPrinterModelType printerType, BrScannerModelType scannerType, BrMediaSize printSize)
		{
			return new BrDeviceSpec()
			{
				DeviceType = BrDeviceModelType.GeneralBrDevice,
                PrinterSpec = functions?.Contains(BrDeviceFunction.Print) == true? BrPrinterSpec.VirtualPrinter(printerType, printSize) : null,
                ScannerSpec = functions?.Contains(BrDeviceFunction.Scan) == true ? BrScannerSpec.VirtualScannerSpec(scannerType) : null
			};
		}

		/// <summary>
		/// True only for an exact match after prefix removal. A name with any extra text, such as a
		/// series suffix, returns false.
		/// </summary>
		public static bool IsCobraDevice(string modelName)
		{
			return CreateModelNameForBrDSeviceSpec(modelName).Equals("HL-S7000DN");
		}

		/// <summary>
		/// Returns the first constraint whose key occurs in modelName, or null when none does. No
		/// prefix removal is needed because substring containment ignores surrounding text.
		/// Dictionary enumeration order is unspecified, so a name containing two keys could match
		/// either; none of the current keys contains another. A null modelName throws on the first
		/// Contains.
		/// </summary>
		public static BrPrintConstraint GetDevicePrintConstraint(string modelName)
		{
			foreach (var constraint in PrintConstraint)
			{
				// String.Contains is ordinal and case-sensitive here, unlike the upper-casing
				// checks below, so a lower-case model name finds no constraint.
				if (modelName.Contains(constraint.Key))
				{
					return constraint.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false when any listed name occurs inside modelName, ignoring case, and true
		/// otherwise. An empty modelName contains none of them and so returns true. Unlike the two
		/// checks below, a null modelName throws from ToUpper inside the lambda.
		/// </summary>
		public static bool HasEWS(string modelName)
		{
            // Count walks the whole list, and comparing it with zero only tells whether any entry
            // matched. Both sides go through the same culture-sensitive ToUpper before comparison.
            return DoesNotHaveEWS.Count(d => modelName.ToUpper().Contains(d.ToUpper())) == 0;
		}
		
		/// <summary>
		/// True when deviceName contains any listed name, ignoring case. The null-conditional call
		/// combined with == true makes a null deviceName yield false for every entry, so null
		/// returns false instead of throwing.
		/// </summary>
		public static bool IsDuplexSupportDisabledDevice(string deviceName)
		{
			return DoesNotSupprotDuplexPrintingWithBRJPC.Count(d => deviceName?.ToUpper().Contains(d.ToUpper()) == true) != 0;
		}

		/// <summary>
		/// Same matching as the previous check, against the monochrome list. Example: a lower-case
		/// device name containing a bare listed model number matches once both are upper-cased, and
		/// it also matches when the name continues with further digits or letters.
		/// </summary>
		public static bool IsForciblyBrMonochromePDLModel(string deviceName)
		{
			return ForciblyBrMonochromeModel.Count(d => deviceName?.ToUpper().Contains(d.ToUpper()) == true) != 0;
		}
	}
}
