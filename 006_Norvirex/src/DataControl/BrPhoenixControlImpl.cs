/*
 * Talks to a device's HTTP interface under a node-specific /phoenix base path. It fetches and
 * caches capability XML, walks a device-info schema into three lookup maps, reads and updates
 * received-fax feeds and images, manages address book entries and posts JSON MIB settings. The
 * fax, address book and MIB methods each call DispatchWhenFetchIntervalComming and then a private
 * worker that builds the URL (mostly with a session id), sends the request through one of four
 * request factories made in the constructor and parses the response. In most workers a
 * WebException becomes a BrPhoenixIOException carrying the HTTP status, or 404 when there is none.
 * getDeviceCapabilities keeps its parse state in instance fields shared by the recursive
 * getChildNodes and the add helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Norvirex.Connection.Network.DataControlHttp;
using Newtonsoft.Json;

namespace Norvirex.DataControl {
    /// <summary>
    /// Members not declared here, such as config, HTTP_PREFIX, ExecuteGet, ExecutePut, ExecutePost,
    /// ExecuteDelete, getSessionIdOrException and DispatchWhenFetchIntervalComming, come from
    /// BrSerioControlImpl.
    /// </summary>
    public class BrPhoenixControlImpl : BrSerioControlImpl, IBrPhoenixControl {
        /// <summary>
        /// All four factories get identical settings from createMyRequestFactory. capsFactory
        /// serves both capability URLs, vcardFactory the address book reads, faxFactory the fax
        /// feed and image reads, and responsesFactory every PUT, POST and DELETE.
        /// </summary>
        private BrHttpRequestFactory capsFactory;
        private BrHttpRequestFactory vcardFactory;
        private BrHttpRequestFactory responsesFactory;
        private BrHttpRequestFactory faxFactory;

        /// <summary>
        /// Cached capabilities. Null means nothing has been fetched yet or
        /// invalidateMfpCapabilities cleared it, so the next getMfpCapabilities() goes to the
        /// device.
        /// </summary>
        private BrMfpCapabilities mCap = null;
        /// <summary>
        /// Only init and invalidateMfpCapabilities lock on this object.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Rebuilt on each call from whatever node name the config returns at that moment. The
        /// result is HTTP_PREFIX, then the node name, then /phoenix, and each URL_ method below
        /// appends its own path.
        /// </summary>
        private string URI_BASE() { return String.Format(HTTP_PREFIX + "{0}/phoenix", config.getPhoenixNodeName()); }

        private Uri URL_CAPABILITIES() { return new Uri(URI_BASE() + "/capabilities"); }
        /// <summary>
        /// Both GetCopyCapability and getDeviceCapabilities read this URL, parsing the body in
        /// different ways.
        /// </summary>
        private Uri URL_DEVICECAPABILITIES() { return new Uri(URI_BASE() + "/device_info?src=capability&name=copy"); }
        private Uri URL_STATUSES() { return new Uri(URI_BASE() + "/statuses"); }
        private Uri URL_PB_DIALS() { return new Uri(URI_BASE() + "/address_book/dials"); }
        private Uri URL_PB_GROUPS() { return new Uri(URI_BASE() + "/address_book/groups"); }
        private Uri URL_FAX_RX_INDEX() { return new Uri(URI_BASE() + "/faxes/rx/index"); }
        private Uri URL_FAX_RX_IMAGES() { return new Uri(URI_BASE() + "/faxes/rx/images"); }
        private Uri URL_SET_MIB() { return new Uri(URI_BASE() + "/mib"); }

        public static IBrCapabilities NULL_CAPS = new BrNullCapabilities();

        /// <summary>
        /// Sent as the mode query parameter on every address book add, update and delete below.
        /// </summary>
        public static String PB_MODE_STRICT = "strict";
        public static String PB_MODE_LOOSE = "loose";

        /// <summary>
        /// Shorthand that builds a fresh Config holding only node and ua and uses the default
        /// trueIfSecure of true.
        /// </summary>
        public BrPhoenixControlImpl(string node, string ua)
            : this(new BrSerioControlImpl.Config {
                nodeName = node,
                UA = ua
            }) {
        }

        /// <summary>
        /// node and ua are set on the given config, or on a new one when it is null.
        /// </summary>
        public BrPhoenixControlImpl(string node, string ua, IBrSerioControlConfig configMaybeNull)
            : this((configMaybeNull ?? new BrSerioControlImpl.Config()).setNodeName(node).setUA(ua)) {
        }

        /// <summary>
        /// trueIfSecure goes straight to the base constructor. The factories are made after base
        /// construction and capture config in their context.
        /// </summary>
        public BrPhoenixControlImpl(IBrSerioControlConfig config, bool trueIfSecure = true)
            : base(config, trueIfSecure) {
            capsFactory = createMyRequestFactory(BrMfpCapabilities.NAMESPACE_DICTIONARY);
            vcardFactory = createMyRequestFactory(BrVcards.NAMESPACE_DICTIONARY);
            responsesFactory = createMyRequestFactory(BrResponses.NAMESPACE_DICTIONARY);
            faxFactory = createMyRequestFactory(BrFaxFeed.NAMESPACE_DICTIONARY);
        }

        /// <summary>
        /// Every factory gets the same context: three retries, no automatic redirects, an 8192
        /// buffer, a 60000 read/write timeout, the base class Accept and Accept-Encoding headers,
        /// the shared config and the base Cert validation callback.
        /// </summary>
        private BrHttpRequestFactory createMyRequestFactory(XmlSerializerNamespaces namespaceDictionary) {
            return new BrHttpRequestFactory(new BrHttpRequestFactory.RequestInitializeContext {
                RetryCount = 3,
                Accept = BrSerioControlImpl.HEADER_ACCEPT,
                AcceptEncoding = BrSerioControlImpl.HEADER_ACCEPT_ENCODING,
                AllowAutoRedirect = false,
                BufferSize = 8192,
                ReadWriteTimeout = 60000,
                Config = config,
                CertificateValidationCallback = BrSerioControlImpl.Cert
            });
        }

        /// <summary>
        /// Returns the same instance so the call can be chained after construction. No setup
        /// happens; the lock only keeps it from running alongside invalidateMfpCapabilities.
        /// </summary>
        public IBrPhoenixControl init() {
            lock (lockObj) {
                // do nothing
                return this;
            }
        }

        /// <summary>
        /// Falls back to defaultCaps in two cases: the fetch yields null, or it throws an
        /// IOException (or a subclass of it). Any other exception type still propagates to the
        /// caller.
        /// </summary>
        public async Task<IBrCapabilities> getMfpCapabilities(IBrCapabilities defaultCaps) {
            try {
                IBrCapabilities rslt = await getMfpCapabilities().ConfigureAwait(false);
                if (rslt == null) {
                    return defaultCaps;
                }
                return rslt;
            } catch (IOException e) {
                String mes = e.Message;
            }
            return defaultCaps;
        }

        /// <summary>
        /// Returns mCap when it is set and otherwise runs ExecuteGetMfpCapabilities, which stores
        /// its parsed result in mCap. A successful fetch is therefore reused until
        /// invalidateMfpCapabilities clears it, while a failed one leaves mCap null so the next
        /// call fetches again.
        /// </summary>
        public async Task<IBrCapabilities> getMfpCapabilities() {
            IBrCapabilities caps = mCap == null ? await ExecuteGetMfpCapabilities().ConfigureAwait(false) : (IBrCapabilities)mCap;
            return caps;
        }

        /// <summary>
        /// After this, the next getMfpCapabilities() call fetches fresh capabilities from the
        /// device.
        /// </summary>
        public void invalidateMfpCapabilities() {
            lock (lockObj) {
                mCap = null;
            }
        }

        /// <summary>
        /// Removes constrained nodes from the DeepCloneForDataControl result rather than from the
        /// instance getMfpCapabilities returns, which may be the cached mCap. Each BrConstrained is
        /// first mapped to its name through BrEnumDictionaries.ConstrainedTable, and the whole name
        /// list is passed to removeConstrainedNodes in one call. A null array throws at Length
        /// before any node is removed.
        /// </summary>
        public async Task<IBrCapabilities> getMfpCapabilities(BrConstrained[] withoutConstrained) {
            var caps = BrDeepCopyUtil.DeepCloneForDataControl<BrMfpCapabilities>((BrMfpCapabilities)await getMfpCapabilities().ConfigureAwait(false));
            List<String> cList = new List<string>();
            for (int i = 0; i < withoutConstrained.Length; i++) {
                cList.Add(BrEnumDictionaries.ConstrainedTable[withoutConstrained[i]]);
            }
            try {
                BrConstrainedHelper.removeConstrainedNodes(caps, cList);
            } catch (BrIllegalFormatException e) {
                throw new BrPhoenixIOException("parse error. unsupported structures", e);
            }
            return caps;
        }

        /// <summary>
        /// A parsed result whose isSuccess is false is rejected before it reaches the cache.
        /// updateChild runs before the assignment, so mCap only receives results that have been
        /// through it.
        /// </summary>
        public async Task<IBrCapabilities> ExecuteGetMfpCapabilities() {
            try {
                using (BrHttpResponse response = await ExecuteGet(capsFactory, URL_CAPABILITIES()).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    var result = BrXmlRootElement.Parse<BrMfpCapabilities>(istream);
                    if (result.isSuccess() == false) {
                        throw new BrPhoenixIOException("capabilities result error");
                    }
                    BrConstrainedHelper.updateChild(result);
                    mCap = result;
                    return result;
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteGet failed=");
            } catch (NullReferenceException e) {
                throw new BrPhoenixIOException("parse error \n" + e);
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        /// <summary>
        /// Any failure, network or parse, gives null instead of an exception, so callers must check
        /// the result for null.
        /// </summary>
        public async Task<BrCopyCapability> GetCopyCapability() {
            try {
                var copyCapability = new BrCopyCapability();
                using (BrHttpResponse response = await ExecuteGet(capsFactory, URL_DEVICECAPABILITIES()).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    copyCapability.Get(istream);
                    return copyCapability;
                } // try-resources
            } catch (Exception e) {
                return null;
            }
        }

        /// <summary>
        /// Parse results of getDeviceCapabilities. typeDictionary maps a type name to one attribute
        /// map per member node. validationGroupDictionary uses each collected list as a key with an
        /// empty string value; Dictionary compares such List keys by reference, not by content.
        /// combinationDictionary maps an Enumeration attribute value to its collected list.
        /// </summary>
        private Dictionary<string, List<Dictionary<string, string>>> typeDictionary;
        private Dictionary<List<string>, string> validationGroupDictionary;
        private Dictionary<string, List<string>> combinationDictionary;
        /// <summary>
        /// Scratch collections, filled during the walk and emptied each time an entry is stored.
        /// tempNodeList gathers member maps for the open type, and tempChildNodeDictionary builds
        /// one member map. tempList gathers names and values and is shared by the validation group
        /// and combination maps.
        /// </summary>
        private List<Dictionary<string, string>> tempNodeList;
        private Dictionary<string, string> tempChildNodeDictionary;
        private List<string> tempList;

        /// <summary>
        /// Returns an ArrayList with exactly three entries in this order: the type map, the
        /// validation group map and the combination map. Callers read them by index 0, 1 and 2.
        /// </summary>
        public async Task<ArrayList> getDeviceCapabilities() {
            try {
                ArrayList capabilities = new ArrayList();
                // The maps and scratch lists are replaced on every call. The preview key strings
                // are reset here as well.
                this.previewTypeValue = string.Empty;
                this.previewValidationGroupValue = string.Empty;
                this.previewCombinationValue = string.Empty;
                this.typeDictionary = new Dictionary<string, List<Dictionary<string, string>>>();
                this.validationGroupDictionary = new Dictionary<List<string>, string>();
                this.combinationDictionary = new Dictionary<string, List<string>>();
                this.tempNodeList = new List<Dictionary<string, string>>();
                this.tempChildNodeDictionary = new Dictionary<string, string>();
                this.tempList = new List<string>();

                using (BrHttpResponse response = await ExecuteGet(capsFactory, URL_DEVICECAPABILITIES()).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    XmlDocument xDoc = new XmlDocument();
                    // XmlDocument.Load reads the whole body into memory before the walk begins.
                    xDoc.Load(istream);
                    // LastChild is the last top-level node of the document, so an XML declaration
                    // or comment placed before the root element is skipped.
                    XmlNode root = xDoc.LastChild;

                    // Entries are stored only when a later node opens the next key (or an
                    // annotation closes the type), so the walk can leave one key still open when
                    // it ends.
                    getChildNodes(root.ChildNodes);

                    // A combination list is only stored when a later Enumeration opens a new key,
                    // so the key still open after the walk is flushed here. With loop false,
                    // root's own attributes are not read.
                    if (previewCombinationValue != string.Empty) {
                        this.addCombinationDictionary(root, ref this.previewCombinationValue, this.tempList, false);
                    }

                    capabilities.Add(this.typeDictionary);
                    capabilities.Add(this.validationGroupDictionary);
                    capabilities.Add(this.combinationDictionary);

                    return capabilities;
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteGet failed=");
            } catch (NullReferenceException e) {
                throw new BrPhoenixIOException("parse error \n" + e);
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        /// <summary>
        /// With loop set, each attribute of the node first stores the pending list under the
        /// current key (when there is one) and then becomes the new key, so only the last
        /// attribute's value stays as the key. Without loop, the pending list is stored under the
        /// current key and the key is then cleared.
        /// </summary>
        public void addTypeDictionary(XmlNode xmlNode, ref string previewValue, List<Dictionary<string, string>> tempNodeList, bool loop) {
            // Example: <xs:complexType name="A"> opens key "A". Its xs:element children then add
            // maps to tempNodeList, and the next <xs:complexType name="B"> stores that list under
            // "A" and opens "B". A node without attributes leaves the key unchanged.
            if (loop) {
                foreach (XmlAttribute attr in xmlNode.Attributes) {
                    if (previewValue != string.Empty) {
                        // Dictionary.Add throws on a duplicate key; getChildNodes passes that on,
                        // and getDeviceCapabilities reports it as a wrong response format.
                        this.typeDictionary.Add(previewValue, tempNodeList);
                        // Add stored the scratch list object itself, and the Clear below empties
                        // that same object. The map is swapped for the DeepCloneForDataControl
                        // result before the Clear, so this order must stay.
                        this.typeDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<string, List<Dictionary<string, string>>>>(this.typeDictionary);
                        tempNodeList.Clear();
                    }
                    previewValue = attr.Value;
                }
            } else {
                // Add runs here even when previewValue is empty. An annotation seen with no open
                // type therefore stores the list under the empty-string key, and a second such
                // annotation hits the duplicate-key case.
                this.typeDictionary.Add(previewValue, tempNodeList);
                this.typeDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<string, List<Dictionary<string, string>>>>(this.typeDictionary);
                tempNodeList.Clear();
                // Clearing the key stops later member nodes from being collected, because
                // getChildNodes only adds them while previewTypeValue is non-empty.
                previewValue = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as addTypeDictionary, except that the collected list itself becomes the key
        /// and the value is always an empty string; previewValue only tracks whether a group is
        /// open. The non-loop branch does not clear previewValue, so a group stays open after a
        /// Combination stores its list.
        /// </summary>
        public void addValidationGroupDictionary(XmlNode xmlNode, ref string previewValue, List<string> tempList, bool loop) {
            if (loop) {
                foreach (XmlAttribute attr in xmlNode.Attributes) {
                    if (previewValue != string.Empty) {
                        this.validationGroupDictionary.Add(tempList, "");
                        this.validationGroupDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<List<string>, string>>(this.validationGroupDictionary);
                        tempList.Clear();
                    }

                    previewValue = attr.Value;
                }
            } else {
                this.validationGroupDictionary.Add(tempList, "");
                this.validationGroupDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<List<string>, string>>(this.validationGroupDictionary);
                tempList.Clear();
            }
        }

        /// <summary>
        /// Same pattern for Enumeration nodes: the node's attributes open a key, and the previous
        /// key, if any, receives the current tempList. The non-loop branch keeps previewValue, as
        /// the flush at the end of getDeviceCapabilities shows.
        /// </summary>
        public void addCombinationDictionary(XmlNode xmlNode, ref string previewValue, List<string> tempList, bool loop) {
            if (loop) {
                foreach (XmlAttribute attr in xmlNode.Attributes) {
                    if (previewValue != string.Empty) {
                        // A repeated Enumeration key makes Add throw ArgumentException.
                        // getChildNodes rethrows it, and getDeviceCapabilities reports it as a
                        // wrong response format.
                        this.combinationDictionary.Add(previewValue, tempList);
                        this.combinationDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<string, List<string>>>(this.combinationDictionary);
                        tempList.Clear();
                    }

                    previewValue = attr.Value;
                }
            } else {
                this.combinationDictionary.Add(previewValue, tempList);
                this.combinationDictionary = BrDeepCopyUtil.DeepCloneForDataControl<Dictionary<string, List<string>>>(this.combinationDictionary);
                tempList.Clear();
            }
        }

        /// <summary>
        /// Turns one member node into a map from its attribute names to their values; for example,
        /// &lt;xs:element name="a" type="b"/&gt; gives {name: a, type: b}. A node without
        /// attributes adds nothing. Attribute names are unique within one XML element, so this Add
        /// does not meet duplicates.
        /// </summary>
        public void addTypeDictionaryNode(XmlNode xmlNode) {
            foreach (XmlAttribute attr in xmlNode.Attributes) {
                this.tempChildNodeDictionary.Add(attr.Name, attr.Value);
            }
            if (tempChildNodeDictionary.Count > 0) {
                this.tempNodeList.Add(this.tempChildNodeDictionary);
                // Same ordering as in addTypeDictionary: the list is swapped for its
                // DeepCloneForDataControl result before the scratch map it holds is cleared.
                this.tempNodeList = BrDeepCopyUtil.DeepCloneForDataControl<List<Dictionary<string, string>>>(this.tempNodeList);
                tempChildNodeDictionary.Clear();
            }
        }

        /// <summary>
        /// Pre-order walk: each node is handled by the first matching branch and then its children
        /// are walked, so a parent's attributes open a key before its children's entries are
        /// collected. An xs:group directly under xs:schema opens a type, while a nested xs:group
        /// falls through to the member branch. Member nodes are only collected while a type key is
        /// open.
        /// </summary>
        public void getChildNodes(XmlNodeList xmlNodeList) {
            try {
                foreach (XmlNode node in xmlNodeList) {
                    if ((node.Name == "xs:complexType") || (node.Name == "xs:simpleType") || (node.Name == "xs:group" && node.ParentNode.Name == "xs:schema")) {
                        addTypeDictionary(node, ref this.previewTypeValue, this.tempNodeList, true);
                    } else if (node.Name == "xs:annotation" && node.ParentNode.Name == "xs:schema") {
                        addTypeDictionary(node, ref this.previewTypeValue, this.tempNodeList, false);
                    } else if ((node.Name == "xs:element" || node.Name == "xs:enumeration" || node.Name == "xs:minInclusive" || node.Name == "xs:maxInclusive" || node.Name == "xs:group" || node.Name == "xs:minLength") && (previewTypeValue != string.Empty)) {
                        this.addTypeDictionaryNode(node);
                    } else if (node.Name == "Version") {
                        // Version is stored with its inner XML under the key "Version" whether or
                        // not a type key is open, so it joins whichever type list is stored next.
                        this.tempChildNodeDictionary.Add(node.Name, node.InnerXml);
                        this.tempNodeList.Add(this.tempChildNodeDictionary);
                        this.tempNodeList = BrDeepCopyUtil.DeepCloneForDataControl<List<Dictionary<string, string>>>(this.tempNodeList);
                        tempChildNodeDictionary.Clear();
                    } else if (node.Name == "Logic") {
                        addValidationGroupDictionary(node, ref this.previewValidationGroupValue, this.tempList, true);
                    } else if (node.Name == "Combination" && node.ChildNodes.Count > 0) {
                        addValidationGroupDictionary(node, ref this.previewValidationGroupValue, this.tempList, false);
                    } else if (node.Name == "Property") {
                        // Only the name attribute of a Property is collected. A Value's text is
                        // collected only when its parent is Parameter or Property; a Value
                        // anywhere else is ignored.
                        foreach (XmlAttribute attr in node.Attributes) {
                            if (attr.Name == "name") {
                                this.tempList.Add((attr.Value).ToString());
                            }
                        }
                    } else if (node.Name == "Value") {
                        if (node.ParentNode.Name == "Parameter" || node.ParentNode.Name == "Property") {
                            this.tempList.Add(node.InnerXml);
                        }
                    } else if (node.Name == "Enumeration") {
                        this.addCombinationDictionary(node, ref this.previewCombinationValue, this.tempList, true);
                    }

                    if (node.ChildNodes.Count > 0) {
                        getChildNodes(node.ChildNodes);
                    }
                }
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// The same two steps, DispatchWhenFetchIntervalComming and then the private worker, are
        /// used by every fax, address book and MIB method below.
        /// </summary>
        public async Task<BrFaxFeed> ExecuteGetFaxFeed() {
            DispatchWhenFetchIntervalComming();
            return await doExecuteGetFaxFeed().ConfigureAwait(false);
        }

        private async Task<BrFaxFeed> doExecuteGetFaxFeed() {
            try {
                // The session id is fetched before the request and sent as the session_id query
                // parameter. The feed is returned as parsed, with no success check.
                int sessionId = getSessionIdOrException();
                var url = URL_FAX_RX_INDEX();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                using (BrHttpResponse response = await ExecuteGet(faxFactory, url).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    return BrXmlRootElement.Parse<BrFaxFeed>(istream);
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteGet failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task<BrResponses> ExecuteUpdateFaxFeed(BrFaxFeed feed) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteUpdateFaxFeed(feed).ConfigureAwait(false);
        }

        private async Task<BrResponses> doExecuteUpdateFaxFeed(BrFaxFeed feed) {
            try {
                int sessionId = getSessionIdOrException();
                var url = URL_FAX_RX_INDEX();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                // The feed is serialized under the root name "feed" with the fax namespaces and
                // sent by PUT. The reply is parsed as BrResponses.
                BrXmlHttpContent content = BrXmlHttpContent.Create<BrFaxFeed>(BrFaxFeed.NAMESPACE_DICTIONARY, "feed", feed);
                using (BrHttpResponse response = await ExecutePut(responsesFactory, url, content).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    return BrXmlRootElement.Parse<BrResponses>(istream);
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecutePut failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task ExecuteGetFaxImage(Stream os, BrFaxEntry entry) {
            DispatchWhenFetchIntervalComming();
            await doExecuteGetFaxImage(os, entry).ConfigureAwait(false);
        }

        private async Task doExecuteGetFaxImage(Stream os, BrFaxEntry entry) {
            // These checks sit outside the try. A null os or entry therefore surfaces as
            // ArgumentException, and a null image id as BrPhoenixIOException, before any request
            // is made.
            if (os == null || entry == null) {
                throw new ArgumentException("args=null");
            }
            String imageId = entry.getImageId();
            if (imageId == null) {
                throw new BrPhoenixIOException("FaxEntry#getImageId()=null");
            }
            try {
                int sessionId = getSessionIdOrException();
                var url = URL_FAX_RX_IMAGES();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                url = BrTool.Set(url, "image_id", imageId);
                using (BrHttpResponse response = await ExecuteGet(faxFactory, url).ConfigureAwait(false)) {
                    var contentType = response.ContentType;
                    // The Content-Type must match image/tiff as a whole string, ignoring case.
                    // "IMAGE/TIFF" passes, while a value carrying parameters such as "image/tiff;
                    // q=1" is rejected.
                    if (contentType == null || contentType.Equals("image/tiff", StringComparison.OrdinalIgnoreCase) == false) {
                        throw new BrPhoenixIOException("wrong content type=" + (contentType == null ? "null" : contentType));
                    }
                    using (var istream = response.ResponseStream) {
                        // Copies the body in 10240-byte chunks until Read returns 0, flushing
                        // after each write. os is not closed here, so the caller keeps ownership
                        // of it.
                        int BUUFER_SIZE = 10240;
                        byte[] buf = new byte[BUUFER_SIZE];
                        int len = 0;
                        while ((len = istream.Read(buf, 0, BUUFER_SIZE)) > 0) {
                            os.Write(buf, 0, len);
                            os.Flush();
                        }
                    } // try-resources
                }
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteGet failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task<BrVcards> ExecuteGetPhoneBook(BrPhoneBookType phoneBookType) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteGetPhoneBook(phoneBookType).ConfigureAwait(false);
        }

        private async Task<BrVcards> doExecuteGetPhoneBook(BrPhoneBookType phoneBookType) {
            try {
                int sessionId = getSessionIdOrException();
                // The address book entry for the type picks the groups or dials path and the
                // optional type and name query parameters. The add, update and delete workers
                // repeat the same URL building.
                BrPhoneBook bookType = BrPhoneBook.PhoneBooks[phoneBookType];
                Uri url = bookType.isGroup() ? URL_PB_GROUPS() : URL_PB_DIALS();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                if (bookType.getType() != null) {
                    url = BrTool.Set(url, "type", bookType.getType());
                }
                if (bookType.getName() != null) {
                    url = BrTool.Set(url, "name", bookType.getName());
                }
                using (BrHttpResponse response = await ExecuteGet(vcardFactory, url).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    var result = BrXmlRootElement.Parse<BrVcards>(istream);
                    // The result is tagged with the requested type, which the add, update and
                    // delete workers later read back through getPhoneBookType.
                    result.setPhoneBookType(phoneBookType);
                    return result;
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteGet failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task<BrResponses> ExecuteAddPhoneBook(BrVcards vcards) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteAddPhoneBook(vcards).ConfigureAwait(false);
        }

        private async Task<BrResponses> doExecuteAddPhoneBook(BrVcards vcards) {
            // A null or empty vcard list returns an empty BrResponses without asking for a session
            // or contacting the device. Update and delete behave the same way.
            if (vcards.getVcard() == null || vcards.getVcard().Count == 0) {
                return new BrResponses();
            }
            try {
                int sessionId = getSessionIdOrException();
                BrPhoneBook bookType = BrPhoneBook.PhoneBooks[vcards.getPhoneBookType()];
                Uri url = bookType.isGroup() ? URL_PB_GROUPS() : URL_PB_DIALS();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                if (bookType.getType() != null) {
                    url = BrTool.Set(url, "type", bookType.getType());
                }
                if (bookType.getName() != null) {
                    url = BrTool.Set(url, "name", bookType.getName());
                }
                url = BrTool.Set(url, "mode", PB_MODE_STRICT);
                BrXmlHttpContent content = BrXmlHttpContent.Create<BrVcards>(BrVcards.NAMESPACE_DICTIONARY, "vcards", vcards);
                using (var response = await ExecutePost(responsesFactory, url, content).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    var result = BrXmlRootElement.Parse<BrResponses>(istream);
                    // Ids assigned by the device are copied back only when the overall status is
                    // 100.
                    if (result.getStatus() == 100) {
                        updateVcardIds(vcards.getVcard(), result.getResponse());
                    }
                    return result;
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecutePost failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        /// <summary>
        /// Pairs each vcard with the response at the same index, so both lists must have the same
        /// length. Example: three vcards with responses [success id 7, failure, success id -1] set
        /// id 7 on the first vcard only; the other two keep their ids.
        /// </summary>
        private void updateVcardIds(List<BrVcard> vcard, List<BrResponse> response) {
            if (vcard == null || response == null) {
                throw new BrPhoenixIOException("Execute result vcard or response =null");
            }
            if (vcard.Count != response.Count) {
                throw new BrPhoenixIOException("Execute result vcard.size(" + vcard.Count + " != response.size(" + response.Count + ")");
            }
            for (int i = 0; i < vcard.Count; i++) {
                BrResponse res = response[i];
                if (res.isSuccess()) {
                    int id = res.getId();
                    if (id != -1) {
                        vcard[i].setId(id);
                    }
                }
            }
        }

        public async Task<BrResponses> ExecuteUpdatePhoneBook(BrVcards vcards) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteUpdatePhoneBook(vcards).ConfigureAwait(false);
        }

        private async Task<BrResponses> doExecuteUpdatePhoneBook(BrVcards vcards) {
            if (vcards.getVcard() == null || vcards.getVcard().Count == 0) {
                return new BrResponses();
            }
            try {
                int sessionId = getSessionIdOrException();
                BrPhoneBook bookType = BrPhoneBook.PhoneBooks[vcards.getPhoneBookType()];
                Uri url = bookType.isGroup() ? URL_PB_GROUPS() : URL_PB_DIALS();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                if (bookType.getType() != null) {
                    url = BrTool.Set(url, "type", bookType.getType());
                }
                if (bookType.getName() != null) {
                    url = BrTool.Set(url, "name", bookType.getName());
                }
                url = BrTool.Set(url, "mode", PB_MODE_STRICT);
                BrXmlHttpContent content = BrXmlHttpContent.Create<BrVcards>(BrVcards.NAMESPACE_DICTIONARY, "vcards", vcards);
                // Update sends the list by PUT and, unlike add, does not copy ids back into the
                // vcards.
                using (var response = await ExecutePut(responsesFactory, url, content).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    return BrXmlRootElement.Parse<BrResponses>(istream);
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecutePut failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task<BrResponses> ExecuteDeletePhoneBook(BrVcards vcards) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteDeletePhoneBook(vcards).ConfigureAwait(false);
        }

        private async Task<BrResponses> doExecuteDeletePhoneBook(BrVcards vcards) {
            if (vcards.getVcard() == null || vcards.getVcard().Count == 0) {
                return new BrResponses();
            }
            try {
                int sessionId = getSessionIdOrException();
                BrPhoneBook bookType = BrPhoneBook.PhoneBooks[vcards.getPhoneBookType()];
                Uri url = bookType.isGroup() ? URL_PB_GROUPS() : URL_PB_DIALS();
                url = BrTool.Set(url, "session_id", sessionId.ToString());
                if (bookType.getType() != null) {
                    url = BrTool.Set(url, "type", bookType.getType());
                }
                if (bookType.getName() != null) {
                    url = BrTool.Set(url, "name", bookType.getName());
                }
                url = BrTool.Set(url, "mode", PB_MODE_STRICT);
                BrXmlHttpContent content = BrXmlHttpContent.Create<BrVcards>(BrVcards.NAMESPACE_DICTIONARY, "vcards", vcards);
                // The vcards travel as the body of the DELETE request.
                using (var response = await ExecuteDelete(responsesFactory, url, content).ConfigureAwait(false))
                using (var istream = response.ResponseStream) {
                    return BrXmlRootElement.Parse<BrResponses>(istream);
                } // try-resources
            } catch (WebException e) {
                throw CreatePhoenixIOException(e, "ExecuteDelete failed=");
            } catch (ArgumentException e) {
                throw new BrPhoenixIOException("maybe wrong response format", e);
            }
        }

        public async Task<bool> ExecuteSetMib(String content) {
            DispatchWhenFetchIntervalComming();
            return await doExecuteSetMib(content).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts content as UTF-8 JSON with no session id. Returns true only when the reply has a
        /// "response" list and every item's status parses as the integer 0; for example, statuses
        /// "0","0" give true and "0","1" give false. An empty body, a missing key or any exception,
        /// including network errors, gives false. An empty response list counts as all succeeded
        /// and gives true.
        /// </summary>
        private async Task<bool> doExecuteSetMib(String content) {
            try {
                Uri url = URL_SET_MIB();
                HttpContent cont = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
                using (BrHttpResponse response = await ExecutePost(responsesFactory, url, cont).ConfigureAwait(false))
                using (var stream = new StreamReader(response.ResponseStream)) {
                    String text = stream.ReadToEnd();
                    if (text == String.Empty) {
                        return false;
                    }
                    Dictionary<string, List<Dictionary<string, string>>> result = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(text);
                    if (result.ContainsKey("response") == false) {
                        return false;
                    }
                    int count = 0;
                    List<Dictionary<string, string>> lst = result["response"];
                    foreach (var dic in lst) {
                        int status;
                        if (dic.ContainsKey("status") && Int32.TryParse(dic["status"], out status) && status == 0) {
                            count++;
                        }
                    }
                    return lst.Count == count;
                }
            } catch {
                return false;
            }
        }

        // - - - - - - - - - - - - - - - - - - -
        // create BrPhoenixIOException from WebException
        // - - - - - - - - - - - - - - - - - - -
        private static BrPhoenixIOException CreatePhoenixIOException(WebException webException, String errorMessageBase) {
            // With a recognised response, the numeric code is appended to errorMessageBase, as in
            // "ExecuteGet failed=500". Without one, 404 is used as the status code and the message
            // says no response came back.
            HttpStatusCode? statusCode = GetStatusCode(webException.Response);
            int statusCodeInt;
            string errorMessage;
            if (statusCode.HasValue) {
                statusCodeInt = (int)statusCode.Value;
                errorMessage = errorMessageBase + statusCodeInt;
            } else {
                statusCodeInt = (int)HttpStatusCode.NotFound;
                errorMessage = errorMessageBase + "No respose from Server";
            }
            return new BrPhoenixIOException(errorMessage, webException, statusCodeInt);
        }

        /// <summary>
        /// Reads the status from a standard HttpWebResponse or from a BrHttpWebResponse. Any other
        /// type, or a null response, gives null.
        /// </summary>
        public static HttpStatusCode? GetStatusCode(WebResponse response) {
            HttpWebResponse httpResponse = response as HttpWebResponse;
            if (httpResponse != null) {
                return httpResponse.StatusCode;
            }
            BrHttpWebResponse brResponse = response as BrHttpWebResponse;
            if (brResponse != null) {
                return brResponse.StatusCode;
            }
            return null;
        }

        private static class CertificateCallbacks {
            public static RemoteCertificateValidationCallback ValidationCallback;
        }

        /// <summary>
        /// The key currently open for each of the three maps during a getDeviceCapabilities walk;
        /// an empty string means no key is open. These fields are passed by ref to the add helpers,
        /// which update them in place.
        /// </summary>
        private string previewTypeValue = string.Empty;
        private string previewValidationGroupValue = string.Empty;
        private string previewCombinationValue = string.Empty;
    }
}
