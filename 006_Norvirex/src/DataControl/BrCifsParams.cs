/*
 * Holds the settings for sending a file to a CIFS share: host, store directory, file name,
 * authentication method, user, password and Kerberos server. Each is bound to an XML element of
 * the same name. Authentication is kept as the string found in the XML and is converted to and
 * from BrAuthMethod through BrEnumDictionaries.AuthMethodTable on access. toJsonObject extends the
 * base JSON object with every field.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl {
    public class BrCifsParams : BrIoBase {

        /// <summary>
        /// Length limits for the string fields. None of the setters in this class checks them.
        /// </summary>
        public const int STOREDIR_STRING_MAX = 60;
        public const int FILENAME_STRING_MAX = 64;
        public static int HOST_STRING_MAX = 64;
        public const int USER_STRING_MAX = 96;
        public const int PASSWORD_STRING_MAX = 32;
        public const int KERBOROSSERVER_STRING_MAX = 64;

        [XmlElementAttribute("Host")]
        public string host { get; set; }

        [XmlElementAttribute("StoreDir")]
        public string storeDir { get; set; }

        [XmlElementAttribute("FileName")]
        public string fileName { get; set; }

        [XmlElementAttribute("AuthMethod")]
        public string authMethod { get; set; }

        [XmlElementAttribute("User")]
        public string user { get; set; }

        [XmlElementAttribute("Password")]
        public string password { get; set; }

        [XmlElementAttribute("KerberosServer")]
        public string kerberosServer { get; set; }


        public string getHost() {
            return host;
        }

        public void setHost(string host) {
            this.host = host;
        }

        public string getStoreDir() {
            return storeDir;
        }

        public void setStoreDir(string storeDir) {
            this.storeDir = storeDir;
        }

        public string getFileName() {
            return fileName;
        }

        public void setFileName(string fileName) {
            this.fileName = fileName;
        }

        /// <summary>
        /// Maps the stored XML string back to the enum through AuthMethodTable, so callers always
        /// see a BrAuthMethod even though the property holds text.
        /// </summary>
        public BrAuthMethod getAuthMethod() {
            return BrTool.GetEnumFromString<BrAuthMethod>(authMethod, BrEnumDictionaries.AuthMethodTable);
        }
        public void setAuthMethod(BrAuthMethod authMethod) {
            // NOTSET is stored as null, which makes XmlSerializer leave the AuthMethod element
            // out. Any other value is replaced by its table string before it is stored.
            this.authMethod = authMethod == BrAuthMethod.NOTSET ? null : BrEnumDictionaries.AuthMethodTable[authMethod];
        }

        public string getUser() {
            return user;
        }

        public void setUser(string user) {
            this.user = user;
        }

        public string getPassword() {
            return password;
        }

        public void setPassword(string password) {
            this.password = password;
        }

        public string getKerberosServer() {
            return kerberosServer;
        }

        public void setKerberosServer(string kerberosServer) {
            this.kerberosServer = kerberosServer;
        }

        public override BrJsonObject toJsonObject() {
            BrJsonObject io = base.toJsonObject();
            io.put("Host", getHost());
            io.put("StoreDir", getStoreDir());
            io.put("FileName", getFileName());
            // Unlike the other entries, this one is keyed by the enum type name, and its value is
            // the enum member name rather than the XML string held in authMethod.
            io.put(typeof(BrAuthMethod).Name, getAuthMethod().ToString());
            io.put("User", getUser());
            io.put("Password", getPassword());
            io.put("KerberosServer", getKerberosServer());

            return io;
        }
    }
}
