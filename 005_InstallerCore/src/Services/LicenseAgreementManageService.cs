/*
 * Sends a user's consent result for a license agreement to a remote management service. SendAsync
 * uses GetAgreementID to pick the document ID for the current UI culture from the EULA, PP and ICC
 * tables. It then runs a transfer-permit check, and only when the reply's EULAtoJapan flag passes
 * does it build connection settings and a ClientInfo record for LAMgmt. Exceptions inside
 * SendAsync are logged and returned as false, and useTestServer picks test or production for both
 * remote calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Installer.Common.Log;
using LAMgmtLib;

namespace Installer.Core.Services
{
    /// <summary>
    /// Selects which of the three document tables GetAgreementID reads.
    /// </summary>
    public enum AgreementType
    {
        EULA,
        PP,
        ICC,
    }

    /// <summary>
    /// License Agreement Management Service
    /// </summary>
    public class LicenseAgreementManageService
    {
        private const string APPLICATION_ID = "PS_MAC_COMMON_INSTALLER";

        /// <summary>
        /// Resolves the ID in three tries: the full culture name upper-cased, then the two-letter
        /// language, then EN-US. For de-AT, DE-AT is absent, so DE is used; for pl-PL, neither
        /// PL-PL nor PL exists, so EN-US is returned. An undefined type leaves the result empty,
        /// which SendAsync treats as failure.
        /// </summary>
        private string GetAgreementID(AgreementType type, CultureInfo culture)
        {
            string id = string.Empty;
            // Upper-cased because the table keys look like PT-BR, while culture names look like
            // pt-BR.
            var key = culture.ToString().ToUpperInvariant();
            var towleterKey = culture.TwoLetterISOLanguageName.ToUpperInvariant();
            switch (type)
            {
                case AgreementType.EULA:
                    if (EULA.ContainsKey(key))
                    {
                        id = EULA[key];
                    }
                    else if (EULA.ContainsKey(towleterKey))
                    {
                        id = EULA[towleterKey];
                    }
                    else
                    {
                        // Every table has an EN-US entry, so this last lookup finds a value.
                        id = EULA["EN-US"];
                    }

                    break;
                case AgreementType.PP:
                    if (PP.ContainsKey(key))
                    {
                        id = PP[key];
                    }
                    else if (PP.ContainsKey(towleterKey))
                    {
                        id = PP[towleterKey];
                    }
                    else
                    {
                        id = PP["EN-US"];
                    }

                    break;
                case AgreementType.ICC:
                    if (ICC.ContainsKey(key))
                    {
                        id = ICC[key];
                    }
                    else if (ICC.ContainsKey(towleterKey))
                    {
                        id = ICC[towleterKey];
                    }
                    else
                    {
                        id = ICC["EN-US"];
                    }

                    break;
                default:
                    // Reached only for a value outside the enum, such as a cast integer; the log
                    // write is waited on synchronously.
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, $"Invalid agreement type: {type}").Wait();
                    break;
            }

            return id;
        }

        /// <summary>
        /// OK is the only value recorded as consent; NG and INVALID both send a false consent flag.
        /// </summary>
        public enum LMSResult
        {
            INVALID = -1,
            OK,
            NG,
        }

        /// <summary>
        /// useTestServer defaults to true, so a production call must pass false.
        /// </summary>
        public async Task<bool> SendAsync(string clientID, string clientBranchID, AgreementType type, LMSResult lmsResult, DateTime consentDate,
            string modelName, bool useTestServer = true)
        {
            try
            {
                // The document follows CurrentUICulture, but the region below comes from
                // CurrentCulture, so the two can differ.
                string documentID = this.GetAgreementID(type, CultureInfo.CurrentUICulture);
                if (documentID == string.Empty)
                {
                    return false;
                }

                await LogOutput.LogWriteAsync(
                    LogOutput.Event.Begin,
                    $"In SendAsync [{clientID} - {clientBranchID} - {documentID} - {lmsResult} - {consentDate} - {modelName}- {APPLICATION_ID}]").ConfigureAwait(false);

                // The transfer check must pass before any consent data is sent; its test flag
                // follows useTestServer.
                TransferPermitChecker transferPermitChecker = new TransferPermitChecker();
                transferPermitChecker.UseTestServer = useTestServer;
                // RegionInfo throws if this LCID has no region, and the catch then returns false.
                RegionInfo reg = new RegionInfo(CultureInfo.CurrentCulture.LCID);
                var result = await transferPermitChecker
                    .GetAsync(reg.TwoLetterISORegionName, "https://check-transfer.vendor.example/api/ActCheckTransfer", "<TRANSFER_CHECK_API_KEY>",
                        3).ConfigureAwait(false);
                // Only the JSON text in Item1 is used. Null or malformed JSON throws and ends in
                // the catch.
                string jsonResult = result.Item1;
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonResult)))
                {
                    var jsonSerializer = new DataContractJsonSerializer(typeof(TransferPermitCheckerResult));
                    var resultObj = jsonSerializer.ReadObject(stream) as TransferPermitCheckerResult;
                    // A missing reply, flag object or flag value counts as "false". The test is a
                    // case-sensitive substring match: "false" stops here, "true" goes on, and so
                    // does "False".
                    if ((resultObj?.TransferPermitFlg?.EULAtoJapan ?? "false").Contains("false"))
                    {
                        await LogOutput.LogWriteAsync(LogOutput.Event.End, "Out SendAsync [EULAtoJapan : " + resultObj?.TransferPermitFlg?.EULAtoJapan).ConfigureAwait(false);
                        return false;
                    }
                }

                // The test and production settings differ only in scope and key; both use this
                // machine's name as the device ID.
                var setteings_test = new Parameters()
                {
                    GlobalDeviceEndpoint = "global.azure-devices-provisioning.net",
                    Id = Environment.MachineName,
                    IdScope = "<ID_SCOPE_1>",
                    PrimaryKey = "<PRIMARY_KEY_1>",
                };
                var setteings_prod = new Parameters()
                {
                    GlobalDeviceEndpoint = "global.azure-devices-provisioning.net",
                    Id = Environment.MachineName,
                    IdScope = "<ID_SCOPE_2>",
                    PrimaryKey = "<PRIMARY_KEY_2>",
                };

                // The same flag picks the settings, so both remote calls go to one environment.
                var lams = new LAMgmt(useTestServer ? setteings_test : setteings_prod, new Logger());
                // consentDate goes into the UTC field unchanged, with no conversion here, and
                // modelName becomes the product series name.
                var ci = new ClientInfo
                {
                    CLIENT_ID = clientID,
                    CLIENT_BRANCH_ID = clientBranchID,
                    CONSENT_DOCUMENT_ID = documentID,
                    CONSENT_RESULT_FLG = lmsResult == LMSResult.OK,
                    CONSENT_UTC_DATE = consentDate,
                    PRODUCT_SERIES_NAME = modelName,
                    APPLICATION_ID = APPLICATION_ID,
                };
                // The result is the library's sent flag; res is only logged.
                var (sent, res) = await lams.SendAsync(ci).ConfigureAwait(false);
                await LogOutput.LogWriteAsync(LogOutput.Event.Begin, $"Out SendAsync [{sent} - {res.Status} {res.ErrorCode}{res.ErrorMessage}").ConfigureAwait(false);
                return sent;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the check, parsing or sending is logged and
                // reported as false.
                await LogOutput.LogWriteAsync(LogOutput.Event.Exception, $"Out SendAsync with Fail [{ex}]").ConfigureAwait(false);
                return false;
            }
        }

        /// <summary>
        /// Keys are upper-cased culture names or bare two-letter languages. With no bare ZH key, a
        /// culture name such as zh-Hans-CN falls back to EN-US.
        /// </summary>
        private Dictionary<string, string> EULA = new Dictionary<string, string>
        {
            { "PT-BR", "BILET0033-001-00PT-BR" },
            { "ZH-CN", "BILET0033-001-00ZH-CN" },
            { "DE", "BILET0033-001-00DE-DE" },
            { "DA", "BILET0033-001-00DA-DK" },
            { "ES", "BILET0033-001-00ES-ES" },
            { "FI", "BILET0033-001-00FI-FI" },
            { "FR", "BILET0033-001-00FR-FR" },
            { "EN-GB", "BILET0033-001-00EN-GB" },
            { "IT", "BILET0033-001-00IT-IT" },
            { "JA", "BILET0033-001-00JA-JP" },
            { "KO", "BILET0033-001-00KO-KR" },
            { "NL", "BILET0033-001-00NL-NL" },
            { "NO", "BILET0033-001-00NO-NO" },
            { "PT-PT", "BILET0033-001-00PT-PT" },
            { "RU", "BILET0033-001-00RU-RU" },
            { "SV", "BILET0033-001-00SV-SE" },
            { "ZH-TW", "BILET0033-001-00ZH-TW" },
            { "EN-US", "BILET0033-001-00EN-US" },
        };

        /// <summary>
        /// Same keys as EULA, so a culture resolves the same way for both.
        /// </summary>
        private Dictionary<string, string> PP = new Dictionary<string, string>
        {
            { "PT-BR", "BILPP0064-001-00PT-BR" },
            { "ZH-CN", "BILPP0064-001-00ZH-CN" },
            { "DE", "BILPP0064-001-00DE-DE" },
            { "DA", "BILPP0064-001-00DA-DK" },
            { "ES", "BILPP0064-001-00ES-ES" },
            { "FI", "BILPP0064-001-00FI-FI" },
            { "FR", "BILPP0064-001-00FR-FR" },
            { "EN-GB", "BILPP0064-001-00EN-GB" },
            { "IT", "BILPP0064-001-00IT-IT" },
            { "JA", "BILPP0064-001-00JA-JP" },
            { "KO", "BILPP0064-001-00KO-KR" },
            { "NL", "BILPP0064-001-00NL-NL" },
            { "NO", "BILPP0064-001-00NO-NO" },
            { "PT-PT", "BILPP0064-001-00PT-PT" },
            { "RU", "BILPP0064-001-00RU-RU" },
            { "SV", "BILPP0064-001-00SV-SE" },
            { "ZH-TW", "BILPP0064-001-00ZH-TW" },
            { "EN-US", "BILPP0064-001-00EN-US" },
        };

        /// <summary>
        /// Only FR and EN-US: fr-CA reaches FR through its language, and every non-French culture
        /// gets EN-US.
        /// </summary>
        private Dictionary<string, string> ICC = new Dictionary<string, string>
        {
            { "FR", "BILPP0065-001-00FR-CA" },
            { "EN-US", "BILPP0065-001-00EN-US" }
        };

        /// <summary>
        /// Shape of the JSON reply. DataMember names must match the reply keys exactly, and only
        /// TransferPermitFlg is read.
        /// </summary>
        [DataContract]
        class TransferPermitCheckerResult
        {
            [DataMember(Name = "TransferPermitFlg")]
            public TransferPermitFlg TransferPermitFlg { get; set; }

            [DataMember(Name = "JudgeCountryMethod")]
            public string JudgeCountryMethod { get; set; }

            [DataMember(Name = "Version")]
            public string Version { get; set; }

            [DataMember(Name = "UserCountry")]
            public string UserCountry { get; set; }
        }

        /// <summary>
        /// EULAtoJapan is kept as a string, which is why the check uses text matching.
        /// </summary>
        [DataContract]
        class TransferPermitFlg
        {
            [DataMember(Name = "EULAtoJapan")]
            public string EULAtoJapan { get; set; }
        }

        /// <summary>
        /// Forwards library debug text to the installer log, blocking on each write.
        /// </summary>
        private class Logger
            : LAMgmtLib.ILogger
        {
            public void Write(String dbgMessage)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Debug, "In LAMgmt Lib [" + dbgMessage + "]").Wait();
            }
        }
    }
}
