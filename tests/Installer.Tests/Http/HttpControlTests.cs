/*
 * Exercises the library's HTTPS device control end to end against an in-process printer service,
 * covering sessions, copy, scan-and-send, capabilities, phone book, fax feed, MIB set and error
 * answers. Each test runs on a fresh instance: the constructor starts the service from
 * printer.json and clears the shared HTTP client. Control builds controls bound to that service's
 * port and records them, and Dispose shuts every recorded control down before stopping the
 * service. Events a control pushes reach onSerioEvent, which queues them so that Next can take
 * them in arrival order, waiting up to a timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Installer.Tests.MacApp;
using Norvirex.Connection.Network.DataControlHttp;
using Norvirex.DataControl;
using Norvirex.Environment;
using Printer;
using Xunit;

namespace Installer.Tests.Http
{
    /// <summary>
    /// The device's HTTPS control against the stand-in printer's HTTPS service on a free port.
    /// </summary>
    public class HttpControlTests : IDisposable, IBrSerioEventListener
    {
        /// <summary>
        /// Read by every test; the malformed-capability test writes its edited copy to a separate
        /// temp file, so this one is never changed.
        /// </summary>
        private static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "printer.json");
        /// <summary>
        /// The MIB test reads this object back after a set, expecting the service to have stored
        /// the value in it.
        /// </summary>
        private readonly PrinterData _data = PrinterData.Load(DataFile);
        private readonly HttpsService _printer;
        /// <summary>
        /// BlockingCollection lets Next wait for an event that a control delivers on another
        /// thread; its default queue keeps arrival order.
        /// </summary>
        private readonly BlockingCollection<BrSerioEventException> _events = new BlockingCollection<BrSerioEventException>();
        /// <summary>
        /// Every control made by Control lands here so Dispose can shut it down, including controls
        /// a test never keeps in a variable.
        /// </summary>
        private readonly List<IBrPhoenixControl> _controls = new List<IBrPhoenixControl>();

        public HttpControlTests()
        {
            // The last argument is 0; the port actually in use is read back from Port when a
            // control is built.
            _printer = new HttpsService(_data, DataFile, 0);
            _printer.Start();
            // The library keeps one client, with the credentials of its first device.
            BrHttpClientService.Instance.CancelRequest();
        }

        public void Dispose()
        {
            // Each shutdown is waited on in turn so that its requests still find the service
            // running before it is disposed below.
            _controls.ForEach(c => c.shutdown().Wait());
            _printer.Dispose();
            // Cleared again so the next test's first device sets the client's credentials afresh.
            BrHttpClientService.Instance.CancelRequest();
        }

        public void onSerioEvent(BrSerioEventException serioEvent)
        {
            _events.Add(serioEvent);
        }

        /// <summary>
        /// The node name is host:port of the given service, or of the fixture's own service when
        /// none is given. The default password 0000 is accepted by the service, while
        /// WrongPasswordGivesTheAuthError passes 1234 to get 401.
        /// </summary>
        private IBrPhoenixControl Control(string password = "0000", HttpsService printer = null)
        {
            var control = Current.CreatePhoenixControl(new BrSerioControlImpl.Config().setNodeName("127.0.0.1:" + (printer ?? _printer).Port).setUsername("admin").setPassword(password));
            _controls.Add(control);
            return control;
        }

        /// <summary>
        /// Takes the oldest queued event, so callers must ask for types in the order the service
        /// sends them; nothing within 10 seconds fails the test.
        /// </summary>
        private T Next<T>() where T : BrSerioEventException
        {
            Assert.True(_events.TryTake(out var ev, TimeSpan.FromSeconds(10)));
            return Assert.IsType<T>(ev);
        }

        [Fact]
        public async Task SessionCopyAndItsEventsReachTheListener()
        {
            var control = Control();
            control.setOnSerioEventListener(this);
            // The id returned must match what the control keeps as its current session.
            int session = await control.CreateSession();
            Assert.Equal(session, control.getSessionId());

            var copy = new BrIoCopy();
            copy.setNumCopies(2);
            copy.setColorMode(BrColorMode.Color);
            await control.ExecuteCopy(copy, CancellationToken.None);

            // The copy job must report received, started and done, in that order.
            Next<BrJobReceivedEvent>();
            Next<BrJobStartedEvent>();
            var done = Next<BrJobDoneEvent>();
            Assert.True(done.isSuccess());
            Assert.Equal(2, done.getNumPages());
            // Received records each XML command the service got; Single proves the copy went out
            // as exactly one command carrying both settings.
            var sent = _printer.Serio.Received.Single();
            Assert.Equal(("IoCopy", "2", "Color"), (sent.Name.LocalName, (string)sent.Element("NumCopies"), (string)sent.Element("ColorMode")));

            await control.DeleteSession();
            // After deletion the control holds no session, and a second control's new session gets
            // a larger id than the deleted one.
            Assert.Equal(BrSerioControlImpl.INVALID, control.getSessionId());
            Assert.True(await Control().CreateSession() > session);
        }

        [Fact]
        public async Task ScanAndSendContinueCancelAndStatus()
        {
            var control = Control();
            await control.CreateSession();
            var scan = new BrIoScanAndSend();
            scan.setSmtp(new BrSmtp { destinationList = new List<string> { "someone@example.com" } });
            // The returned job id addresses the later continue and cancel of the same job.
            int job = await control.ExecuteScanAndSend(scan);
            var choice = new BrIoContinue();
            choice.setOperationId(5);
            await control.ExecuteContinue(job, choice);
            await control.ExecuteCancel(job);

            // Each fetch returns the next queued event: first the sub-command result, then the
            // job's end with terminated-by-user from the cancel.
            Assert.Equal(BrErrorInfo.COMPLETE, (await control.ExecuteFetch()).getSubCommandResultEvent().getErrorInfo());
            Assert.Equal(BrErrorInfoEvent.ERRORINFO_TERMINATED_BY_USER, (await control.ExecuteFetch()).getJobDoneEvent().getErrorInfo());
            // Only two commands are listed, so the cancel is not among the recorded commands.
            Assert.Equal(new[] { "IoScanAndSend", "IoContinue" }, _printer.Serio.Received.Select(c => c.Name.LocalName));
            Assert.Equal("someone@example.com", (string)_printer.Serio.Received[0].Descendants("Destination").Single());
            Assert.Equal("5", (string)_printer.Serio.Received[1].Element("OperationId"));

            // A status notification queues a status-change event with reason Low and alert code
            // 1104; the fetch after it finds the queue empty and returns null.
            await control.ExecuteNotifyDevStatus(new BrNotifyDevStatus { StatusTypes = "All" });
            var status = (await control.ExecuteFetch()).getJobStatusChangedEvent();
            Assert.Equal(BrReasonDetail.Low, status.getReasonDetail());
            Assert.Contains(status.getBrStatus().getStsItemList(), i => i.getName() == BrStsItemName.prtAlertCode && i.getValue() == 1104);
            Assert.Null(await control.ExecuteFetch());
        }

        [Fact]
        public async Task CapabilitiesOfTheDeviceAndOfItsCopy()
        {
            var control = Control();
            var caps = await control.getMfpCapabilities();
            Assert.Equal(("PX-1000", "E00000A000001"), (caps.getModelName(null), caps.getSerialNumber(null)));
            Assert.Equal(50, caps.getFax().getReceivedFaxMaxCount(-1));
            Assert.Equal("onetouch", ((IBrGeneralPhoneBookCaps)caps.getPhoneBook(BrPhoneBookType.OneTouch)).getType());
            // Both colours are listed here when no constraint is applied;
            // ConstrainedCopyOptionIsLeftOutBeforeSending expects only Mono under a lock.
            Assert.Equal(new[] { BrPageOutputColor.Mono, BrPageOutputColor.Color }, caps.getSerioCapabilities().getCopy().getPrint().getPageOutputColorList());
            Assert.NotNull(caps.toJsonObject());

            var copy = await control.GetCopyCapability();
            Assert.Equal(new[] { BrColorMode.Mono, BrColorMode.Color }, copy.ColorModeCapability.Items);
            // The copy count capability is a range, checked at both ends.
            Assert.Equal((1, 99), (copy.NumCopiesCapability.Items.Min, copy.NumCopiesCapability.Items.Max));
            // Items2 holds the paper sizes and Items1 the layouts of the same validation group.
            Assert.Equal(new[] { BrPaperSize.A4, BrPaperSize.Letter }, copy.ValidationGroup.LayoutAndPaperSizeValidation.Items2);
            Assert.Equal(new[] { BrLayout.Nup2in1, BrLayout.Nup4in1 }, copy.ValidationGroup.LayoutAndPaperSizeValidation.Items1);
            Assert.Equal(3, (await control.getDeviceCapabilities()).Count);
        }

        [Fact]
        public async Task ACopyCapabilityThatNamesATypeTwiceIsAWrongResponseFormat()
        {
            // Inserts a second ColorMode simple type just before the line naming CopyQuality. If
            // no line contains that text, FindIndex gives -1 and the insert throws.
            var data = JsonNode.Parse(File.ReadAllText(DataFile));
            var lines = data["https"]["copyCapability"].AsArray();
            lines.Insert(lines.Select(l => (string)l).ToList().FindIndex(l => l.Contains("name=\"CopyQuality\"")), "<xs:simpleType name=\"ColorMode\"/>");
            var file = Path.Combine(Path.GetTempPath(), "printer-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, data.ToJsonString());
            // The file is deleted right after Start, so the service must read the edited
            // capability no later than Start.
            using var printer = new HttpsService(_data, file, 0);
            printer.Start();
            File.Delete(file);
            // Parsing the duplicated type must fail as a response format error rather than return
            // partial capabilities.
            await Assert.ThrowsAsync<BrPhoenixIOException>(() => Control(printer: printer).getDeviceCapabilities());
        }

        [Fact]
        public async Task AMultipartPartKeepsItsBinaryBody()
        {
            var body = new byte[] { 0x89, 0xFF, 0x00, 0x80, 0xC3, 0x28 };
            // One part framed by boundary b with CRLF line ends; the body bytes sit between the
            // blank line and the closing delimiter.
            var text = Encoding.ASCII.GetBytes("--b\r\nContent-Type: image/png\r\n\r\n").Concat(body).Concat(Encoding.ASCII.GetBytes("\r\n--b--\r\n"));
            var content = new StreamContent(new MemoryStream(text.ToArray()));
            content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/mixed; boundary=b");
            var part = Assert.IsType<BrMultipartContent>((await BrMultipartContents.Create(content)).Contents.Single());
            // The part's body must match the raw bytes exactly, with no text decoding applied.
            Assert.Equal(body, part.ContentBody);
        }

        [Fact]
        public async Task ARedirectIsNotFollowed()
        {
            var port = AppProcess.FreePort();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            // Any path other than /moved answers with a redirect to /moved
            // (HttpListenerResponse.Redirect sets 302 Found). The discarded loop ends with an
            // exception once the listener is disposed.
            _ = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    if (context.Request.Url.AbsolutePath != "/moved")
                    {
                        context.Response.Redirect("/moved");
                    }
                    context.Response.Close();
                }
            });
            var request = new BrHttpRequestFactory(null).BuildGetRequest(new Uri($"http://127.0.0.1:{port}/first"));
            // A followed redirect would reach /moved and an empty success; instead the request
            // must fail with the 302 response attached.
            var e = await Assert.ThrowsAsync<WebException>(() => request.Execute());
            Assert.Equal(HttpStatusCode.Found, ((BrHttpWebResponse)e.Response).StatusCode);
        }

        [Fact]
        public async Task PhoneBookReadAddChangeDelete()
        {
            var control = Control();
            await control.CreateSession();
            var speed = await control.ExecuteGetPhoneBook(BrPhoneBookType.Speed);
            var alice = speed.getVcard()[0];
            // Fields of the first speed-dial entry; contact info 2 is its e-mail address.
            Assert.Equal(("Alice Archer", "archer", "0311112222"), (alice.getName(null), alice.getSortString(null), alice.getTel()[0].text));
            Assert.Equal("alice@example.com", ((BrEmail)alice.getContactInfo(2)).text);
            var team = (await control.ExecuteGetPhoneBook(BrPhoneBookType.Group)).getVcard()[0];
            // The group's first member is resolved through its contact id back to contact info 1
            // of that same entry.
            Assert.Equal(alice.getContactInfo(1), alice.getContactInfoByContactId(team.getGroupMembers(null)[0].getContactId(), null));

            var added = new BrVcards { vcard = new List<BrVcard> { new BrVcard().setName("Carol").setContactInfo(1, new BrTel { text = "0355556666" }) } };
            added.setPhoneBookType(BrPhoneBookType.Speed);
            Assert.Equal(BrResponse.STATUS_SUCCESS, (await control.ExecuteAddPhoneBook(added)).getStatus());
            // The add assigns id 3 to the very object that was sent.
            Assert.Equal(3, added.getVcard()[0].getId());

            // The first entry is renamed in place and sent back with its existing id; the second
            // entry fetched earlier is then deleted.
            alice.setName("Alice Abbott");
            var change = new BrVcards { vcard = new List<BrVcard> { alice } }.setPhoneBookType(BrPhoneBookType.Speed);
            Assert.True((await control.ExecuteUpdatePhoneBook(change)).isSuccess());
            var bob = new BrVcards { vcard = new List<BrVcard> { speed.getVcard()[1] } }.setPhoneBookType(BrPhoneBookType.Speed);
            Assert.True((await control.ExecuteDeletePhoneBook(bob)).isSuccess());

            var now = (await control.ExecuteGetPhoneBook(BrPhoneBookType.Speed)).getVcard();
            // After the three changes the list holds ids 1 and 3, so the deleted id 2 is not
            // reused.
            Assert.Equal(new[] { (1, "Alice Abbott"), (3, "Carol") }, now.Select(v => (v.getId(), v.getName(null))));
            Assert.Equal("0355556666", ((BrTel)now[1].getContactInfo(1)).text);
        }

        [Fact]
        public async Task ReceivedFaxesListFetchMarkAndMibSet()
        {
            var control = Control();
            await control.CreateSession();
            var fax = (await control.ExecuteGetFaxFeed()).getFaxEntryList().Single();
            Assert.Equal(("0311112222", BrFaxIsRead.Unread, BrFaxMemoryReceiveMode.Storage), (fax.getCallerId(), fax.getRead(), fax.getFaxMemoryReceiveMode()));
            var image = new MemoryStream();
            await control.ExecuteGetFaxImage(image, fax);
            // The image stream must begin with a fixed three-byte signature.
            Assert.Equal("II*", System.Text.Encoding.ASCII.GetString(image.ToArray(), 0, 3));
            fax.setRead(BrFaxIsRead.Read);
            var feed = new BrFaxFeed();
            feed.setFaxEntryList(new List<BrFaxEntry> { fax });
            // The fetched entry, marked read, is sent back as a one-entry feed; the next read of
            // the feed must show it read.
            await control.ExecuteUpdateFaxFeed(feed);
            Assert.Equal(BrFaxIsRead.Read, (await control.ExecuteGetFaxFeed()).getFaxEntryList().Single().getRead());

            const string usageLog = "1.3.6.1.4.1.2435.99.20.0";
            // The set succeeds and stores 1 under the key in _data; a key the service does not
            // know makes the set return false.
            Assert.True(await control.ExecuteSetMib("{\"request\":[{\"key\":\"" + usageLog + "\",\"int_value\":1}]}"));
            Assert.True(_data.TryGet(usageLog, out var value) && (int)value == 1);
            Assert.False(await control.ExecuteSetMib("{\"request\":[{\"key\":\"1.3.6.1.4.1.2435.99.999.0\",\"int_value\":1}]}"));
        }

        [Fact]
        public async Task ConstrainedCopyOptionIsLeftOutBeforeSending()
        {
            // With SecureFunctionLock applied, Color is dropped from the copy output colours and
            // only Mono remains.
            var caps = await Control().getMfpCapabilities(new[] { BrConstrained.SecureFunctionLock });
            Assert.Equal(new[] { BrPageOutputColor.Mono }, caps.getSerioCapabilities().getCopy().getPrint().getPageOutputColorList());
        }

        [Fact]
        public async Task WrongPasswordGivesTheAuthError()
        {
            var e = await Assert.ThrowsAsync<BrSerioIOException>(() => Control("1234").CreateSession());
            Assert.Equal(401, e.getErrorCode());
        }

        [Fact]
        public async Task DeviceErrorAnswerGivesItsErrorInfo()
        {
            var control = Control();
            await control.CreateSession();
            // Cancelling a job id the service does not know returns an error whose code maps to
            // NotFind.
            var e = await Assert.ThrowsAsync<BrSerioIOException>(() => control.ExecuteCancel(999));
            Assert.Equal(BrErrorInfo.NotFind, BrSerioErrorInfo.valueOf(e.getErrorCode()));
        }

        [Fact]
        public async Task SessionLockedByAnotherIsReported()
        {
            // The first session is never deleted, so a second control's session request is refused
            // with 423.
            await Control().CreateSession();
            var e = await Assert.ThrowsAsync<BrSerioIOException>(() => Control().CreateSession());
            Assert.Equal(423, e.getErrorCode());
        }
    }
}
