/*
 * Binds an address-book member to a contact id, held as the qualified XML attribute ba:contact-id,
 * and wraps a list of such members for serialization. The nested BrContactId has four parts (dial
 * minor, phone book name, numeric id and index) and turns them into a period-joined string and
 * back. BrBaMember keeps only that string and rebuilds a BrContactId when asked. A member can be
 * built from a BrContactId, or from a vcard and an index, in which case BrPhoneBook.PhoneBooks
 * supplies the first two parts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization; 

namespace Norvirex.DataControl
{
    //
    // Description :   Bind VCard and Contactid.
    //
    public class BrBaMember : BrXmlBase {

        [XmlAttribute("contact-id",Namespace=BrAddressBookSchemaKeywords.BA_NS,Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string baContactId{ get; set; }
            
        /// <summary>
        /// Two members match when this id string is set and equals the other's; a null id on the
        /// other side gives false. When this id is null, the base class decides.
        /// </summary>
        public override bool Equals(object o) {
            if(o != null && o is BrBaMember && this.baContactId != null) {
                return this.baContactId.Equals( ((BrBaMember)o).baContactId );
            }
            return base.Equals(o);
        }

        public override int GetHashCode() {
            return (baContactId != null ? baContactId.GetHashCode() : 0) ^ base.GetHashCode();
        }


        /// <summary>
        /// Returns null rather than throwing when the id is null, does not split into exactly four
        /// pieces, or has a non-numeric id or index. For example, "speed.standard.5" has three
        /// pieces and yields null.
        /// </summary>
        public BrContactId getContactId() {
            if (baContactId == null) {
                return null;
            }
            string[] periods = baContactId.Split('.');
            if (periods == null || periods.Length != 4) {
                return null;
            }
            try {
                BrContactId cid = new BrContactId();
                int count = 0;
                cid.dialMinor = periods[count++];
                cid.pbName = periods[count++];
                cid.id = int.Parse(periods[count++]);
                // A number outside the int range raises OverflowException, which none of these
                // handlers catch, so it reaches the caller.
                cid.setIndex(int.Parse(periods[count++]));

                return cid;
            }
            catch (NullReferenceException e) {
                string errorstr = e.Message;

            }
            catch (IndexOutOfRangeException e) {
                string errorstr = e.Message;
            }
            catch (FormatException e) {
                string errorstr = e.Message;
            }
            return null;
        }

        /// <summary>
        /// newContactId must not be null. If any of its parts is unset, its ToString yields null
        /// and the member is left with a null id.
        /// </summary>
        public BrBaMember setContactId(BrContactId newContactId) {
            this.baContactId = newContactId.ToString();
            return this;
        }

        public BrBaMember() {
        }

        public BrBaMember(BrContactId cid) {
            this.baContactId = cid.ToString();
        }

        /// <summary>
        /// Throws IndexOutOfRangeException when the vcard has no contact info at idx. Otherwise the
        /// id comes from the vcard's phone book type, its id and idx, so a Speed vcard with id 5
        /// and idx 2 gives "speed.standard.5.2".
        /// </summary>
        public BrBaMember(BrVcard vcard, int idx) {
            BrPhoneBookType phone_book_type = vcard.getPhoneBookType();
            BrContactInfoBase info = vcard.getContactInfo(idx);
            int numberId = vcard.getId();
            if (info == null) {
                throw new IndexOutOfRangeException("contact info not found in idx=" + idx + " of vcard id=" + vcard.getId());
            }
            BrContactId id = new BrContactId(phone_book_type, numberId, idx);

            this.baContactId = id.ToString();
        }
   
        public class BrContactId : BrContactInfoBase
        {
            private static readonly string PERIOD = ".";

            public string dialMinor;
            public string pbName;

            /// <summary>
            /// Equal when both render to the same string; if either renders to null, the index-only
            /// comparison in BrContactInfoBase decides.
            /// </summary>
            public override bool Equals(object o) {
            if ( o != null && o is BrContactId ){
                String oStr = o.ToString();
            String str = this.ToString();
            if(oStr != null && str != null){
                return str.Equals(  oStr );
            }}
            return base.Equals(o);
            }


        public override int GetHashCode() {
            int hash = this.dialMinor != null ? this.dialMinor.GetHashCode() : 0;
                int hash_pbName = this.pbName != null ? this.pbName.GetHashCode() : 0;
                int hash_id = this.id;

            return hash ^ hash_pbName ^ hash_id ^ base.GetHashCode();
        }


            public string getDialMinor() {
                return this.dialMinor;
            }

            public string getDialName() {
                return this.pbName;
            }

            public int getId() {
                return this.id;
            }

            public int id = -1;

            public BrContactId() {

            }

            /// <summary>
            /// Throws KeyNotFoundException when phoneBookType is not a key of
            /// BrPhoneBook.PhoneBooks. For Group the type part is null, so the result renders as
            /// null.
            /// </summary>
            public BrContactId(BrPhoneBookType phoneBookType, int id1, int idx1) {
                BrPhoneBook pb = BrPhoneBook.PhoneBooks[phoneBookType];
                this.dialMinor = pb.getType();
                this.pbName = pb.getName();
                this.id = id1;
                this.setIndex(idx1);
            }
            
            public static BrContactId parse(string cidString) {
                return new BrContactId(cidString);
            }

            private BrContactId(string cidString) {
                // Exactly four period-separated pieces are needed, so a type or name that contains
                // a period cannot round-trip. Every parse failure surfaces as
                // BrPhoenixFormatException.
                string[] periods = cidString.Trim().Split(PERIOD.ToCharArray());
                if (periods == null || periods.Length != 4) {
                    throw new BrPhoenixFormatException("wrong contact id format");
                }
                try {
                    int count = 0;
                    this.dialMinor = periods[count++];
                    this.pbName = periods[count++];
                    this.id = int.Parse(periods[count++]);
                    this.setIndex(int.Parse(periods[count++]));
                }
                catch (NullReferenceException e) {
                    throw new BrPhoenixFormatException("wrong contact id format1", e);
                }
                catch (IndexOutOfRangeException e) {
                    throw new BrPhoenixFormatException("wrong contact id format2", e);
                }
                catch (FormatException e) {
                    throw new BrPhoenixFormatException("wrong contact id format3", e);
                }
            }

            /// <summary>
            /// Joins the parts as dialMinor.pbName.id.index, for example "speed.standard.5.2".
            /// Returns null as soon as one part is unset, with -1 marking an unset id or index.
            /// </summary>
            public override string ToString() {
                String str = "";
                if (dialMinor == null) {
                    return null;
                }
                str = str + dialMinor + PERIOD;

                if (pbName == null) {
                    return null;
                }
                str = str + pbName + PERIOD;

                if (id == -1) {
                    return null;
                }
                str = str + id.ToString() + PERIOD;

                if (getIndex() == -1) {
                    return null;
                }
                str = str + getIndex().ToString();

                return str;
            }
        }

    }





    public class BrBaMembers :BrXmlBase {

        [XmlElement("member", Namespace=BrAddressBookSchemaKeywords.BA_NS)]
        public List<BrBaMember> baMember { get; set; }

        public List<BrBaMember> getMember() {
            return this.baMember;
        }

        public BrBaMembers setMember(List<BrBaMember> newMember) {
            this.baMember = newMember;
            return this;
        }
    }
}
