/*
 * Carries an optional CIFS parameter block for an I/O element, read from and written to the
 * CifsParams XML element. Its JSON form adds that block to the base object under the BrCifsParams
 * type name, or null when it is unset.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl {
    public class BrCifs : BrIoBase {

        [XmlElementAttribute("CifsParams")]
        public BrCifsParams cifsParams { get; set; }

        public BrCifsParams getCifsParams() {
            return cifsParams;
        }

        public void setCifsParams(BrCifsParams cifsParams) {
            this.cifsParams = cifsParams;
        }

        public override BrJsonObject toJsonObject() {
            BrJsonObject io = base.toJsonObject();
            io.put(typeof(BrCifsParams).Name, getCifsParams() != null ? getCifsParams().toJsonObject() : null);
            return io;
        }
    }
}
