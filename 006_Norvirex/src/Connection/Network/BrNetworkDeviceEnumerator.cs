using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvirex.Common.Device;
using Norvirex.Common.DeviceControl;
using static Norvirex.Common.DeviceControl.BrOID;

using Norvirex.IO;


namespace Norvirex.Connection.Network
{
	/// <summary>
	/// Network device enumerator class is a enumerator for devices supporting proprietary SNMP access.
	/// </summary>
	public class BrNetworkDeviceEnumerator
	{
		/// <summary>
		/// Constant value of SNMP port.
		/// </summary>
		private const int PORT_SNMP = 161;
		/// <summary>
		/// Constant value of interval time at start to  enumerate another network address.
		/// </summary>
		private const int TASK_WAIT_TIME = 1000;
		/// <summary>
		/// Constant value for Sochekt wait time for sending SNMP request packet.
		/// </summary>
		private const int RECEIVE_WAIT_TIME = 10000;

		private int _receive_wait_time = RECEIVE_WAIT_TIME;

		/// <summary>
		/// RequestID increment for each request message.
		/// </summary>
		private int _requestID;
		/// <summary>
		/// Delegates to receive found device one by one.
		/// </summary>
		/// <param name="deviceInfo">BrNetworkDeviceInfo object </param>
		public delegate void BrNetworkDeviceFoundCallback(BrNetworkDeviceInfo deviceInfo);

		/// <summary>
		/// Object to set delegate to receive found device information.
		/// </summary>
		private BrNetworkDeviceFoundCallback _callback;

		/// <summary>
		/// List of MIB for printer enginetype.
		/// </summary>
		private OID_PrintEngineType _oidPrintEngineType = new OID_PrintEngineType();
		/// <summary>
		/// List of MIB for scan support.
		/// </summary>
		private OID_ScanSupport _oidScanSupport = new OID_ScanSupport();
		/// <summary>
		/// List of MIB for fax support.
		/// </summary>
		private OID_FaxSupport _oidFaxSupport = new OID_FaxSupport();
		/// <summary>
		/// List of MIB for Phoenix support.
		/// </summary>
		private OID_PhoenixSupport _oidPhoenixSupport = new OID_PhoenixSupport();
		/// <summary>
		/// List of MIB for Phoenix version.
		/// </summary>
		private OID_PhoenixVersion _oidPhoenixVersion = new OID_PhoenixVersion();
		/// <summary>
		/// List of MIB for Phoenix capability type information.
		/// </summary>
		private OID_PhoenixCapabilityType _oidPhoenixCapabilityType = new OID_PhoenixCapabilityType();
		/// <summary>
		/// List of MIB for Phoenix capability status information.
		/// </summary>
		private OID_PhoenixCapabilityStatus _oidPhoenixCapabilityStatus = new OID_PhoenixCapabilityStatus();
		/// <summary>
		/// List of MIB for DNS node name information.
		/// </summary>
		private OID_NodeName _oidNodeName = new OID_NodeName();
		/// <summary>
		/// List of MIB for printer location information.
		/// </summary>
		private OID_Location _oidLocation = new OID_Location();
		/// <summary>
		/// List of MIB for vendor name information.
		/// </summary>
		private OID_VendorName _oidVendorName = new OID_VendorName();
		/// <summary>
		/// List of MIB for LAN Mac address information.
		/// </summary>
		private OID_LanMac _oidLanMac = new OID_LanMac();
		/// <summary>
		/// List of MIB for WLAM Mac address information.
		/// </summary>
		private OID_WlanMac _oidWlanMac = new OID_WlanMac();
		/// <summary>
		/// List of MIB for WiFi Direct Mac address information.
		/// </summary>
		private OID_WidiMac _oidWidiMac = new OID_WidiMac();
		/// <summary>
		/// List of MIB for Device ID information.
		/// </summary>
		private OID_DeviceID _oidDeviceID = new OID_DeviceID();
		/// <summary>
		/// List of MIP for workflow support.
		/// </summary>
		private OID_PCAppWorkflowSupport _oidWorkflowSupport = new OID_PCAppWorkflowSupport();
		/// <summary>
		/// List of MIP for BOC Workbench support.
		/// </summary>
		private OID_BOCSupport _oidBOCSupport = new OID_BOCSupport();
		/// <summary>
		/// List of MIP for BOC Active Interface.
		/// </summary>
		private OID_BrMultiIfActiveIf _oidBrMultiIfActiveIf = new OID_BrMultiIfActiveIf();
		/// <summary>
		/// List of MIP for button registration support service.
		/// </summary>
		private OID_ButtonRegistrationSupport _oidButtonRegistrationSupport = new OID_ButtonRegistrationSupport();
		/// <summary>
		/// List of MIB for supporting IPS
		/// </summary>
		private OID_SupportIPS _oidSupportIPS = new OID_SupportIPS();
		/// <summary>
		/// Geta device's  legacy device panel type 
		/// </summary>
		private OID_BrBolAuthPanelType _oidBrBolAuthPanelType = new OID_BrBolAuthPanelType();

