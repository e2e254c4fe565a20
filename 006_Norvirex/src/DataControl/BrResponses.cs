/*
 * Wraps a batch of responses under a root responses element, with an overall status and one
 * response element per entry. isSuccess and getFirstError check the top-level status before the
 * entries; getFirstResponse checks only the entries. Each method scans the entries in list order,
 * so response must not be null when they run.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl{

    /// <summary>
    /// Response set
    /// </summary>
    [XmlRootAttribute("responses")]
    public class BrResponses: BrXmlRootElement{

        public const string ELEMENT_NAME = "responses";

        // Status code (success = 100)
        [XmlElement("status")]
        public int status{get;set;}

        [XmlElement("response")]
        public List<BrResponse> response{get;set;}


        /// <summary>
        /// Declares the prefix ba for the BA namespace and an empty default namespace when
        /// serializing this tree.
        /// </summary>
        public static XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces(
                new System.Xml.XmlQualifiedName[]{
                    new System.Xml.XmlQualifiedName("ba"     , BrAddressBookSchemaKeywords.BA_NS     ),
                    new System.Xml.XmlQualifiedName(""       , ""     )
        });

        /// <summary>
        /// Success needs the base check, a top-level status of 100 and 100 on every entry; an empty
        /// list passes on the first two checks alone.
        /// </summary>
        public override bool isSuccess(){
            if( ! base.isSuccess() ){ return false; }
            if( this.status != BrResponse.STATUS_SUCCESS){ return false; }
            foreach (BrResponse res in response) {
                if (res.getStatus() != BrResponse.STATUS_SUCCESS) {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// The top-level status is tested against 100, but the entries are tested against
        /// trueStatus. For example, top-level 100 with entries 100 and 310 and trueStatus 100 gives
        /// 310. If nothing differs, trueStatus itself is returned.
        /// </summary>
        public int getFirstError(int trueStatus) {
            if (this.status !=  BrResponse.STATUS_SUCCESS) {
                return this.status;
            }
            foreach (BrResponse res in response) {
                if (res.getStatus() != trueStatus) {
                    return res.getStatus();
                }
            }
            return trueStatus;
        }

        /// <summary>
        /// Ignores the top-level status and returns the first entry whose status is not 100.
        /// </summary>
        public BrResponse getFirstResponse(BrResponse defaultResponseWhenNoErr) {
            foreach (BrResponse res in response) {
                if (res.getStatus() != BrResponse.STATUS_SUCCESS) {
                    return res;
                }
            }
            return defaultResponseWhenNoErr;
        }

        public List<BrResponse> getResponse() {
            return this.response;
        }

        public int getStatus() {
            return this.status;
        }
    }
}
