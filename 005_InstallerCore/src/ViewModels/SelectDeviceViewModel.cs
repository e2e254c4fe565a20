/*
 * Drives a screen where the user types a device name, sees matching names and moves on with the
 * chosen one. GetTargetDeviceDataAsync builds the selectable names and a name-to-model map from a
 * local model XML filtered by series, then merges in product names from an update server; server
 * result codes lead to alerts that exit or retry. Each assignment to DeviceName refilters
 * MatchedDeviceNameList against SourceDeviceList and enables Next only on an exact name.
 * NextCommand turns the chosen name's models, looked up through DeviceMapForSearch, into IDs from
 * ApplicationService.Instance.DeviceInfoList, which GetTargetDeviceDataAsync fills, and navigates
 * with them. TriggerPermissionAsync sends one UDP datagram and swallows every error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Models;
using Installer.Core.Services;
using Strings = Installer.Resources.Strings.Resources;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using static Installer.Common.Log.LogOutput;
using Event = Installer.Common.Log.LogOutput.Event;

namespace Installer.Core.ViewModels
{
    public class SelectDeviceViewModel : BaseMvxViewModel
    {
        private readonly IMvxMessenger messenger;
        /// <summary>
        /// Field initializers resolve these services when the view model is constructed, so they
        /// must already be registered in the MvvmCross container.
        /// </summary>
        private readonly IAlertService alertService = Mvx.IoCProvider.Resolve<IAlertService>();
        private readonly ICircleIndicatorService circleIndicatorService = Mvx.IoCProvider.Resolve<ICircleIndicatorService>();
        private readonly IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();
        /// <summary>
        /// These are the names offered for search; DeviceName enables Next only for an exact,
        /// case-sensitive entry in this list.
        /// </summary>
        public List<string> SourceDeviceList { get; set; } = new List<string>();
        /// <summary>
        /// Maps a displayed device name to its model names; for a name missing here, NextCommand
        /// returns without navigating.
        /// </summary>
        public Dictionary<string, List<string>> DeviceMapForSearch = new Dictionary<string, List<string>>();
        /// <summary>
        /// FilteringDevice uses this list as a quick test. A prefix added here without its own
        /// branch there leaves both the prefix and the rest empty, so the pattern matches every
        /// name.
        /// </summary>
        public List<string> Prefixes = new List<string> { "MFC", "DCP", "HL" };
        /// <summary>
        /// NextCommand runs this just before it navigates.
        /// </summary>
        public Action StopKeyDownAction { get; set; }

        public SelectDeviceViewModel(IMvxMessenger messenger)
        {
            this.messenger = messenger;
        }
        /// <summary>
        /// The format slots are country, language and OS string, which GetDeviceInfoFromServerAsync
        /// fills in.
        /// </summary>
        public const string EZSETUP_URL = "https://update.vendor.example/device/redirect.aspx?country={0}&lang={1}&os={2}&redirecttype=7";
        public const string EZSETUP_URL_QAS = "http://qas.update.vendor.example/device/redirect.aspx?country={0}&lang={1}&os={2}&redirecttype=7";

        public const string MFC = "MFC";
        public const string DCP = "DCP";
        public const string HL = "HL";
        private bool isEnabled;
        public bool IsEnabled
        {
            get => isEnabled;

            set
            {
                // The setter raises PropertyChanged even when the value has not changed.
                if (isEnabled != value)
                {
                    isEnabled = value;
                }
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        private InstallerMvxCommand cancelCommand;
        public InstallerMvxCommand CancelCommand =>
            cancelCommand ??= new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.BUTTON_CLICK);
                await GetInstance().WriteAsync(Event.TraceCommand, nameof(Event.TraceCommand));
                // Ends the process with exit code 0 right after logging, so nothing after this
                // runs.
                Environment.Exit(0);
            });

        private InstallerMvxCommand nextCommand;
        public InstallerMvxCommand NextCommand =>
            nextCommand ??= new InstallerMvxCommand(async () =>
            {
                await GetInstance().WriteAsync(Event.TraceCommand, nameof(Event.TraceCommand));
                var devInfoList = new List<DeviceInformation>();

                // An unknown name, such as typed text not in the map, leaves the command doing
                // nothing.
                if (!DeviceMapForSearch.ContainsKey(DeviceName))
                {
                    return;
                }

                // For each model name, the first DeviceInfoList entry with that ModelName is
                // taken, and names with no entry are skipped. For a map entry [A, B] whose entries
                // have IDs 7 and 9, the navigation parameter becomes "7,9".
                DeviceMapForSearch[DeviceName].ForEach(dev =>
                {
                    var m = Services.ApplicationService.Instance.DeviceInfoList.Where(x => x.ModelName == dev).FirstOrDefault();
                    if (m != null)
                    {
                        devInfoList.Add(m);
                    }
                });

                StopKeyDownAction?.Invoke();
                LogTimeOnScreen(ScreenResult.NEXT_BUTTON_CLICK);
                logService.LogSelectedDeviceInfo(DeviceName);
                // これ以降はロギングを行わない
                await this.ShowViewModel(typeof(ChooseDeviceViewModel), new { TargetDeviceID = string.Join(",", devInfoList.Select(x => x.ID)) });
            });

        private InstallerMvxCommand showHowToFindWindowCommand;
        public InstallerMvxCommand ShowHowToFindWindowCommand =>
            showHowToFindWindowCommand ??= new InstallerMvxCommand(async () =>
            {
                await GetInstance().WriteAsync(Event.TraceCommand, nameof(Event.TraceCommand));
                await this.ShowViewModel(typeof(HowToFindModelNameViewModel), null);
            });

        private string _deviceName = string.Empty;
        public string DeviceName
        {
            get => _deviceName;
            set
            {
                // PropertyChanged is raised only on a real change, but the filtering and the
                // IsEnabled update below run on every assignment.
                if (_deviceName != value)
                {
                    _deviceName = value;
                    RaisePropertyChanged(() => DeviceName);
                }
                // エンターキー押下を実現するため箇所を移動
                FilteringDevice(value);
                // This writes the field rather than the IsEnabled property and then raises the
                // notification itself. The check is case-sensitive, so "mfc-j995dw" does not
                // enable Next even when "MFC-J995DW" is listed.
                isEnabled = SourceDeviceList.Contains(_deviceName);
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        private ObservableCollection<string> matchedDeviceNameList = new ObservableCollection<string>();
        public ObservableCollection<string> MatchedDeviceNameList
        {
            get => matchedDeviceNameList;
            set
            {
                // Replacing the collection raises MatchedDeviceNameList, so bound views pick up
                // the new instance.
                matchedDeviceNameList = value;
                RaisePropertyChanged(() => MatchedDeviceNameList);
            }
        }

        public void FilteringDevice(string key)
        {
            // Clears the current instance in place; for a null or empty key, this emptied
            // collection is what stays bound.
            MatchedDeviceNameList.Clear();
            if (String.IsNullOrEmpty(key))
            {
                return;
            }

            // プレフィックス（要求仕様ではプレフィックスの指定は大/小文字区別なしに動作すること）
            if (Prefixes.Any(key.ToUpper().StartsWith))
            {
                string prefix = string.Empty;
                string remainingPart = string.Empty;
                var upperKey = key.ToUpper();
                // The three prefixes share no common start, so at most one of these branches runs.
                // The rest of the key is taken after the prefix's length: 3 characters for MFC and
                // DCP, 2 for HL.
                if (upperKey.StartsWith(MFC))
                {
                    prefix = MFC;
                    // Escaping makes characters such as "." or "+" in the typed rest match
                    // literally.
                    remainingPart = Regex.Escape(upperKey.Substring(3, upperKey.Length - 3));
                }
                if (upperKey.StartsWith(DCP))
                {
                    prefix = DCP;
                    remainingPart = Regex.Escape(upperKey.Substring(3, upperKey.Length - 3));
                }
                if (upperKey.StartsWith(HL))
                {
                    prefix = HL;
                    remainingPart = Regex.Escape(upperKey.Substring(2, upperKey.Length - 2));
                }
                // The prefix may repeat and be followed by any hyphens, and the escaped rest may
                // appear anywhere after it. For "mfc-j" the pattern is ^(MFC)+(-)*(.*\-J.*)$,
                // matching "MFC-J995DW". Results keep their original case.
                var parttern = $"^({prefix})+(-)*(.*{remainingPart}.*)$";
                // Names are upper-cased before matching so that the search ignores case. Typing
                // just "hl" leaves the rest empty, which lists every name that begins with HL.
                MatchedDeviceNameList = new ObservableCollection<string>(SourceDeviceList.Where(dev => Regex.IsMatch(dev.ToUpper(), parttern)));
                return;
            }
            // Without a known prefix, any name that contains the key, compared case-insensitively
            // under the current culture, matches; for example, "995" finds "MFC-J995DW".
            MatchedDeviceNameList = new ObservableCollection<string>(SourceDeviceList.Where(dev => dev.Contains(key, StringComparison.CurrentCultureIgnoreCase)));
        }

        public async Task<(string, List<string>)> GetDeviceInfoFromServerAsync()
        {
            try
            {
                var localeServ = Mvx.IoCProvider.Resolve<ILocaleService>();
                // A major version above 10 gives "M" plus the major number only, so 11 gives
                // "M11". Otherwise major and minor are joined by an underscore, so 10.0 gives
                // "M10_0".
                var osVersion = $"M{(Environment.OSVersion.Version.Major > 10 ? $"{Environment.OSVersion.Version.Major}" : $"{Environment.OSVersion.Version.Major}_{Environment.OSVersion.Version.Minor}")}";
                var language = localeServ.GetLanguageCode();
                var country = localeServ.GetCountryCode();
                // The test server URL is used only when EZServerConfig is exactly "Qas", case
                // included.
                var urlPath = Services.ApplicationService.Instance.ExternalSettings.EZServerConfig == "Qas" ?
                        EZSETUP_URL_QAS : EZSETUP_URL;
                var url = string.Format(urlPath, country, language, osVersion);

                // Automatic redirects are turned off so that the loop below follows them itself.
                HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = false };
                using var client = new HttpClient(handler);
                client.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue
                {
                    NoCache = true,
                    NoStore = true
                };
                client.DefaultRequestHeaders.Pragma.ParseAdd("no-cache");
                // The timeout applies to each request, including each redirect hop.
                client.Timeout = TimeSpan.FromSeconds(60);
                var response = await client.GetAsync(url);
                var httpStatusCode = (int)response.StatusCode;

                // Follows at most 5 redirects with status 301, 302, 307 or 308. A response that is
                // still a redirect after that is not a success and takes the error branch below.
                for (int redirectCount = 0, maxRedirects = 5; (httpStatusCode == 301 || httpStatusCode == 302 || httpStatusCode == 307 || httpStatusCode == 308) && redirectCount < maxRedirects; redirectCount++)
                {
                    var location = response.Headers.Location;
                    // A redirect without a Location header ends the loop and is then treated as a
                    // failure.
                    if (location == null)
                    {
                        break;
                    }
                    response = await client.GetAsync(location);
                    httpStatusCode = (int)response.StatusCode;
                }

                if (!response.IsSuccessStatusCode)
                {
                    GetInstance().WriteAsync(Event.RuntimeError, $"GetDeviceInfoFromServerAsync failed. HttpStatusCode:{response.StatusCode}").Wait();
                    logService.LogServerCommunicatedResult(EventResult.ERROR, url, response.StatusCode.ToString());
                    // The empty result is not "0", so GetTargetDeviceDataAsync shows its
                    // retry-or-close alert.
                    return (string.Empty, new List<string>());
                }

                var content = await response.Content.ReadAsStringAsync();
                var doc = XDocument.Parse(content);
                // The result is the text of the Result child of the root ProductInfo element, or
                // empty when either element is missing.
                var result = doc.Element("ProductInfo")?.Element("Result")?.Value ?? string.Empty;
                // Every Product element at any depth contributes its trimmed Name, with duplicates
                // removed in first-seen order. A Product without a Name throws, and control ends
                // in the catch below.
                var productList = doc.Descendants()
                                    .Where(x => x.Name == "Product")
                                    .Select(x => x.Element("Name").Value.Trim())
                                    .Distinct()
                                    .ToList();
                logService.LogServerCommunicatedResult(EventResult.NORMAL, url, response.StatusCode.ToString(), productList.Count);
                return (result, productList);
            }
            catch (Exception ex)
            {
                GetInstance().WriteAsync(Event.SystemError, $"{ex}", ex).Wait();
                logService.LogErrorInfo(ErrorCode.ServerCommunicationFailed, ex.Message, "-");
            }
            // Every exception is logged and turned into the same empty pair as an HTTP failure.
            return (string.Empty, new List<string>());

        }

        public async Task<(List<string>, Dictionary<string, List<string>>)> GetTargetDeviceDataAsync()
        {
            // These defaults are returned as they stand if an exception cuts the method short.
            var targetDevice = new List<string>();
            var deviceMap = new Dictionary<string, List<string>>();
            var result = string.Empty;
            var remoteDeviceList = new List<string>();
            try
            {
                circleIndicatorService.ShowCircleIndicator(this);
                var deviceInfoList = XmlParserService.ReadXml("Contents/Resources/ModelInfo.xml");
                // The local model list is stored globally because NextCommand resolves model names
                // to IDs from it.
                ApplicationService.Instance.DeviceInfoList = deviceInfoList;
                // An empty list is logged as an error, but processing continues with empty data.
                logService.LogXmlFileReadResult(deviceInfoList.Any() ? EventResult.NORMAL : EventResult.ERROR, deviceInfoList.Count);
                // Only entries whose series passes IsMini19Earlier feed the selectable names and
                // the map. For example, two entries with DeviceName "X" and models "A" and "B"
                // give the name "X" once and the map entry X → [A, B].
                targetDevice = deviceInfoList.Where(x => IsMini19Earlier(x.Series))
                    .Select(x => x.DeviceName)
                    .Distinct()
                    .ToList();
                deviceMap = deviceInfoList.Where(x => IsMini19Earlier(x.Series))
                                .GroupBy(x => x.DeviceName)
                                .ToDictionary(x => x.Key, y => y.Select(x => x.ModelName).ToList());

                // The server call is guarded on its own so that the indicator below is still
                // closed if it throws; the result then stays empty.
                try
                {
                    (result, remoteDeviceList) = await GetDeviceInfoFromServerAsync();
                }
                catch (Exception ex)
                {
                    GetInstance().WriteAsync(Event.SystemError, $"{ex}", ex).Wait();
                }

                circleIndicatorService.CloseCircleIndicator(messenger);

                // Only "0" counts as success; the empty result of a failed call falls into the
                // default branch.
                if (result != "0")
                {
                    // サーバエラー
                    switch (result)
                    {
                        case "0200":
                            // The Close button ends the process. The pair returned here is the
                            // local data, with no server names merged in.
                            mainThreadService.InvokeOnMainThreadSynchronously(() => alertService.ShowAlert(Strings.UNSUPPORTED_OS_VIEW_TITLE, Strings.UNSUPPORTED_OS_GUIDANCE_MESSAGE, new[] { new AlertButton(Strings.BTN_CLOSE) { Action = () => Environment.Exit(0) } }));
                            return (targetDevice, deviceMap);
                        case "1010":
                            mainThreadService.InvokeOnMainThreadSynchronously(() => alertService.ShowAlert(Strings.UNSUPPORTED_REGION_VIEW_TITLE, Strings.UNSUPPORTED_REGION_GUIDANCE_MESSAGE, new[] { new AlertButton(Strings.BTN_CLOSE) { Action = () => Environment.Exit(0) } }));
                            return (targetDevice, deviceMap);
                        default:
                            // This task completes only after a Retry run finishes, so the method
                            // waits for the user; choosing Close exits the process instead.
                            var tcs = new TaskCompletionSource();
                            mainThreadService.InvokeOnMainThreadSynchronously(() => alertService.ShowAlert(Strings.FAILED_TO_CONNECT_SERVER_VIEW_TITLE, Strings.CHECK_UPDATE_SERVER_CONNECTION_GUIDANCE_MESSAGE, new[] { new AlertButton(Strings.BTN_RETRY) {
                                Action = () =>
                                {
                                    // Retry reruns this whole method, including the indicator, the
                                    // XML read and the server call, and its output replaces the
                                    // local data that this call returns.
                                    mainThreadService.InvokeOnMainThreadSynchronously(async () =>
                                    {
                                        (targetDevice, deviceMap) = await GetTargetDeviceDataAsync();
                                        tcs.SetResult();
                                    });
                                } },
                                new AlertButton(Strings.BTN_CLOSE) { Action = () => Environment.Exit(0) } }));
                            await tcs.Task;
                            return (targetDevice, deviceMap);
                    }
                }

                // Merges the server names into the local data. An exact DeviceName match maps to
                // all of its models; otherwise, a local name that the server name starts with maps
                // to that entry's model only.
                foreach (var dev in remoteDeviceList)
                {
                    // サーバから取得したデータのエスケープ文字をもとに戻す
                    var targetKey = dev.Replace("&#47;", "/");
                    // This lookup checks every local entry, not only those that pass the series
                    // filter.
                    var models = deviceInfoList.Where(x => x.DeviceName == targetKey).Select(x => x.ModelName).ToList();
                    // 完全一致を試す。
                    if (models.Any())
                    {
                        // A server name that duplicates a local key is skipped, keeping the local
                        // entry.
                        if (deviceMap.TryAdd(targetKey, models))
                        {
                            targetDevice.Add(targetKey);
                        }
                        continue;
                    }

                    // 前方一致探す。
                    var matchModel = deviceInfoList.Where(x => targetKey.StartsWith(x.DeviceName)).Select(x => x.ModelName).FirstOrDefault();
                    // For example, a server name "ABC-100X" with a local name "ABC-100" maps to
                    // the first such entry's model only.
                    if (matchModel != null)
                    {
                        targetDevice.Add(targetKey);
                        // Add throws on a key already in the map, which ends the loop in the outer
                        // catch with whatever was merged so far.
                        deviceMap.Add(targetKey, new List<string> { matchModel });
                    }
                }
            }
            catch (Exception ex)
            {
                GetInstance().WriteAsync(Event.SystemError, $"{ex}", ex).Wait();
            }
            // After any exception is logged, the lists built so far are returned.
            return (targetDevice, deviceMap);
        }

        private bool IsMini19Earlier(string series)
        {
            // A null or empty series never passes.
            if (string.IsNullOrEmpty(series))
            {
                return false;
            }
            // Compares exactly and case-sensitively against the fixed set below; any other series
            // is left out of the selectable names and the map.
            return series == "DL" ||
                series == "DLL" ||
                series == "BC4" ||
                series == "ELL" ||
                series == "ECL" ||
                series == "DSLe2"||
                series== "BHBM17" ||
                series== "BH17_X" ||
                series== "BH17_HT"||
                series== "BHmini17_Low" ||
                series== "BHmini17_HT_Low"||
                series== "BHmini17_Step" ||
                series== "BHmini17_HT_Step";
        }

        /// <summary>
        /// UDPブロードキャストを送信して、ローカルネットワークへのアクセス許可を求めるメッセージを発生させる
        /// </summary>
        /// <returns></returns>
        public async Task TriggerPermissionAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // Disposing the client closes the socket once the send completes or fails.
                using (var udpClient = new UdpClient())
                {
                    // Broadcast must be enabled on the socket, or a send to the broadcast address
                    // fails.
                    udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                    udpClient.Client.SendTimeout = 500;
                    udpClient.Client.ReceiveTimeout = 500;

                    var data = new byte[1]; // 1バイトだけのデータ
                    // The discovery address of the external setting file, when set, takes the
                    // place of the broadcast address.
                    var address = ApplicationService.Instance.ExternalSettings?.DiscoveryAddress;
                    // IPAddress.Parse throws on a malformed address, and like every error here,
                    // the empty catch swallows it.
                    var remoteEndPoint = new IPEndPoint(string.IsNullOrEmpty(address) ? IPAddress.Broadcast : IPAddress.Parse(address), 9);

                    // WaitAsync throws after one second or on cancellation, and the catch swallows
                    // that too, so the method never faults.
                    await udpClient.SendAsync(data, data.Length, remoteEndPoint).WaitAsync(TimeSpan.FromMilliseconds(1000), cancellationToken);
                }
            }
            catch (Exception) { }
        }
    }
}
