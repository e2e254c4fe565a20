/*
 * Builds SNMP v1 get requests for a set of query objects, sends them through the BrSnmpClient
 * given at construction, and stores each reply's value in the object that asked for it. Each query
 * class fixes one OID and one value type, and its Convert turns the returned ASN.1 node into that
 * type, or null when the node is of another kind. EvaluateOIDs clears every object first, then
 * sends again without any object the agent rejects by error index. After it returns, a caller
 * reads GetValue, IsEvaluated and GetSnmpResult on each object. The request id counter is the only
 * state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Reads the device's MIB objects over a connected BrSnmpClient. Each query object keeps its
    /// own value and the result of the request that read it.
    /// </summary>
    public partial class BrOID
    {
        /// <summary>
        /// Read community sent with every request this class builds.
        /// </summary>
        private const string READ_COMMUNITY = "public";

        /// <summary>
        /// SNMP v1 is sent as version 0.
        /// </summary>
        private const int SNMP_VERSION_1 = 0;

        private readonly BrSnmpClient _client;

        /// <summary>
        /// Incremented once for each request built, so the first request carries id 1 and each
        /// resend after an error index gets a new id.
        /// </summary>
        private int _requestId;

        public BrOID(BrSnmpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Reads all the objects with get requests, each waiting wait milliseconds and sent again
        /// up to retry times. An SNMP v1 agent answers an object it doesn't hold with an error for
        /// the whole request and that object's index: the object keeps that result, and the
        /// request is sent again without it, so each of the others is still read.
        /// </summary>
        public void EvaluateOIDs(IEnumerable<MIBQueryObject> queryObjects, int wait = 1000, int retry = 3)
        {
            // Works on a copy, so removing rejected objects leaves the caller's sequence
            // untouched.
            var pending = queryObjects.ToList();
            // Clears each object's value and result before any request, so if a request throws, no
            // object keeps a value from an earlier evaluation.
            pending.ForEach(o => o.SetResult(null, null));
            while (pending.Count > 0)
            {
                // A new request is built on every pass because the set of objects may have shrunk
                // since the last one.
                var request = new BrSnmpRequest(BrAsn1ProtocolDataUnit.Function.Get, SNMP_VERSION_1, ++_requestId, READ_COMMUNITY);
                // Each object is sent with a NULL value, as get requests carry. Varbinds are added
                // in the order of pending, which lets an error index point back into that list.
                pending.ForEach(o => request.AddVarbind(o.Mib, new BrAsn1Null()));
                var result = _client.RequestSet(request, wait, retry);
                // The error index counts from 1. An index of 0 or past the list is not tied to an
                // object, so it falls through and every object gets the error result with a null
                // value. Example: with pending [A, B, C] and error index 2, B keeps the error
                // result and the next request carries A and C.
                if (result.State == BrSnmpResult.SnmpState.Error && result.ErrorIndex >= 1 && result.ErrorIndex <= pending.Count)
                {
                    // A null node leaves B's value empty and IsEvaluated false, while
                    // GetSnmpResult still shows why.
                    pending[result.ErrorIndex - 1].SetResult(result, null);
                    pending.RemoveAt(result.ErrorIndex - 1);
                    // Each pass either removes one object or ends the loop, so an evaluation sends
                    // at most one request per object.
                    continue;
                }
                foreach (var o in pending)
                {
                    // The reply's entries are matched by MIB equality, not by position. When the
                    // state isn't Successful, or the reply lacks the object, the value is null and
                    // the object reads as not evaluated.
                    var value = result.State == BrSnmpResult.SnmpState.Successful ?
                        result.Results.FirstOrDefault(r => o.Mib.Equals(r.Key)).Value : null;
                    o.SetResult(result, value);
                }
                // One reply without a usable error index settles every remaining object.
                break;
            }
        }

        /// <summary>
        /// The only query kind, and every OID_ class below uses it.
        /// </summary>
        public enum MIBQueryType
        {
            GET_REQUEST,
        }

        /// <summary>
        /// Marks the objects that callers pick out of a list of results.
        /// </summary>
        public enum PredefinedOidType
        {
            /// <summary>
            /// Objects whose constructor sets no type keep None.
            /// </summary>
            None,
            BrMyPrintEnable,
            Boc,
            BocOpe,
        }

        /// <summary>
        /// Holds one OID and the outcome of its last evaluation. SetResult is internal, so code
        /// outside this assembly reads results but cannot set them.
        /// </summary>
        public abstract class MIBQueryObject
        {
            /// <summary>
            /// The whole result of the request that last carried this object, which may be shared
            /// with the other objects sent in that request. It is null after the clearing pass.
            /// </summary>
            private BrSnmpResult _result;

            private bool _evaluated;

            protected MIBQueryObject(MIBQueryType type, string oid)
            {
                QueryType = type;
                // The OID is given in dotted form and kept as a BrMIB, which EvaluateOIDs compares
                // with the keys in the reply.
                Mib = new BrMIB(oid);
            }

            public BrMIB Mib { get; }

            public MIBQueryType QueryType { get; }

            /// <summary>
            /// None unless a subclass constructor sets it.
            /// </summary>
            public PredefinedOidType OidType { get; protected set; }

            /// <summary>
            /// True when the last evaluation read a value of this object's type.
            /// </summary>
            public bool IsEvaluated()
            {
                return _evaluated;
            }

            public BrSnmpResult GetSnmpResult()
            {
                return _result;
            }

            internal void SetResult(BrSnmpResult result, BrAsn1Node node)
            {
                _result = result;
                // _evaluated comes from SetValue, so a reply whose node is of the wrong type still
                // counts as not evaluated.
                _evaluated = SetValue(node);
            }

            /// <summary>
            /// Takes the value from the node (null clears it); false when the node isn't of this
            /// object's type.
            /// </summary>
            protected abstract bool SetValue(BrAsn1Node node);
        }

        public abstract class MIBQueryObject<T> : MIBQueryObject
        {
            private T _value;

            protected MIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            public T GetValue()
            {
                return _value;
            }

            protected override bool SetValue(BrAsn1Node node)
            {
                // For int? and bool? the default is null, as it is for the reference types, so a
                // missing node always gives false. A flag read as 0 gives false, which is not
                // null, so it still counts as evaluated.
                _value = node == null ? default : Convert(node);
                return _value != null;
            }

            /// <summary>
            /// The value, or null when the node isn't of this object's type.
            /// </summary>
            protected abstract T Convert(BrAsn1Node node);
        }

        public class IntegerMIBQueryObject : MIBQueryObject<int?>
        {
            public IntegerMIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            protected override int? Convert(BrAsn1Node node)
            {
                // A node of another kind, such as an octet string, gives null.
                return (node as BrAsn1Integer)?.GetValue();
            }
        }

        /// <summary>
        /// An integer flag: 1 is true.
        /// </summary>
        public class BooleanMIBQueryObject : MIBQueryObject<bool?>
        {
            public BooleanMIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            protected override bool? Convert(BrAsn1Node node)
            {
                // Any integer other than 1, for example 0 or 2, is false. A node that is not an
                // integer gives null.
                return node is BrAsn1Integer i ? i.GetValue() == 1 : (bool?)null;
            }
        }

        public class StringMIBQueryObject : MIBQueryObject<string>
        {
            public StringMIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            protected override string Convert(BrAsn1Node node)
            {
                // Only octet strings are taken, and the text comes from BrAsn1OctetString's own
                // conversion.
                return (node as BrAsn1OctetString)?.GetStringValue();
            }
        }

        public class OctetStringMIBQueryObject : MIBQueryObject<byte[]>
        {
            public OctetStringMIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            protected override byte[] Convert(BrAsn1Node node)
            {
                // The raw bytes, for values such as MAC addresses that are not text.
                return (node as BrAsn1OctetString)?.GetValue();
            }
        }

        /// <summary>
        /// An octet string holding one small integer per byte.
        /// </summary>
        public class IntegerListMIBQueryObject : MIBQueryObject<List<int>>
        {
            public IntegerListMIBQueryObject(MIBQueryType type, string oid) : base(type, oid)
            {
            }

            protected override List<int> Convert(BrAsn1Node node)
            {
                // Each byte becomes an int from 0 to 255. For example, bytes 0x01 0x03 give [1,
                // 3].
                return (node as BrAsn1OctetString)?.GetValue().Select(b => (int)b).ToList();
            }
        }

        /// <summary>
        /// Standard objects: MIB-II (RFC 1213), Host Resources (RFC 2790), Printer MIB (RFC 3805).
        /// </summary>
        private static class StandardOids
        {
            /// <summary>
            /// Scalar objects end in .0. Table columns instead end in the row index, here 1 for the
            /// first interface, device or printer.
            /// </summary>
            internal const string SysName = "1.3.6.1.2.1.1.5.0";
            internal const string SysLocation = "1.3.6.1.2.1.1.6.0";
            internal const string IfPhysAddress1 = "1.3.6.1.2.1.2.2.1.6.1";
            internal const string HrDeviceDescr1 = "1.3.6.1.2.1.25.3.2.1.3.1";
            internal const string PrtGeneralSerialNumber1 = "1.3.6.1.2.1.43.5.1.1.17.1";
            internal const string PrtConsoleDisplayBufferText11 = "1.3.6.1.2.1.43.16.5.1.2.1.1";
        }

        /// <summary>
        /// The vendor's objects that the tree names but doesn't number: their numbers are
        /// assigned here, in this one table, under the vendor prefix that the installer's own OIDs
        /// use (1.3.6.1.4.1.2435). The stand-in printer's data file answers the same numbers.
        /// </summary>
        private static class VendorOids
        {
            /// <summary>
            /// The trailing dot lets each name append its number and the scalar .0, for example
            /// VendorID becomes PREFIX + "1.0".
            /// </summary>
            private const string PREFIX = "1.3.6.1.4.1.2435.99.";
            internal const string VendorID = PREFIX + "1.0";
            internal const string VendorName = PREFIX + "2.0";
            internal const string DeviceID = PREFIX + "3.0";
            internal const string PrintEngineType = PREFIX + "4.0";
            internal const string ScanSupport = PREFIX + "5.0";
            internal const string FaxSupport = PREFIX + "6.0";
            internal const string PhoenixSupport = PREFIX + "7.0";
            internal const string PhoenixVersion = PREFIX + "8.0";
            internal const string PhoenixCapabilityType = PREFIX + "9.0";
            internal const string PhoenixCapabilityStatus = PREFIX + "10.0";
            internal const string LanMac = PREFIX + "11.0";
            internal const string WlanMac = PREFIX + "12.0";
            internal const string WidiMac = PREFIX + "13.0";
            internal const string PCAppWorkflowSupport = PREFIX + "14.0";
            internal const string BOCSupport = PREFIX + "15.0";
            internal const string BrMultiIfActiveIf = PREFIX + "16.0";
            internal const string ButtonRegistrationSupport = PREFIX + "17.0";
            internal const string SupportIPS = PREFIX + "18.0";
            internal const string BrBolAuthPanelType = PREFIX + "19.0";
            internal const string BOCEnable = PREFIX + "20.0";
            internal const string BOCOPEEnable = PREFIX + "21.0";
            internal const string BrMySoraClientEnable = PREFIX + "22.0";
        }

        /// <summary>
        /// Each OID_ class pairs one fixed OID with a value type. A caller creates one object per
        /// value to read and passes them together to EvaluateOIDs.
        /// </summary>
        public class OID_NodeName : StringMIBQueryObject
        {
            public OID_NodeName() : base(MIBQueryType.GET_REQUEST, StandardOids.SysName) { }
        }

        public class OID_Location : StringMIBQueryObject
        {
            public OID_Location() : base(MIBQueryType.GET_REQUEST, StandardOids.SysLocation) { }
        }

        public class OID_InterfaceMacAddress : OctetStringMIBQueryObject
        {
            /// <summary>
            /// The physical address of interface 1, kept as raw bytes.
            /// </summary>
            public OID_InterfaceMacAddress() : base(MIBQueryType.GET_REQUEST, StandardOids.IfPhysAddress1) { }
        }

        public class OID_ModelName : StringMIBQueryObject
        {
            public OID_ModelName() : base(MIBQueryType.GET_REQUEST, StandardOids.HrDeviceDescr1) { }
        }

        public class OID_SerialNumber : StringMIBQueryObject
        {
            public OID_SerialNumber() : base(MIBQueryType.GET_REQUEST, StandardOids.PrtGeneralSerialNumber1) { }
        }

        public class OID_StatusDisplay : StringMIBQueryObject
        {
            public OID_StatusDisplay() : base(MIBQueryType.GET_REQUEST, StandardOids.PrtConsoleDisplayBufferText11) { }
        }

        public class OID_VendorID : IntegerMIBQueryObject
        {
            public OID_VendorID() : base(MIBQueryType.GET_REQUEST, VendorOids.VendorID) { }
        }

        public class OID_VendorName : StringMIBQueryObject
        {
            public OID_VendorName() : base(MIBQueryType.GET_REQUEST, VendorOids.VendorName) { }
        }

        /// <summary>
        /// The IEEE 1284 device ID ("MFG:...;MDL:...;").
        /// </summary>
        public class OID_DeviceID : StringMIBQueryObject
        {
            public OID_DeviceID() : base(MIBQueryType.GET_REQUEST, VendorOids.DeviceID) { }

            /// <summary>
            /// The manufacturer field (MFG or MANUFACTURER), or null when there is none.
            /// </summary>
            public string GetMFG()
            {
                // Fields are split on ';' and then once on ':', so a colon inside a value stays in
                // it. Keys are trimmed and compared without case. Example: "MFG:Maker;MDL:M1;"
                // gives "Maker", and the empty last field is skipped. A null value becomes an
                // empty string, which yields null.
                return (GetValue() ?? "").Split(';')
                    .Select(field => field.Split(new[] { ':' }, 2))
                    .Where(kv => kv.Length == 2 &&
                        (kv[0].Trim().Equals("MFG", StringComparison.OrdinalIgnoreCase) ||
                         kv[0].Trim().Equals("MANUFACTURER", StringComparison.OrdinalIgnoreCase)))
                    .Select(kv => kv[1].Trim())
                    .FirstOrDefault();
            }
        }

        public class OID_PrintEngineType : IntegerMIBQueryObject
        {
            /// <summary>
            /// Read as a plain integer. BrPrinterModelType gives its values 1 to 3 as inkjet, laser
            /// and LED.
            /// </summary>
            public OID_PrintEngineType() : base(MIBQueryType.GET_REQUEST, VendorOids.PrintEngineType) { }
        }

        public class OID_ScanSupport : BooleanMIBQueryObject
        {
            /// <summary>
            /// This class and the other Boolean ones treat only the integer 1 as supported.
            /// </summary>
            public OID_ScanSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.ScanSupport) { }
        }

        public class OID_FaxSupport : BooleanMIBQueryObject
        {
            public OID_FaxSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.FaxSupport) { }
        }

        public class OID_PhoenixSupport : BooleanMIBQueryObject
        {
            public OID_PhoenixSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.PhoenixSupport) { }
        }

        public class OID_PhoenixVersion : IntegerMIBQueryObject
        {
            public OID_PhoenixVersion() : base(MIBQueryType.GET_REQUEST, VendorOids.PhoenixVersion) { }
        }

        public class OID_PhoenixCapabilityType : IntegerListMIBQueryObject
        {
            /// <summary>
            /// Both capability objects come back as lists with one integer per byte.
            /// </summary>
            public OID_PhoenixCapabilityType() : base(MIBQueryType.GET_REQUEST, VendorOids.PhoenixCapabilityType) { }
        }

        public class OID_PhoenixCapabilityStatus : IntegerListMIBQueryObject
        {
            public OID_PhoenixCapabilityStatus() : base(MIBQueryType.GET_REQUEST, VendorOids.PhoenixCapabilityStatus) { }
        }

        public class OID_LanMac : OctetStringMIBQueryObject
        {
            public OID_LanMac() : base(MIBQueryType.GET_REQUEST, VendorOids.LanMac) { }
        }

        public class OID_WlanMac : OctetStringMIBQueryObject
        {
            public OID_WlanMac() : base(MIBQueryType.GET_REQUEST, VendorOids.WlanMac) { }
        }

        public class OID_WidiMac : OctetStringMIBQueryObject
        {
            public OID_WidiMac() : base(MIBQueryType.GET_REQUEST, VendorOids.WidiMac) { }
        }

        public class OID_PCAppWorkflowSupport : BooleanMIBQueryObject
        {
            public OID_PCAppWorkflowSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.PCAppWorkflowSupport) { }
        }

        public class OID_BOCSupport : IntegerMIBQueryObject
        {
            /// <summary>
            /// Read as an integer rather than a flag, so values other than 0 and 1 are kept.
            /// </summary>
            public OID_BOCSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.BOCSupport) { }
        }

        public class OID_BrMultiIfActiveIf : IntegerMIBQueryObject
        {
            public OID_BrMultiIfActiveIf() : base(MIBQueryType.GET_REQUEST, VendorOids.BrMultiIfActiveIf) { }
        }

        public class OID_ButtonRegistrationSupport : IntegerMIBQueryObject
        {
            public OID_ButtonRegistrationSupport() : base(MIBQueryType.GET_REQUEST, VendorOids.ButtonRegistrationSupport) { }
        }

        public class OID_SupportIPS : IntegerMIBQueryObject
        {
            public OID_SupportIPS() : base(MIBQueryType.GET_REQUEST, VendorOids.SupportIPS) { }
        }

        public class OID_BrBolAuthPanelType : IntegerMIBQueryObject
        {
            public OID_BrBolAuthPanelType() : base(MIBQueryType.GET_REQUEST, VendorOids.BrBolAuthPanelType) { }
        }

        public class OID_BOCEnable : IntegerMIBQueryObject
        {
            /// <summary>
            /// OidType Boc lets callers pick this object out of a list of results.
            /// </summary>
            public OID_BOCEnable() : base(MIBQueryType.GET_REQUEST, VendorOids.BOCEnable) { OidType = PredefinedOidType.Boc; }
        }

        public class OID_BOCOPEEnable : IntegerMIBQueryObject
        {
            /// <summary>
            /// Marked BocOpe for the same lookup.
            /// </summary>
            public OID_BOCOPEEnable() : base(MIBQueryType.GET_REQUEST, VendorOids.BOCOPEEnable) { OidType = PredefinedOidType.BocOpe; }
        }

        public class OID_BrMySoraClientEnable : IntegerMIBQueryObject
        {
            /// <summary>
            /// Marked BrMyPrintEnable, the type callers search for to find this object.
            /// </summary>
            public OID_BrMySoraClientEnable() : base(MIBQueryType.GET_REQUEST, VendorOids.BrMySoraClientEnable) { OidType = PredefinedOidType.BrMyPrintEnable; }
        }
    }
}
