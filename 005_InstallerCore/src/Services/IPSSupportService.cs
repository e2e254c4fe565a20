/*
 * Decides whether a device model name appears in built-in support tables, and whether it is on a
 * separate block list. IsInDeviceTable hands the name to Supports, which tries three tables in a
 * fixed order. First it does an exact lookup in the main table, whose entries carry the prefix.
 * Next it does an exact lookup in the scan-only table, whose entries lack the prefix. Last it runs
 * a case-insensitive substring search over the print-and-scan table. IsInBlackList separately puts
 * the name into prefixed form and checks a short list. The tables are filled by field initializers
 * and never changed afterwards, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Core.Services
{
    /// <summary>
    /// Holds three HashSet tables built with StringComparer.OrdinalIgnoreCase, so exact lookups
    /// ignore letter case. The main table (deviceTable) stores every name with the prefix in front.
    /// The print-and-scan table (printSupportDeviceTable) and the scan-only table
    /// (scanOnlyDeviceTable) store bare names. Several names appear more than once, within one set
    /// or across two sets. Repeats inside one set are harmless, because the collection initializer
    /// calls HashSet.Add, which ignores a value that is already present. A name that is in both
    /// bare tables is reported as supported by whichever check reaches it first. All tables are
    /// instance fields, so each new instance builds its own copies.
    /// </summary>
    public class IPSSupportService
    {
        //Search from application's Support Table 
        private HashSet<string> deviceTable = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                                                {
                                                    "Brother ADS-2400N", "Brother ADS-2800W",
                                                    "Brother ADS-3000N", "Brother ADS-3600W", "Brother DCP-L8410CDW series", "Brother MFC-L8610CDW series", "Brother MFC-L8690CDW series",
                                                    "Brother MFC-L8895CDW", "Brother MFC-L8900CDW series", "Brother MFC-L8905CDW", "Brother MFC-L9570CDW series",
                                                    "Brother HL-L8260CDN series", "Brother HL-L8260CDW series", "Brother HL-L8360CDW series", "Brother HL-L9310CDW series",
                                                    "Brother DCP-L5500D series", "Brother DCP-L5500DN series", "Brother DCP-L5502DN", "Brother DCP-L5600DN series", "Brother DCP-L5602DN",
                                                    "Brother DCP-L5650DN series", "Brother DCP-L5652DN", "Brother DCP-L6600DW series",
                                                    "Brother MFC-8530DN", "Brother MFC-8535DN", "Brother MFC-8540DN", "Brother MFC-8550DN", "Brother MFC-L5700DN series", "Brother MFC-L5700DW series",
                                                    "Brother MFC-L5702DN", "Brother MFC-L5702DW", "Brother MFC-L5705DW", "Brother MFC-L5750DW series", "Brother MFC-L5755DW series",
                                                    "Brother MFC-L5800DW series", "Brother MFC-L5802DW", "Brother MFC-L5850DW series", "Brother MFC-L5900DW series",
                                                    "Brother MFC-L5902DW", "Brother MFC-L6700DW series", "Brother MFC-L6702DW", "Brother MFC-L6750DW series",
                                                    "Brother MFC-L6800DW series", "Brother MFC-L6900DW series", "Brother MFC-L6902DW",
                                                    "Brother HL-5580D", "Brother HL-5585D", "Brother HL-5590DN", "Brother HL-5595DN", "Brother HL-6480DN",
                                                    "Brother HL-L5000D series", "Brother HL-L5100DN series", "Brother HL-L5100DW series", "Brother HL-L5102DN", "Brother HL-L5102DW",
                                                    "Brother HL-L5150DN series", "Brother HL-L5200DW series", "Brother HL-L5202DW", "Brother HL-L6200DW series", "Brother HL-L6202DW",
                                                    "Brother HL-L6250DN series", "Brother HL-L6250DW series", "Brother HL-L6300DW series", "Brother HL-L6400DW series", "Brother HL-L6402DW",
                                                    "Brother HL-5595DNH", "Brother DCP-7090", "Brother DCP-7095D", "Brother DCP-7190DN", "Brother DCP-7195DW",
                                                    "Brother DCP-B7500D series", "Brother DCP-B7520DW series", "Brother DCP-B7530DN series", "Brother DCP-B7535DW series",
                                                    "Brother DCP-L2510D series", "Brother DCP-L2530DW series", "Brother DCP-L2535D series", "Brother DCP-L2535DW series", "Brother DCP-L2537DW", "Brother DCP-L2550DN series", "Brother DCP-L2550DW series", "Brother DCP-L2551DN series", "Brother DCP-L2570DW series",
                                                    "Brother FAX-L2710DN", "Brother HL-L2390DW", "Brother HL-L2395DW series",
                                                    "Brother MFC-7390", "Brother MFC-7490D", "Brother MFC-7890DN", "Brother MFC-7895DW",
                                                    "Brother MFC-B7700D", "Brother MFC-B7700DW series", "Brother MFC-B7710DN", "Brother MFC-B7715DW series", "Brother MFC-B7720DN",
                                                    "Brother MFC-L2690DW", "Brother MFC-L2710DN series", "Brother MFC-L2710DW series", "Brother MFC-L2713DW", "Brother MFC-L2715D series", "Brother MFC-L2715DW series", "Brother MFC-L2717DW", "Brother MFC-L2730DN", "Brother MFC-L2730DW series", "Brother MFC-L2750DW series", "Brother MFC-L2770DW series",
                                                    "Brother DCP-7090DW", "Brother DCP-7190DW", "Brother MFC-L2759DW",
                                                    "Brother HL-2290", "Brother HL-2295D", "Brother HL-2590DN", "Brother HL-2595DW", "Brother HL-B2000D series", "Brother HL-B2050DN series", "Brother HL-B2080DW series",
                                                    "Brother HL-L2310D series", "Brother HL-L2325DW", "Brother HL-L2330D series", "Brother HL-L2335D series", "Brother HL-L2350DW series", "Brother HL-L2357DW", "Brother HL-L2370DN series", "Brother HL-L2370DW series", "Brother HL-L2375DW series", "Brother HL-L2385DW series", "Brother HL-L2379DW",
                                                    "Brother DCP-J572DW", "Brother DCP-J572N", "Brother DCP-J772DW", "Brother DCP-J774DW", "Brother DCP-J972N", "Brother DCP-J973N",
                                                    "Brother MFC-J491DW", "Brother MFC-J497DW",
                                                    "Brother MFC-J690DW", "Brother MFC-J890DW", "Brother MFC-J893N", "Brother MFC-J895DW", "Brother MFC-J738DN", "Brother MFC-J998DN",
                                                    "Brother MFC-J5330DW", "Brother MFC-J5335DW", "Brother MFC-J5730DW", "Brother MFC-J5830DW", "Brother MFC-J2330DW", "Brother MFC-J2730DW", "Brother MFC-J5930DW", "Brother MFC-J6530DW", "Brother MFC-J6535DW", "Brother MFC-J6580CDW", "Brother MFC-J6730DW", "Brother MFC-J6930DW", "Brother MFC-J6980CDW",
                                                    "Brother MFC-J3530DW", "Brother MFC-J3930DW", "Brother MFC-J6935DW", "Brother MFC-J6995CDW",
                                                    "Brother MFC-J5845DW", "Brother MFC-J5945DW", "Brother MFC-J6545DW", "Brother MFC-J6945DW", "Brother MFC-J6947DW", "Brother MFC-J6997CDW", "Brother MFC-J6999CDW", "Brother MFC-J6997CDW", "Brother MFC-J6999CDW",
                                                    "Brother MFC-J5630CDW", "Brother MFC-J6583CDW", "Brother MFC-J6983CDW",
                                                    "Brother DCP-J1100DW", "Brother DCP-J988N", "Brother MFC-J1300DW", "Brother MFC-J1500N", "Brother MFC-J995DW", "Brother MFC-J1605DN", "Brother MFC-J805DW", "Brother MFC-J815DW",
                                                    "Brother DCP-T310", "Brother DCP-T510W", "Brother DCP-T710W", "Brother MFC-T810W", "Brother MFC-T910DW",
                                                    "Brother DCP-J577N", "Brother DCP-J978N", "Brother MFC-J898N", "Brother MFC-J5845DW", "Brother MFC-J5945DW", "Brother MFC-J6545DW", "Brother MFC-J6945DW", "Brother MFC-J6947DW", "Brother MFC-J6997CDW", "Brother MFC-J6999CDW", "Brother HL-J6000DW", "Brother HL-J6100DW", "Brother HL-J6000CDW", "Brother MFC-T4500DW", "Brother HL-T4000DW",
                                                    "Brother HL-L3210CW series", "Brother HL-L3230CDN series", "Brother HL-L3230CDW series", "Brother HL-L3270CDW series",
                                                    "Brother HL-3160CDW", "Brother HL-3190CDW",
                                                    "Brother DCP-L3510CDW series", "Brother DCP-L3550CDW series", "Brother DCP-L3551CDW series",
                                                    "Brother DCP-9030CDN",
                                                    "Brother MFC-L3710CW series", "Brother MFC-L3730CDN series", "Brother MFC-L3735CDN series", "Brother MFC-L3745CDW series", "Brother MFC-L3750CDW series", "Brother MFC-L3770CDW series",
                                                    "Brother MFC-9150CDN",
                                                    "Brother MFC-9350CDW", "Brother HL-L3290CDW series",
                                                    "Brother ADS-2200", "Brother ADS-2700W", "Brother ADS-1200", "Brother ADS-1250W", "Brother ADS-1700W", "Brother ADS-1190", "Brother DCP-J582N", "Brother DCP-J981N", "Brother DCP-J982N", "Brother MFC-J903N", "Brother MDS-940DW",
                                                    "Brother DS-940DW", "Brother DS-740D", "Brother DS-640", "Brother DS-635", "Brother DCP-T220", "Brother DCP-T420W", "Brother DCP-T520W", "Brother DCP-T720DW", "Brother DCP-T820DW", "Brother MFC-T920DW",
                                                    "Brother DCP-T225", "Brother DCP-T425W", "Brother DCP-T525W", "Brother DCP-T725DW", "Brother DCP-T825DW", "Brother MFC-T925DW", "Brother DCP-T428W", "Brother DCP-T426W", "Brother DCP-T226", "Brother DCP-J587N", "Brother DCP-J987N",
                                                    "Brother MFC-J1010DW", "Brother MFC-J1012DW", "Brother DCP-J1050DW", "Brother DCP-J526N", "Brother MFC-J739DN", "Brother DCP-J1140DW", "Brother MFC-J1110DW", "Brother MFC-J1170DW",
                                                    "Brother DCP-J914N", "Brother DCP-J926N", "Brother MFC-J904N", "Brother MFC-J939DN", "Brother MFC-J4335DW", "Brother MFC-J4340DW", "Brother MFC-J4345DW", "Brother MFC-J4535DW", "Brother MFC-J4540DW", "Brother MFC-J4740DW", "Brother MFC-J4440DW",
                                                    "Brother DCP-J4140N", "Brother MFC-J4440N", "Brother MFC-J4540N", "Brother MFC-J4940DN",
                                                    "Brother MFC-J1205W", "Brother MFC-J1215W", "Brother DCP-J1200W", "Brother DCP-J1200N", "Brother DCP-J1800DW", "Brother DCP-J1800N", "Brother DCP-J1700DW", "Brother MFC-J1800DW",
                                                    "Brother MFC-EX630 series", "Brother MFC-EX670 series", "Brother MFC-L9610CDN series", "Brother MFC-L9630CDN series", "Brother MFC-L9670CDN series",
                                                    "Brother HL-EX470 series", "Brother HL-L9410CDN series", "Brother HL-L9430CDN series", "Brother HL-L9470CDN series",
                                                    "Brother MFC-J7700CDW", "Brother MFC-J6959DW", "Brother MFC-J5800CDW", "Brother HL-J7010CDW",
                                                    "Brother MFC-J7600CDW", "Brother MFC-J7500CDW", "Brother MFC-J7300CDW",
                                                    "Brother MFC-J7100CDW", "Brother HL-J6010DW", "Brother MFC-J6957DW", "Brother MFC-J6955DW", "Brother MFC-J6555DW", "Brother MFC-J3940DW", "Brother MFC-J6940DW",
                                                    "Brother MFC-J6740DW", "Brother MFC-J3540DW", "Brother MFC-J6540DW", "Brother MFC-J5955DW", "Brother MFC-J5855DW", "Brother MFC-J5740DW",
                                                    "Brother MFC-J2340DW", "Brother MFC-J5345DW", "Brother MFC-J5340DW", "Brother MFC-J2740DW",
                                                    "Brother MFC-L3768CDW",
                                                    "Brother DCP-L3568CDW",
                                                    "Brother DCP-L3528CDW", "Brother MFC-L3755CDW series",
                                                    "Brother MFC-L8390CDW series",
                                                    "Brother MFC-L3780CDW series",
                                                    "Brother MFC-L8340CDW series",
                                                    "Brother MFC-L3760CDW series",
                                                    "Brother MFC-L3740CDW series",
                                                    "Brother MFC-L3720CDW series",
                                                    "Brother DCP-L3560CDW series",
                                                    "Brother DCP-L3520CDW series",
                                                    "Brother DCP-L3515CDW series",
                                                    "Brother DCP-L3555CDW series",
                                                    "Brother HL-L3300CDW series",
                                                    "Brother HL-L3288CDW",
                                                    "Brother HL-L3228CDW", "Brother HL-L8240CDW series",
                                                    "Brother HL-L3295CDW series",
                                                    "Brother HL-L8230CDW series",
                                                    "Brother HL-L3280CDW series",
                                                    "Brother HL-L3240CDW series",
                                                    "Brother HL-L3220CDW series",
                                                    "Brother HL-L3220CW series", "Brother HL-L3215CW series", "Brother HL-L6415DN", "Brother MFC-L6915DN", 
                                                    
                                                    "Brother DCP-L5512DW", "Brother DCP-L5512DN", "Brother MFC-L5728DW", "Brother MFC-L5718DN", "Brother MFC-EX915DW series", "Brother MFC-EX910 series", "Brother MFC-L6810DW series", "Brother MFC-L6820DW series", "Brother MFC-L5710DW series", "Brother MFC-L5717DW", "Brother MFC-L5715DW", "Brother DCP-L5518DN",
                                                    "Brother DCP-L5610DN series", "Brother DCP-L5510DW series", "Brother DCP-L5510DN series", "Brother DCP-L5662DN", "Brother MFC-L5912DW", "Brother MFC-L6912DW", "Brother DCP-L5660DN series",
                                                    "Brother MFC-L6915DW series", "Brother MFC-L6910DN series", "Brother MFC-L6710DW series", "Brother MFC-L6720DW series", "Brother MFC-L5915DW series", "Brother MFC-L5710DN series",
                                                    "Brother HL-L5212DN", "Brother HL-L5212DW", "Brother HL-L6412DW", "Brother HL-L6418DW", "Brother HL-L5228DW", "Brother HL-L5218DN",
                                                    "Brother HL-EX415DW series", "Brother HL-L6310DW series", "Brother HL-L5210DN series", "Brother HL-L6410DN series", "Brother HL-L6415DW series", "Brother HL-L6210DW series", "Brother HL-L6217DW", "Brother HL-L5210DW series", "Brother HL-L5215DW",
                                                    "Brother ADS-3100",
                                                    "Brother ADS-2200e",
                                                    "Brother ADS-4100",
                                                    "Brother ADS-3300W",
                                                    "Brother ADS-2700We",
                                                    "Brother ADS-4500W",
                                                    "Brother ADS-4300N",
                                                    "Brother ADS-4700W",
                                                    "Brother ADS-4900W",
                                                    "Brother ADS-2750W",
                                                    "Brother ADS-3350W",
                                                    "Brother ADS-4550W",
                                                    "Brother DCP-C421W",
                                                    "Brother HL-B2150W", "Brother HL-B2158W", "Brother HL-L2405W", "Brother HL-B2100D", "Brother HL-B2180DW", "Brother HL-B2181DW", "Brother HL-B2188DW", "Brother HL-L2400D", "Brother HL-L2400DW", "Brother HL-L2400DWE", "Brother HL-L2402D", "Brother HL-L2420DW", "Brother HL-L2425DW", "Brother HL-L2440DW", "Brother HL-L2442DW", "Brother HL-L2445DW", "Brother HL-L2447DW", "Brother HL-L2460DN", "Brother HL-L2460DW", "Brother HL-L2460DWXL", "Brother HL-L2461DN", "Brother HL-L2467DW", "Brother HL-L2865DW", "Brother HL-L2461DW",
                                                    "Brother DCP-B7548W", "Brother DCP-B7558W", "Brother DCP-B7608W", "Brother DCP-B7578DW", "Brother DCP-B7600D", "Brother DCP-B7620DW", "Brother DCP-B7628DW", "Brother DCP-B7638DN", "Brother DCP-B7640DW", "Brother DCP-B7648DW", "Brother DCP-B7650DW", "Brother DCP-B7658DW", "Brother DCP-L2508DW", "Brother DCP-L2518DW", "Brother DCP-L2548DW", "Brother DCP-L2600D",
                                                    "Brother DCP-L2600DW", "Brother DCP-L2605DW", "Brother DCP-L2620DW", "Brother DCP-L2622DW", "Brother DCP-L2625DW", "Brother DCP-L2627DW", "Brother DCP-L2627DWE", "Brother DCP-L2627DWXL", "Brother DCP-L2628DW", "Brother DCP-L2640DW", "Brother DCP-L2647DW", "Brother DCP-L2648DW", "Brother DCP-L2660DW", "Brother DCP-L2665DW", "Brother DCP-L2680DW",
                                                    "Brother FAX-L2800DW",
                                                    "Brother HL-L2464DW", "Brother HL-L2465DW", "Brother HL-L2475DW", "Brother HL-L2480DW", "Brother MFC-B7800DN", "Brother MFC-B7810DW", "Brother MFC-B7811DW", "Brother MFC-L2760DW", "Brother MFC-L2800DW", "Brother MFC-L2802DN", "Brother MFC-L2802DW", "Brother MFC-L2805DW", "Brother MFC-L2806DW", "Brother MFC-L2807DW", "Brother MFC-L2817DW", "Brother MFC-L2820DW", "Brother MFC-L2820DWXL", "Brother MFC-L2827DW", "Brother MFC-L2827DWXL", "Brother MFC-L2835DW", "Brother MFC-L2860DW", "Brother MFC-L2860DWE", "Brother MFC-L2861DW", "Brother MFC-L2862DW", "Brother MFC-L2880DW", "Brother MFC-L2880DWXL", "Brother MFC-L2885DW", "Brother MFC-L2900DW", "Brother MFC-L2900DWXL", "Brother MFC-L2920DW", "Brother MFC-L2922DW", "Brother MFC-L2960DW", "Brother MFC-L2980DW", "Brother MFC-L2886DW", "Brother DCP-L2640DN",
                                                    "Brother DCP-J1203N", "Brother DCP-J528N", "Brother DCP-J915N", "Brother DCP-J928N",
                                                    "Brother MFC-J905N",
                                                    "Brother DCP-J4143N", "Brother MFC-J4443N", "Brother MFC-J4543N", "Brother DCP-C1210N",
                                                    "Brother ADS-1300", "Brother ADS-1350W", "Brother ADS-1800W",
                                                    "Brother HL-L1230W", "Brother HL-L1232W", "Brother HL-L1238W", "Brother HL-L1808W", "Brother HL-10W",
                                                    "Brother HL-L1240W", "Brother HL-L1242W", "Brother HL-L1242WXL",
                                                    "Brother DCP-L1638W", "Brother DCP-L1630W", "Brother DCP-L1632W", "Brother DCP-L1848W", "Brother DCP-11W",
                                                    "Brother DCP-L1640W", "Brother DCP-L1642W", "Brother DCP-L1642WXL", "Brother DCP-L1660W", "Brother DCP-L1652W", "Brother ADS-1305", "Brother DS-640e", "Brother DS-635e", "Brother DS-740De", "Brother DS-940DWe", "Brother MDS-940DWe" 
                                                };
        //Search from application's Support Table for Print+Scan
        private HashSet<string> printSupportDeviceTable = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                                                {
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
                                                    "MFC-J775DW",
                                                    "MFC-J985DW",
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
                                                    "DCP-J4225N",
                                                    "MFC-J4725N",
                                                    "DCP-J4120DW",
                                                    "DCP-J4220N",
                                                    "MFC-J4320DW",
                                                    "MFC-J4420DW",
                                                    "MFC-J4520DW",
                                                    "MFC-J4620DW",
                                                    "MFC-J4625DW",
                                                    "MFC-J4720N",
                                                    "MFC-J2320",
                                                    "MFC-J2720",
                                                    "MFC-J5320DW",
                                                    "MFC-J5520DW",
                                                    "MFC-J5620DW",
                                                    "MFC-J5625DW",
                                                    "MFC-J5620CDW",
                                                    "MFC-J5720DW",
                                                    "MFC-J5720CDW",
                                                    "MFC-J5820DN",
                                                    "MFC-J5920DW",
                                                    "HL-1218W",
                                                    "HL-1210W series",
                                                    "MFC-1919NW",
                                                    "DCP-1618W",
                                                    "MFC-1910NW series",
                                                    "MFC-1910W series",
                                                    "DCP-1610NW series",
                                                    "DCP-1610W series",
                                                    "HL-L2300 series",
                                                    "HL-L2305 series",
                                                    "HL-L2315D series",
                                                    "HL-L2300D series",
                                                    "HL-L2320D series",
                                                    "HL-L2340D series",
                                                    "HL-L2360D series",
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
                                                    "HL-1110 series",
                                                    "MFC-1810 series",
                                                    "DCP-1510 series"
                                                };

        //Search from application's Support Table for Only Scan device
        private HashSet<string> scanOnlyDeviceTable = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                                                {
                                                    "DCP-7055",
                                                    "DCP-7055W",
                                                    "DCP-7057",
                                                    "DCP-7057W",
                                                    "DCP-7060D",
                                                    "DCP-7065DN",
                                                    "DCP-7070DW",
                                                    "DCP-9055CDN",
                                                    "DCP-9270CDN",
                                                    "FAX-7860DW",
                                                    "HL-2280DW",
                                                    "MFC-7360",
                                                    "MFC-7360N",
                                                    "MFC-7362N",
                                                    "MFC-7460DN",
                                                    "MFC-7365DN",
                                                    "MFC-7470D",
                                                    "MFC-7860DN",
                                                    "MFC-7860DW",
                                                    "MFC-9460CDN",
                                                    "MFC-9465CDN",
                                                    "MFC-9560CDW",
                                                    "MFC-9970CDW",
                                                    "MFC-J6510DW",
                                                    "MFC-J6710DW",
                                                    "MFC-J6710CDW",
                                                    "MFC-J6910DW",
                                                    "MFC-J6910CDW",
                                                    "DCP-J525N",
                                                    "DCP-J525W",
                                                    "DCP-J725DW",
                                                    "DCP-J725N",
                                                    "DCP-J925DW",
                                                    "DCP-J925N",
                                                    "MFC-J280W",
                                                    "MFC-J425W",
                                                    "MFC-J430W",
                                                    "MFC-J432W",
                                                    "MFC-J435W",
                                                    "MFC-J5910CDW",
                                                    "MFC-J5910DW",
                                                    "MFC-J625DW",
                                                    "MFC-J705D",
                                                    "MFC-J825DW",
                                                    "MFC-J825N",
                                                    "MFC-J835DW",
                                                    "MFC-J955DN",
                                                    "DCP-8110D",
                                                    "DCP-8110DN",
                                                    "DCP-8112DN",
                                                    "DCP-8150DN",
                                                    "DCP-8152DN",
                                                    "DCP-8155DN",
                                                    "DCP-8157DN",
                                                    "DCP-8250DN",
                                                    "MFC-8510DN",
                                                    "MFC-8512DN",
                                                    "MFC-8515DN",
                                                    "MFC-8520DN",
                                                    "MFC-8710DW",
                                                    "MFC-8712DW",
                                                    "MFC-8810DW",
                                                    "MFC-8910DW",
                                                    "MFC-8912DW",
                                                    "MFC-8950DW",
                                                    "MFC-8952DW",
                                                    "DCP-J140W",
                                                    "FAX-2845",
                                                    "FAX-2940",
                                                    "FAX-2950",
                                                    "FAX-2990",
                                                    "MFC-7240",
                                                    "MFC-7290",
                                                    "DCP-J540N",
                                                    "DCP-J740N",
                                                    "DCP-J940N",
                                                    "MFC-J710D",
                                                    "MFC-J810DN",
                                                    "MFC-J840N",
                                                    "MFC-J860DN",
                                                    "MFC-J960DN",
                                                    "DCP-J4110DW",
                                                    "DCP-J4210N",
                                                    "MFC-J4310DW",
                                                    "MFC-J4315DW",
                                                    "MFC-J4410DW",
                                                    "MFC-J4415DW",
                                                    "MFC-J4510DW",
                                                    "MFC-J4505DW",
                                                    "MFC-J4515DW",
                                                    "MFC-J4510N",
                                                    "MFC-J4610DW",
                                                    "MFC-J4615DW",
                                                    "MFC-J4710DW",
                                                    "MFC-J4910CDW",
                                                    "MFC-J4810DN",
                                                    "MFC-J2310",
                                                    "MFC-J2510",
                                                    "DCP-J4215N",
                                                    "MFC-9130CW",
                                                    "MFC-9140CDN",
                                                    "MFC-9330CDW",
                                                    "MFC-9340CDW",
                                                    "DCP-9020CDN",
                                                    "DCP-9020CDW",
                                                    "MFC-9142CDN",
                                                    "MFC-9332CDW",
                                                    "MFC-9342CDW",
                                                    "DCP-9022CDW",
                                                    "DCP-9015CDW",
                                                    "DCP-9017CDW",
                                                    "HL-3180CDW",
                                                    "MFC-9335CDW",
                                                    "MFC-1810 series",
                                                    "DCP-1510 series",
                                                    "DCP-J132W",
                                                    "DCP-J132N",
                                                    "DCP-J152W",
                                                    "DCP-J152N",
                                                    "DCP-J172W",
                                                    "DCP-J552DW",
                                                    "DCP-J552N",
                                                    "DCP-J752DW",
                                                    "DCP-J752N",
                                                    "DCP-J952N",
                                                    "MFC-J245",
                                                    "MFC-J450DW",
                                                    "MFC-J470DW",
                                                    "MFC-J475DW",
                                                    "MFC-J285DW",
                                                    "MFC-J650DW",
                                                    "MFC-J870DW",
                                                    "MFC-J870N",
                                                    "MFC-J875DW",
                                                    "MFC-J720D",
                                                    "MFC-J820DN",
                                                    "MFC-J890DN",
                                                    "MFC-J980DN",
                                                    "DCP-J100",
                                                    "DCP-J105",
                                                    "MFC-J200",
                                                    "DCP-J112",
                                                    "DCP-J137N",
                                                    "DCP-J557N",
                                                    "DCP-J757N",
                                                    "DCP-J957N",
                                                    "MFC-J877N",
                                                    "MFC-J727D",
                                                    "MFC-J987DN",
                                                    "MFC-J827DN",
                                                    "MFC-J897DN",

                                                    "MFC-J6520DW",
                                                    "MFC-J3520",
                                                    "MFC-J6570CDW",
                                                    "MFC-J6720DW",
                                                    "MFC-J3720",
                                                    "MFC-J6770CDW",
                                                    "MFC-J6920DW",
                                                    "MFC-J6970CDW",
                                                    "MFC-J6975CDW",
                                                    "MFC-J6925DW",
                                                    "MFC-J6573CDW", "MFC-J6973CDW", "MFC-J6990CDW",

                                                    "DCP-L8400CDN", "DCP-L8450CDW", "MFC-L8600CDW", "MFC-L8650CDW", "MFC-L8850CDW", "MFC-L9550CDW",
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
                                                    "MFC-L2700DN series",
                                                    "MFC-L2680W",
                                                    "MFC-L2685DW",
                                                    "MFC-L2700D series",
                                                    "MFC-L2740DW series",
                                                    "MFC-7380",
                                                    "MFC-7480D",
                                                    "MFC-7880DN",
                                                    "MFC-7889DW",
                                                    "MFC-L2705DW", "MFC-L2707DW", "DCP-J4120DW", "DCP-J4220N", "MFC-J4320DW", "MFC-J4420DW", "MFC-J4520DW", "MFC-J4620DW", "MFC-J4625DW", "MFC-J4720N", "MFC-J2320", "MFC-J2720", "MFC-J5320DW", "MFC-J5520DW", "MFC-J5620DW", "MFC-J5625DW", "MFC-J5620CDW", "MFC-J5720DW", "MFC-J5920DW", "MFC-J5720CDW", "MFC-J5820DN", "DCP-J4225N", "MFC-J4725N", "MFC-1919NW", "DCP-1618W", "MFC-1910NW series", "MFC-1910W series", "DCP-1610NW series", "DCP-1610W series",

                                                    "DCP-1619", "DCP-1608", "DCP-1600 series", "MFC-1906", "MFC-1908", "MFC-1900 series", "DCP-T300", "DCP-T500W", "DCP-T700W", "MFC-T800W",

                                                    "DCP-J562DW", "DCP-J562N", "DCP-J762N", "DCP-J962N", "DCP-J963N", "DCP-J785DW", "DCP-J983N", "MFC-J460DW", "MFC-J480DW", "MFC-J485DW", "MFC-J680DW", "MFC-J775DW", "MFC-J880DW", "MFC-J880N", "MFC-J885DW", "MFC-J730DN", "MFC-J830DN", "MFC-J900DN", "MFC-J990DN", "MFC-J985DW", "DCP-J567N", "DCP-J767N", "DCP-J968N", "MFC-J887N", "MFC-J737DN", "MFC-J837DN", "MFC-J907DN", "MFC-J997DN"
                                                };

        /// <summary>
        /// Names that IsInBlackList matches. Unlike the HashSets, this is a List&lt;string&gt;, so
        /// Contains uses default string equality: ordinal and case-sensitive. A name must therefore
        /// match an entry's capitalization exactly. All three entries already start with the
        /// prefix, which is why IsInBlackList puts the prefix on a bare name before looking it up.
        /// Contains scans the list linearly, which costs little with three entries. The list is not
        /// changed by any method here.
        /// </summary>
        private List<string> BlackListForIPSMac = new List<string>()
                                                {
                                                    "Brother DCP-T230", "Brother DCP-T236", "Brother DCP-T238"
                                                };

        /// <summary>
        /// A single shared string, used in two ways: it is added to bare names before searching the
        /// main table and the block list, and it is stripped from prefixed names before searching
        /// the scan-only table. The text includes its trailing space. Because of that, "X" becomes
        /// the prefix followed directly by "X", which matches how entries in deviceTable and
        /// BlackListForIPSMac are written. ScanOnlySupports uses its Length as the number of
        /// characters to remove.
        /// </summary>
        private static readonly string prefix = "Brother ";

        /// <summary>
        /// Returns true if the name is found in any of the three tables. It tries the main table
        /// first, by exact match after the prefix is made present. Only on a miss does it fall back
        /// to the scan-only table and then to the print-and-scan substring test. The name may be
        /// given with or without the prefix. Each step handles the prefix on its own, so the caller
        /// does not need to normalize it.
        /// </summary>
        private bool Supports(string modelName)
        {
            // Stops null before StartsWith, which would throw a NullReferenceException on a null
            // receiver. A null name is treated as not supported rather than as an error. Each
            // helper below repeats the same guard, so every lookup path gives false for null.
            if (modelName == null)
                return false;

            // This starting value is always overwritten by one of the two branches below, so it
            // never decides the result by itself.
            bool result = false;

            // String.StartsWith(string) compares case-sensitively under the current culture,
            // unlike the table lookups. Only a name that begins with the prefix in its exact
            // capitalization counts as already prefixed. For example, a name starting with an
            // all-lowercase form of the prefix goes to the else branch and gets the prefix added
            // again. The lookup string then has the prefix twice and finds no entry.
            if (modelName.StartsWith(prefix))
            {
                // The name already carries the prefix, so it is looked up as given. The
                // OrdinalIgnoreCase comparer means "MFC-L2750DW SERIES" after the prefix matches
                // the stored "MFC-L2750DW series" entry. Extra or missing suffix text such as "
                // series" still makes the lookup miss, because this is whole-string equality.
                result = deviceTable.Contains(modelName);//Check directly
            }
            else
            {
                // A bare name is given the prefix so it can match the prefixed entries. For
                // example, "HL-L2390DW" becomes the prefix plus "HL-L2390DW", which is in
                // deviceTable, so result becomes true. An empty string becomes the prefix alone,
                // which matches no entry.
                result = deviceTable.Contains(prefix + modelName);//Check with adding prefix
            }

            // The fallback runs only when the main table missed. A hit there returns true without
            // touching the other two tables, so the cheap hash lookup covers the common case.
            if (!result)
            {
                // Passes the original, unmodified name, because each helper does its own prefix
                // handling. The scan-only set strips the prefix, and the substring test does not
                // need it. The || short-circuits, so PrintSupports runs only if the scan-only
                // lookup fails. That order matters for cost: the scan-only check is one hash
                // lookup, while PrintSupports upper-cases and compares against every entry in its
                // table.
                return ScanOnlySupports(modelName) || PrintSupports(modelName);
            }

            // Reached only when the main-table lookup succeeded, so this always returns true.
            return result;
        }

        /// <summary>
        /// Exact, case-insensitive lookup in the scan-only table. That table stores bare names, so
        /// any leading prefix must be removed first. No partial matching is done here. For example,
        /// "DCP-7055" and "Brother DCP-7055W" match, but "DCP-7055 series" does not, because that
        /// exact text is not in the set.
        /// </summary>
        private bool ScanOnlySupports(string modelName)
        {
            // Same null guard as Supports, so the method returns false rather than throwing even
            // when called on its own.
            if (modelName == null)
                return false;

            // Uses the same case-sensitive StartsWith test as Supports. A name whose prefix
            // differs in capitalization is not stripped. It is then looked up whole, and no bare
            // entry contains the prefix, so the lookup misses.
            if (modelName.StartsWith(prefix))
            {
                // Remove(0, prefix.Length) drops exactly the prefix characters, including the
                // trailing space. For example, the prefix plus "DCP-7055" becomes "DCP-7055". If
                // the name is exactly the prefix and nothing more, the result is an empty string,
                // which is not in the set.
                string modelNameWithoutPrefix = modelName.Remove(0, prefix.Length);
                // The OrdinalIgnoreCase comparer makes "mfc-j6910dw" match "MFC-J6910DW". Only the
                // rest of the string must match an entry exactly.
                return scanOnlyDeviceTable.Contains(modelNameWithoutPrefix);
            }

            // A name without the prefix is already in the table's bare form, so it is looked up
            // unchanged.
            return scanOnlyDeviceTable.Contains(modelName);
        }

        /// <summary>
        /// Decides print-and-scan support by substring, not by equality. A model counts as
        /// supported if any table entry appears anywhere inside the name. This lets the prefix, or
        /// other text around an entry, be present without being stripped. It also means a name that
        /// only begins with an entry matches. For example, "DCP-7080DW" contains the entry
        /// "DCP-7080", so it returns true even though "DCP-7080DW" itself is not in the table.
        /// </summary>
        private bool PrintSupports(string modelName)
        {
            // Needed here because modelName.ToUpper() in the query would throw on null. The guard
            // also makes the method safe to call directly.
            if (modelName == null)
                return false;

            // For each entry, both strings are upper-cased with ToUpper (current culture) and then
            // compared with ordinal Contains. This makes the test case-insensitive in practice.
            // The set's own comparer plays no part, because no hash lookup is made. Count walks
            // every entry and tallies the matches, and any count above zero means supported.
            // Example: the prefix plus "hl-l2300 series" upper-cases to text containing "HL-L2300
            // SERIES", so it matches. An empty name contains no entry, because all entries are
            // non-empty, so the result is false.
            return printSupportDeviceTable.Count(m => modelName.ToUpper().Contains(m.ToUpper())) != 0;
        }
        /// <summary>
        /// Reports whether a model is on the block list. It is independent of the support checks,
        /// and IsInDeviceTable does not consult it, so a name can be both supported and blocked.
        /// The caller must combine the two answers. The name must not be null: unlike the other
        /// methods there is no guard, so StartsWith throws a NullReferenceException on null input.
        /// </summary>
        public bool IsInBlackList(string modelName)
        {
            // Holds the prefixed form of the name, so one Contains call covers both prefixed and
            // bare inputs.
            string tempModelName;
            // Uses the same case-sensitive StartsWith as Supports. For example, "DCP-T230" becomes
            // the prefix plus "DCP-T230", which is listed. A name whose prefix is in different
            // capitalization gets a second prefix and cannot match.
            if (!modelName.StartsWith(prefix))
                tempModelName = prefix + modelName;
            else
                tempModelName = modelName;

            // List.Contains compares ordinally and case-sensitively. After normalization the model
            // part must match an entry's capitalization too, so "dcp-t230" with the prefix returns
            // false while "DCP-T230" with the prefix returns true.
            return BlackListForIPSMac.Contains(tempModelName);
        }

        /// <summary>
        /// The public entry for the support check. Its answer covers all three tables, not only
        /// deviceTable: a name listed only as scan-only or print-and-scan also returns true. Null
        /// or empty input returns false rather than throwing.
        /// </summary>
        public bool IsInDeviceTable(string modelName)
        {
            // Forwards the name unchanged. All normalization, the table order and the null
            // handling happen inside Supports and its helpers.
            return Supports(modelName);
        }
    }
}
