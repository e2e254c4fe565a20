/*
 * Represents one result entry with a status code and a location, both serialized as plain child
 * elements. Status 100 is the only value isSuccess accepts, and getId returns the location.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl { 

    public class BrResponse: BrXmlBase { 

        /// <summary>
        /// Codes group by hundreds: 2xx request parameters, 3xx request body, 4xx fields, 5xx
        /// resources, 900 unknown.
        /// </summary>
        public const int STATUS_SUCCESS = 100; 
        public const int STATUS_ERR_RQPARAMS = 200; 
        public const int STATUS_ERR_RQPARAMS_ENOUGH_PARAMS = 210; 
        public const int STATUS_ERR_RQBODY_BAD = 300; 
        public const int STATUS_ERR_RQBODY_NOTFOUND = 310; 
        public const int STATUS_ERR_RQBODY_ANALYZE = 320; 
        public const int STATUS_ERR_FIELD = 400; 
        public const int STATUS_ERR_FIELD_ENOUGH_PARAMS = 410; 
        public const int STATUS_ERR_OUT_OF_MEMORY = 510; 
        public const int STATUS_ERR_PERMISSION_DENIED = 520; 
        public const int STATUS_ERR_UNKNOWN = 900;


        [XmlElement("location")]
        public int location {get; set;}

        [XmlElement("status")]
        public int status {get; set;}


        public BrResponse() 
        {
        }

        public BrResponse(int status) {
            this.status = status;
        }

        public BrResponse(int location, int status) {
            this.location = location;
            this.status = status;
        }

        public int getStatus() {
            return this.status;
        }

        public int getId() {
            return this.location;
        }

        public bool isSuccess(){
            return status == STATUS_SUCCESS;
        }


        /// <summary>
        /// A single shared instance with status 100 and location 0.
        /// </summary>
        public static BrResponse RESPONSE_SUCCESS = new BrResponse(STATUS_SUCCESS);
    }
}