		/// <summary>
		/// Constructor for BrNetworkDeviceEnumerator instance
		/// </summary>
		/// <param name="searchAddresses">List of network address to search (IP address is currently supposed).PcAddresses</param>
		/// <param name="callback">Delegate to receive information of a found device.</param>
		/// <param name="alwaysIncludeBroadcast">indiate it is always serching info from broadcast or not.</param>
		public BrNetworkDeviceEnumerator(System.Collections.Generic.List<string>searchAddresses, BrNetworkDeviceFoundCallback callback, bool alwaysIncludeBroadcast = false)
		{
			// Explicit addresses are parsed once here; if none survive parsing, the search falls
			// back to broadcast addresses, so an enumerator always has at least one target.
			_searchAddresses = ParseIPAddresses(searchAddresses,alwaysIncludeBroadcast);
			_callback = callback;
			_discoveredAddresses = new System.Collections.Generic.List<string>();
		}

		/// <summary>
		/// Discovered Devices counter method.
		/// </summary>
		/// <param name="ipAddress">IP address to check discovered devices.</param>
		/// <returns></returns>
		private bool IsAlreadyDiscoveredAddress(string ipAddress)
		{
			// Several per-interface tasks read and write the discovered list at the same time, so
			// every access goes through the same lock.
			bool ret = false;
			lock (_lockObj) {
				ret = _discoveredAddresses.Contains(ipAddress);
			}
			return ret;
		}

		/// <summary>
		/// Record found devices.
		/// </summary>
		/// <param name="ipAddress">IP address to record the found device.</param>
		private void AddAsDiscoveredAddress(string ipAddress)
		{
			lock (_lockObj) {
				_discoveredAddresses.Add(ipAddress);
			}
		}
		/// <summary>
		/// Search IP addresses from device broadcast
		/// </summary>
		/// <param name="addresses">device broadcast list</param>
		/// <param name="includeBroadcast">via broadcasting or not about search</param>
		/// <returns>List of BrIPAddress.</returns>
		private System.Collections.Generic.List<BrIPAddress> ParseIPAddresses(System.Collections.Generic.List<string> addresses, bool includeBroadcast)
		{
			System.Collections.Generic.List<BrIPAddress> ret = new System.Collections.Generic.List<BrIPAddress>();
			if (addresses != null)
			{
				foreach (var s in addresses)
				{
					BrIPAddress ip = null;
					// The limited broadcast and "any" addresses are dropped from the caller's
					// list; the limited broadcast only comes back below as the last-resort
					// fallback.
					if (BrIPAddress.TryParse(s, out ip) &&
						!BrIPAddress.LimitedBroadcast.Equals(ip) &&
						!BrIPAddress.Any.Equals(ip))
					{
						ret.Add(ip);
					}
				}
			}
			// Broadcast targets are added when no usable explicit address remained, or when the
			// caller forces broadcast on top of its own list.
			if (//使用するインターフェースが１つもなくて、かつブロードキャストを含まない場合は、
				ret.Count < 1 ||
				//ブロードキャストを強制的に行う場合は、それをリストに加える
				includeBroadcast)
			{
				// Subnet broadcast addresses are preferred; the limited broadcast is used only
				// when none are reported.
				var addrs = BrIPAddress.BroadcastAddresses;
				if (addrs != null && addrs.Length > 0)
				{
					ret.AddRange(addrs); // ret にブロードキャストアドレスを加える
				}
				else
				{
					// フォールバック : LimitedBroadcast を設定
					ret.Add(BrIPAddress.LimitedBroadcast);
				}
			}
			return ret;
		}

		/// <summary>
		/// Search available device for SNMP receive message 
		/// </summary>
		/// <param name="token">CancellationToken object, which is adjusted by cancel method, the send process for SNMP request packet are canceled.</param>
		/// <returns></returns>
		public virtual async Task EnumerateDevices(CancellationToken token)
		{
			try
			{
				var tasks = new System.Collections.Generic.List<Task>();
				// One task is started per local IPv4 non-loopback address, and each task binds its
				// own socket to that address, so queries go out on every interface.
				foreach (BrIPAddress IPAddress in CreateDns().GetLocalHostAddresses())
				{
					//IPv6アドレス の場合は、処理せずに次へ行く。
					if (!IPAddress.IsInternetwork)
					{
						continue;
					}
					//ループbackの場合は、処理せずに次へ行く。
					if (IPAddress.IsLoopback)
					{
						continue;
					}

					// Each task loops over all search addresses until cancelled; it has no other
					// exit, so callers must cancel the token to end the search.
					var task = Task.Run(async () =>
					{
						// The cancellation callback shuts down and disposes this socket so that a
						// blocking receive is interrupted instead of waiting out the receive
						// timeout.
						using (var socket = CreateUdpSocket())
						{
							// Registers the callback to be called when the token is cancelled.
							token.Register(() =>
							{
								// Cancel the UDP client operations
								try
								{
									if (socket != null)
									{
										socket.Shutdown(BrConnectionDirection.Both);
										socket.Dispose();
									}
								}
								catch { }
							});
							//受信のタイムアウトを設定します。
							socket.SetSocketOption(BrSocketOptionLevel.Socket,BrSocketOptionName.ReceiveTimeout,_receive_wait_time);

							// TTLを設定する。
							socket.SetSocketOption(BrSocketOptionLevel.IP, BrSocketOptionName.IpTimeToLive, 128); //TTLを設定。

							//ブロードキャスト許可
							socket.SetSocketOption(BrSocketOptionLevel.Socket,BrSocketOptionName.Broadcast, 1);

							// ローカルバインド
							socket.Bind(IPAddress.ToString());

							var mibSerialNumber = new OID_SerialNumber().Mib; // シリアルナンバー取得
							// Vendor ID取得
							var mibVendorId = new OID_VendorID().Mib;
							// ステータスディスプレイ取得
							var mibStatusDisplay = new OID_StatusDisplay().Mib;
							// Interface Mac Addr
							var mibInterfaceMacAddress = new OID_InterfaceMacAddress().Mib;
							// Model Name
							var mibModelName = new OID_ModelName().Mib;

							// MIB 設定
							var baseMibs = new System.Collections.Generic.List<BrMIB>();
							// These five objects are requested in one broadcast query; only model
							// name, serial number and interface MAC are read back from the reply,
							// and the rest are filled in by the follow-up queries.
							baseMibs.Add(mibSerialNumber);
							baseMibs.Add(mibVendorId);
							baseMibs.Add(mibStatusDisplay);
							baseMibs.Add(mibInterfaceMacAddress);
							baseMibs.Add(mibModelName);
							while (!token.IsCancellationRequested)
							{
								// The inner receive loop has no break, so the next address is
								// reached only when an exception, such as a failed receive, leaves
								// the loop and is caught below.
								foreach (var IP in _searchAddresses)
								{
									try
									{
										//RequestIDをインクリメントしながらブロードキャストでのパケット送信を繰り返す。
										var snmp = new BrSnmpPacket(_requestID++, baseMibs, 0, "public");
										var buff = snmp.ReadPacket();
										//IPv4で送信してください。
										socket.SendTo(buff, IP.ToString(), PORT_SNMP);

										//受信を繰り返す。
										while (!token.IsCancellationRequested)
										{
											//親でremoteを切って終了できる。
											string remoteHost = BrIPAddress.Any.ToString();
											int remotePort = 0;
											byte[] receive = new byte[1024];
											// The receive buffer holds 1024 bytes; larger replies
											// are not expected for this query.
											int rcvSize = socket.ReceiveFrom(receive, ref remoteHost, ref remotePort);
											//assert rcvsize <= receive.length
											if (rcvSize > 1024)
											{
												return;
											}
											// The sender's address is normalised through parsing
											// so that it matches the form stored in the discovered
											// list.
											string deviceIPAddress = BrIPAddress.Parse(remoteHost).ToString();
											// Replies from devices already reported are ignored.
											// An address is recorded only after its callback has
											// run, so a reply arriving while a device is still
											// being queried is not filtered here.
											if (IsAlreadyDiscoveredAddress(deviceIPAddress))
											{
												continue;
											}
											//数が合っていないバッファを渡してはいけないので、チェックする。
											byte[] recvData = new byte[rcvSize];
											System.Array.Copy(receive, recvData, rcvSize);
											//受領結果を再解釈。
											var received = new BrSnmpPacket(recvData);
											if (received.IsValidPacket() &&
												(SnmpErrorStatus.NoError == received.GetError()))
											{
												var info = new BrNetworkDeviceInfo();
												info.IPAddress = deviceIPAddress;

												var unuseResults = received.GetResults();
												foreach (var kvp in unuseResults)
												{
													if (mibModelName.Equals(kvp.Key))
													{
														var st = kvp.Value as BrAsn1OctetString;
														if (st != null)
														{
															info.ModelName = st.GetStringValue() ?? "";
														}
													}
													else if (mibSerialNumber.Equals(kvp.Key))
													{
														var st = kvp.Value as BrAsn1OctetString;
														if (st != null)
														{
															info.SerialNumber = st.GetStringValue() ?? "";
														}
													}
													else if (mibInterfaceMacAddress.Equals(kvp.Key))
													{
														var octetString = kvp.Value as BrAsn1OctetString;
														if (octetString != null)
														{
															var mac = MakeMACAddressString(octetString.GetValue());
															if (!string.IsNullOrEmpty(mac))
															{
																info.MACAddress = mac;
															}
														}
													}
												}

												// The follow-up SNMP queries are awaited, so this
												// interface does not read further replies until the
												// device has been fully queried.
												await Task.Run(() =>
												{
													ComplementNetworkDeviceInfo(info);
												});
											}
										}
									}
									catch (System.Exception ex)
									{
										// Any failure for one address is swallowed so that the
										// loop continues with the next address.
										ex.Message?.ToString();
									}
									// Passing the token makes the delay throw on cancellation,
									// which ends the task; the outer empty catch absorbs that.
									await Task.Delay(TASK_WAIT_TIME, token);
								} //End abaut address
							} //End while
						} // end udp client:using

					}); // end task
					tasks.Add(task);
				}// End netwrork broadcast
				// The search returns only when every interface task has ended, which in practice
				// means after cancellation.
				await Task.WhenAll(tasks);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Set information over SNMP by specifying a network device 
		/// </summary>
		/// <param name="deviceInfo">BrNetworkDeviceInfo</param>
		private void ComplementNetworkDeviceInfo(BrNetworkDeviceInfo deviceInfo)
		{
			try
			{
				//Continuous communication in a communication session is performed, and BrOID is acquired based on the plurality of MIBs.
				// The query objects are shared fields, so only one device is queried at a time.
				lock (_oidQueryLockObj)
				using (var client = CreateSnmpClient())
				{
					// If the unicast connection fails, the device is silently not reported.
					if (client.Connect(deviceInfo.IPAddress))
					{
						var queryOIDs = new System.Collections.Generic.List<BrOID.MIBQueryObject>()
						{
							_oidNodeName,
							_oidLocation,
							_oidPrintEngineType,
							_oidScanSupport,
							_oidFaxSupport,
							_oidPhoenixSupport,
							_oidPhoenixVersion,
							_oidPhoenixCapabilityType,
							_oidPhoenixCapabilityStatus,
							_oidDeviceID, // MFG
							_oidLanMac,
							_oidWlanMac,
							_oidWidiMac,
							_oidWorkflowSupport,
							_oidBOCSupport,
							_oidBrMultiIfActiveIf,
							_oidButtonRegistrationSupport,
							_oidSupportIPS,
							_oidBrBolAuthPanelType
						};

						// 使用する MIB をセットして、情報取得を行います.
						var oid = CreateBrOID(client);

						// Each query here and below uses a 1000 ms wait and 3 as the final
						// argument.
						oid.EvaluateOIDs(queryOIDs, TASK_WAIT_TIME, 3);
						// Every step below returns early when its object was not evaluated. Fields
						// already set stay on the info object, but the callback at the end is
						// skipped, so a device is reported only when every queried object
						// answered.
						if (!_oidDeviceID.IsEvaluated())
						{
							// MFG が見つからないと.... デバイスID からのベンダー名抽出はすでに値が報告されているデバイスだけに限定する
							// 理由は、Datacontrol などのデバイスがうまく弾けない場合があるため。
							// GENERICのデバイスは、DeviceID が取得できない場合から判断できるため、スルーする
							return;
						}

						//VendorName取得
						var vendor = _oidDeviceID.GetMFG() ?? "";
						// The vendor name object is queried only when the device ID yields no
						// manufacturer; an empty manufacturer with no vendor name still drops the
						// device.
						if (string.IsNullOrEmpty(vendor))
						{
							var queryOIDs2 = new System.Collections.Generic.List<BrOID.MIBQueryObject>() { _oidVendorName };
							oid.EvaluateOIDs(queryOIDs2, TASK_WAIT_TIME, 3);
							if (!_oidVendorName.IsEvaluated())
							{
								// MFG もNAMEも見つからないと....
								// デバイスID からのベンダー名抽出はすでに値が報告されているデバイスだけに限定する
								// 理由は、Datacontrol などのデバイスがうまく弾けない場合があるため。
								// GENERICのデバイスは、DeviceID が取得できない場合から判断できるため、スルーする
								return;
							}
							vendor = _oidVendorName.GetValue() ?? "";
						}
						deviceInfo.VendorName = vendor;

						if (!_oidNodeName.IsEvaluated())
						{
							return;
						}
						deviceInfo.NodeName = _oidNodeName.GetValue() ?? "";

						if (!_oidLocation.IsEvaluated())
						{
							return;
						}
						deviceInfo.Location = _oidLocation.GetValue() ?? "";
						if (!_oidPrintEngineType.IsEvaluated())
						{
							return;
						}
						var printerType = _oidPrintEngineType.GetValue();
						if (printerType.HasValue)
						{
							// A value that maps to UNKNOWN still sets a printer type but marks
							// printing as unsupported; a missing value gives UNDEFINED.
							deviceInfo.PrinterType = (BrPrinterModelType)printerType;
							deviceInfo.PrintSupport = (deviceInfo.PrinterType != BrPrinterModelType.UNKNOWN);
						}
						else
						{
							deviceInfo.PrinterType = BrPrinterModelType.UNDEFINED; //「印刷機能が弾けませんでした。」
							deviceInfo.PrintSupport = false;
						}

						if (!_oidScanSupport.IsEvaluated())
						{
							return;
						}
						deviceInfo.ScanSupport = _oidScanSupport.GetValue() ?? false;

						if (!_oidFaxSupport.IsEvaluated())
						{
							return;
						}
						deviceInfo.FaxSupport = _oidFaxSupport.GetValue() ?? false;

						if (!_oidPhoenixSupport.IsEvaluated() ||
							!_oidPhoenixVersion.IsEvaluated())
						{
							return;
						}

						//DataControlサポート判定
						var isSupportDirectPrint = _oidPhoenixSupport.GetValue() ?? false;
						// A missing version compares as false, so data control support then stays
						// off.
						var isMoreThanVer3 = _oidPhoenixVersion.GetValue() >= 3 ? true : false;
						deviceInfo.DataControlSupport = (
							isSupportDirectPrint &
							isMoreThanVer3);

						//拡張ケーパビリティの取得とチェック
						var phoenixTypes = _oidPhoenixCapabilityType?.GetValue()?.ToArray();
						var phoenixStatuses = _oidPhoenixCapabilityStatus?.GetValue()?.ToArray();
						// Types and statuses are paired by index and are read only when both
						// arrays have the same length; when both are null the loop condition is
						// false and nothing is set.
						if (phoenixTypes?.Length == phoenixStatuses?.Length)
						{
							for (var i = 0; phoenixTypes?.Length > i; i++)
							{
								// A feature counts as supported only when its status entry is 1;
								// the flags are only ever set to true here, never cleared.
								if (1 == phoenixTypes[i] && 1 == phoenixStatuses[i])
								{
									deviceInfo.StatusViaHttpSupport = true;
								}
								if (2 == phoenixTypes[i] && 1 == phoenixStatuses[i])
								{
									deviceInfo.RemoteCopySupport = true;
								}
								if (11 == phoenixTypes[i] && 1 == phoenixStatuses[i])
								{
									deviceInfo.MIBSetViaPhoenixSupport = true;
								}
								if (6 == phoenixTypes[i] && 1 == phoenixStatuses[i])
								{
									deviceInfo.FirmwareUpdateViaPhoenixSupport = true;
								}
								if (5 == phoenixTypes[i] && 1 == phoenixStatuses[i])
								{
									deviceInfo.PjlViaPhoenixSupport = true;
								}
							}
						}

						// search support
						deviceInfo.QueryControlSupport = true;

						// All three interface MACs must have answered even though any of them may
						// format to null and be left out of the list.
						if (!_oidLanMac.IsEvaluated() ||
							!_oidWlanMac.IsEvaluated() ||
							!_oidWidiMac.IsEvaluated())
						{
							return;
						}

						// The list holds only the well-formed MACs, in LAN, WLAN, Wi-Fi Direct
						// order, so it may be empty.
						deviceInfo.AllNICMacAddresses = new System.Collections.Generic.List<string>();
						var lanMac = MakeMACAddressString(_oidLanMac.GetValue());
						if (!string.IsNullOrEmpty(lanMac))
						{
							deviceInfo.AllNICMacAddresses.Add(lanMac);
						}
						var wlanMac = MakeMACAddressString(_oidWlanMac.GetValue());
						if (!string.IsNullOrEmpty(wlanMac))
						{
							deviceInfo.AllNICMacAddresses.Add(wlanMac);
						}
						var widiMac = MakeMACAddressString(_oidWidiMac.GetValue());
						if (!string.IsNullOrEmpty(widiMac))
						{
							deviceInfo.AllNICMacAddresses.Add(widiMac);
						}

						if (!_oidWorkflowSupport.IsEvaluated())
						{
							return;
						}
						deviceInfo.WorkflowSupport = _oidWorkflowSupport?.GetValue() ?? false;

						if (!_oidBOCSupport.IsEvaluated())
						{
							return;
						}
						//BOCwokbench
						deviceInfo.BOCLogSupport = (1 == (_oidBOCSupport?.GetValue() ?? 0) ? true : false);

						if (!_oidBrMultiIfActiveIf.IsEvaluated())
						{
							return;
						}
						//NIC 
						deviceInfo.IsWiredLanConnection = (1 == (_oidBrMultiIfActiveIf?.GetValue() ?? 0) ? true : false);

						// ButtonRegistrationSupport support
						if (!_oidButtonRegistrationSupport.IsEvaluated())
						{
							return;
						}
						deviceInfo.NumberOfButtonsForButtonRegistration = _oidButtonRegistrationSupport?.GetValue() ?? 0;

						if (!_oidSupportIPS.IsEvaluated())
						{
							return;
						}
						deviceInfo.SupportIPS = (1 == (_oidSupportIPS?.GetValue() ?? 0));

						if (!_oidBrBolAuthPanelType.IsEvaluated())
						{
							return;
						}
						deviceInfo.BolAuthPanelType = (_oidBrBolAuthPanelType?.GetValue() ?? 0);

						//コールバックを持っていれば、デバイス検出を報告
						if (_callback != null)
						{
							_callback(deviceInfo);
							// The address is recorded after the callback returns so that later
							// replies from this device are skipped by the receive loop.
							AddAsDiscoveredAddress(deviceInfo.IPAddress);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ex.Message?.ToString();
			}
		}
		/// <summary>
		///Generated an instance of SNMP communication class.
		/// </summary>
		/// <returns>Client instance</returns>
		protected virtual BrSnmpClient CreateSnmpClient()
		{
			return new BrNetworkSnmpClient();
		}
		/// <summary>
		/// Created a MIB of payload class.
		/// </summary>
		/// <param name="client">BrSnmpClient </param>
		/// <returns></returns>
		protected virtual BrOID CreateBrOID(BrSnmpClient client)
		{
			return new BrOID(client);
		}

		/// <summary>
		/// Overridable factory methods let the socket, DNS and SNMP objects be replaced without
		/// changing the enumeration logic.
		/// </summary>
		protected virtual IBrUdpSocket CreateUdpSocket()
		{
			return Norvirex.Environment.Current.NetworkClientFactory
				.CreateUdpSocket(BrAddressFamily.InterNetwork, BrSocketType.Dgram, BrProtocolType.Udp);
		}
		protected virtual BrDns CreateDns()
		{
			return Norvirex.Environment.Current.NetworkClientFactory.CreateDns();
		}


		/// <summary>
		/// Check for the possibility for which the print system such as the one IP address can be firmly grasped.
		/// </summary>
		/// <param name="ipAddress">String of IP address</param>
		/// <param name="nodeName">node name of the target device to search</param>
		/// <param name="macAddresses">all mac addresses of the target device to search</param>
		/// <param name="currentIPAddressforNodeName">resolved IP by nodeName</param>
		/// <returns>True if verification success</returns>
		public static bool ValidateUniqueDeviceConnection(
			string ipAddress, string nodeName, System.Collections.Generic.List<string> macAddresses,
			out string currentIPAddressforNodeName)
		{
			//Node name resolution name
			if (!string.IsNullOrEmpty(nodeName))
			{
				// Addresses resolved from the node name are tried first, so a device that changed
				// IP but kept its name is found at its new address.
				var ipAddrs = Environment.Current.NetworkClientFactory.CreateDns().
						GetHostAddresses(nodeName);
				foreach (var entry in ipAddrs)
				{
					// Only IPv4 results are tried; other address families are skipped.
					if (!entry.IsInternetwork)
					{
						continue;
					}
					var entrystring = entry.ToString();
					if (CheckIfTargetDeviceExists(entrystring, nodeName, macAddresses))
					{
						currentIPAddressforNodeName = entrystring;
						return true;
					}
				}
			}

			//First, IP address inspect
			if (CheckIfTargetDeviceExists(ipAddress, nodeName, macAddresses))
			{
				currentIPAddressforNodeName = ipAddress;
				return true;
			}

			//IP address are not valid, searching for the device by speciafied by Mac address.
			if (FindMatchingDeviceWithSpecifiedMACAddresses(macAddresses, out currentIPAddressforNodeName))
			{
				return true;
			}
			// The out value is null whenever the device could not be confirmed.
			currentIPAddressforNodeName = null;
			return false;
		}
		/// <summary>
		/// validate device conection usinng node name
		/// if it was succeed and localIpaddress was changed,it return true
		/// </summary>
		/// <param name="ipAddress"></param>
		/// <param name="nodeName"></param>
		/// <param name="currentIPAddressforNodeName"></param>
		/// <returns></returns>
		public static bool ValidateDeviceConnection(string ipAddress, string nodeName, out string currentIPAddressforNodeName)
		{
			//initializing currentIPAddressforNodeName 
			currentIPAddressforNodeName = null;
			//With the node name resolution name , inspecting the target  device is exsit.
			if (!string.IsNullOrEmpty(nodeName))
			{
				var ipAddrs = Environment.Current.NetworkClientFactory.CreateDns().
						GetHostAddresses(nodeName);
				foreach (var entry in ipAddrs)
				{
					if (!entry.IsInternetwork)
					{
						continue;
					}
					var entrystring = entry.ToString();
					if (CheckIfTargetDeviceExists(entrystring, nodeName))
					{
						currentIPAddressforNodeName = entrystring;
						return true;
					}
				}
			}

			//Second, IP address inspect
			if (CheckIfTargetDeviceExists(ipAddress, nodeName))
			{
				currentIPAddressforNodeName = ipAddress;
				return true;
			}
			return false;
		}

		/// <summary>
		/// To check exsistence of the target device using mac address
		/// </summary>
		/// <param name="ipAddress"></param>
		/// <param name="nodeName"></param>
		/// <param name="macAddresses"></param>
		/// <returns></returns>
		private static bool CheckIfTargetDeviceExists(string ipAddress, string nodeName, System.Collections.Generic.List<string> macAddresses = null)
		{
			BrIPAddress ipAddr = null;
			if (!string.IsNullOrEmpty(ipAddress) && BrIPAddress.TryParse(ipAddress, out ipAddr))
			{
				using (var snmp = new BrNetworkSnmpClient())
				{
					if (snmp.Connect(ipAddr.ToString()))
					{
						//Without a node name or MAC addresses to compare, a successful connection is enough.
						if (string.IsNullOrEmpty(nodeName) || macAddresses == null)
						{
							return true;
						}
						var brOID = new BrOID(snmp);

						//① Inspection of MAC, compare the MAC address and nodeName.
						//When there is target device  with MAC address ,even  if there is multiple print box within the same node name the reply is returned.
						var targetOidMacInterface = new OID_InterfaceMacAddress();
						var queryInterface = new System.Collections.Generic.List<BrOID.MIBQueryObject>() { targetOidMacInterface };
						brOID.EvaluateOIDs(queryInterface, TASK_WAIT_TIME, 3);
						// A device that does not answer the interface MAC query is treated as not
						// matching, and the node name is not checked.
						if (!targetOidMacInterface.IsEvaluated())
						{
							//Timeout and do not support OID.For return to the old processing
							return false;
						}
						var mac = MakeMACAddressString(targetOidMacInterface.GetValue());
						// Stored MACs are compared case-insensitively against the colon-separated
						// uppercase form produced below.
						if (macAddresses.Where(mac2 => string.Equals(mac2, mac, System.StringComparison.OrdinalIgnoreCase)).Count() > 0)
						{
							return true;
						}

						//To acquire the LAN, WLAN and WiFi Direct MAC addresses of the device.
						var oidLanMac = new OID_LanMac();
						var oidWlanMac = new OID_WlanMac();
						var oidWidiMac = new OID_WidiMac();
						// The LAN, WLAN and Wi-Fi Direct MACs are checked next, so a device whose
						// active interface changed still matches a stored MAC from another
						// interface.
						var queryOids = new System.Collections.Generic.List<BrOID.MIBQueryObject>() { oidLanMac, oidWlanMac, oidWidiMac };
						brOID.EvaluateOIDs(queryOids, TASK_WAIT_TIME, 3);

						//inspection after  Lan mac has been got
						if (oidLanMac.IsEvaluated())
						{
							var lanmac = MakeMACAddressString(oidLanMac.GetValue());
							if (macAddresses.Where(mac2 => string.Equals(mac2, lanmac, System.StringComparison.OrdinalIgnoreCase)).Count() > 0)
							{
								return true;
							}
						}
						//inspection after WLAN mac has been got
						if (oidWlanMac.IsEvaluated())
						{
							var wlanMac = MakeMACAddressString(oidWlanMac.GetValue());
							if (macAddresses.Where(mac2 => string.Equals(mac2, wlanMac, System.StringComparison.OrdinalIgnoreCase)).Count() > 0)
							{
								return true;
							}
						}
						//When there is mac of the wifi direct
						if (oidWidiMac.IsEvaluated())
						{
							var widiMac = MakeMACAddressString(oidWidiMac.GetValue());
							if (macAddresses.Where(mac2 => string.Equals(mac2, widiMac, System.StringComparison.OrdinalIgnoreCase)).Count() > 0)
							{
								return true;
							}
						}
						//To obtain the name of the node.
						var nodeOid = new OID_NodeName();
						var queryNode = new System.Collections.Generic.List<BrOID.MIBQueryObject>() { nodeOid };
						brOID.EvaluateOIDs(queryNode, TASK_WAIT_TIME, 3);
						if (!nodeOid.IsEvaluated())
						{
							//Timeout and do not support OID.For return to the old processing
							return false;
						}
						// The node name is the last check and is compared case-sensitively, unlike
						// the MAC comparisons.
						var node = nodeOid.GetValue();
						if (nodeName.Equals(node))
						{
							return true;
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Converted to MAC address string from MAC address bytes string 
		/// </summary>
		/// <param name="mac">MAC address byte </param>
		/// <returns>MAC address converted byte string </returns>
		private static string MakeMACAddressString(byte[] mac)
		{
			// Only six-byte values are converted; any other length or null gives null, which
			// callers skip. For example, bytes 0x00 0x1A 0x2B 0x3C 0x4D 0x5E give
			// "00:1A:2B:3C:4D:5E".
			if (mac != null && 6 == mac.Length)
			{
				return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
			}
			return null;
		}


		/// <summary>
		/// While searching device using Brdevice Enumerator, if MAC address specified by the arguments matches with LAN,WLAN,and WIFI address, the processing will be stop
		/// </summary>
		/// <param name="macAddresses">MAC address list to find target. If any of them matches, we assume the device is existed.</param>
		/// <param name="ipAddress">IP address of the matched device</param>
		/// <returns>True if a device is found</returns>
		private static bool FindMatchingDeviceWithSpecifiedMACAddresses(System.Collections.Generic.List<string> macAddresses, out string ipAddress)
		{
			// Set from the device callback; the first match wins, and later callbacks see a
			// non-empty value and do nothing.
			string IP = null;
			using (var cts = new CancellationTokenSource())
			{
				// A null address list makes this enumerator use broadcast only.
				new BrNetworkDeviceEnumerator(null, deviceInfo =>
				{
					//So that, get the cancel signal, and no longer find it that.
					if (string.IsNullOrEmpty(IP))
					{
						foreach (var mac in macAddresses)
						{
							if (string.Equals(mac, deviceInfo.MACAddress, System.StringComparison.OrdinalIgnoreCase) ||
								deviceInfo.AllNICMacAddresses.Where(mac2 =>
									string.Equals(mac, mac2, System.StringComparison.OrdinalIgnoreCase)).Count() > 0)
							{
								// Cancelling closes every interface socket through the registered
								// callback, which ends the search early.
								cts.Cancel();
								IP = deviceInfo.IPAddress;
								break;
							}
						}
					}
				}, false)
				{
					// The receive timeout is halved for this search, and the 5000 ms wait on the
					// task caps the total time spent.
					_receive_wait_time = 5000,
				}.EnumerateDevices(cts.Token).Wait(5000);
				// The token is cancelled again after the wait so that tasks still running past the
				// 5000 ms limit close their sockets.
				cts.Cancel();
			}
			ipAddress = IP;
			// The search succeeded only if a callback recorded an address.
			return !string.IsNullOrEmpty(ipAddress);
		}
		/// <summary>
		///To lock the resource.
		/// </summary>
		private object _lockObj = new object();

		/// <summary>
		/// To lock the shared MIB query objects while a device is queried.
		/// </summary>
		private readonly object _oidQueryLockObj = new object();

		private System.Collections.Generic.List<string> _discoveredAddresses;

		private System.Collections.Generic.List<BrIPAddress> _searchAddresses;

	}
}
