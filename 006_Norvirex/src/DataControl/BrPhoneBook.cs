/*
 * Keeps a fixed table from phone book type to sub URL, dial type and name, filled once by the
 * static constructor, and resolves types back from strings. BrContactId reads type and name from
 * this table to build ids. The valueOf overloads walk the same table to map a type and name, a
 * contact id or a group linked address back to a BrPhoneBookType, and return UNKNOWN when nothing
 * matches.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl{

    public class BrPhoneBook{
        static class Def{
            internal static string PB_DIALMAJOR_DIALS  = "dials";
            internal static string PB_DIALMAJOR_GROUPS = "groups";
            internal static string PB_DIALMINOR_DIALS_SPEED    ="speed";
            internal static string PB_DIALMINOR_DIALS_ONETOUCH ="onetouch";
            internal static string PB_NAME_STD                 ="standard";
        };

        /// <summary>
        /// Public and assignable; every valueOf overload and BrContactId rely on it holding the
        /// entries added in the static constructor.
        /// </summary>
        public static Dictionary<BrPhoneBookType,BrPhoneBook> PhoneBooks;


        private string subUrl;
        private string prmType;
        private string prmName;

        private BrPhoneBook(string suburl, string type, string name) {
            subUrl = suburl;
            prmType = type;
            prmName = name;
        }

        public string suburl() {
            return subUrl;
        }
        public string getType() {
            return prmType;
        }
        public string getName() {
            return prmName;
        }
        

        /// <summary>
        /// True only for an entry whose sub URL is exactly "groups", which here is the Group entry.
        /// </summary>
        public bool isGroup(){
        if(subUrl == null){ return false; }
        if(!subUrl.Equals( Def.PB_DIALMAJOR_GROUPS) ){ return false; }
        return true;
        }

        /// <summary>
        /// Arguments are name, then type. The match ignores case and skips UNKNOWN and group
        /// entries, so valueOf("Standard", "SPEED") returns Speed. A null argument returns UNKNOWN
        /// at once.
        /// </summary>
        public static BrPhoneBookType valueOf(string name, string type) {
            if ( type == null || name == null ) { return BrPhoneBookType.UNKNOWN; }
            foreach (KeyValuePair<BrPhoneBookType, BrPhoneBook> item in PhoneBooks) {
                if (item.Key == BrPhoneBookType.UNKNOWN) continue;
                BrPhoneBook pb = item.Value;
                if (pb.isGroup()) continue;
                String pbType = pb.getType();
                if (pbType == null) continue;
                if (!pbType.Equals(type, StringComparison.OrdinalIgnoreCase)) continue;
                String pbName = pb.getName();
                if (pbName == null) continue;
                if (!pbName.Equals( name, StringComparison.OrdinalIgnoreCase)) continue;
                return item.Key;
            }
            return BrPhoneBookType.UNKNOWN;
        }


        /// <summary>
        /// Unlike the name and type overload, this match is case sensitive and skips no key. Group
        /// is passed over only because its type is null. Parts "speed" and "standard" give Speed,
        /// while "Speed" gives UNKNOWN.
        /// </summary>
        public static BrPhoneBookType valueOf(BrBaMember.BrContactId cid) {
            if ( cid == null) { return BrPhoneBookType.UNKNOWN; }
            foreach (KeyValuePair<BrPhoneBookType, BrPhoneBook> item in PhoneBooks) {
                BrPhoneBook pb = item.Value;
                string pbType = pb.getType();
                if (pbType == null) continue;
                if (!pbType.Equals(cid.getDialMinor())) continue;
                String pbName = pb.getName();
                if (pbName == null) continue;
                if (!pbName.Equals(cid.getDialName())) continue;
                return item.Key;
            }
            return BrPhoneBookType.UNKNOWN;
        }


        /// <summary>
        /// Compares type and name case sensitively, like the contact id overload.
        /// </summary>
        public static BrPhoneBookType valueOf(BrGroupLinkedAddress groupLinkedAddress) {
            if (groupLinkedAddress == null) { return BrPhoneBookType.UNKNOWN; }
            foreach (KeyValuePair<BrPhoneBookType, BrPhoneBook> item in PhoneBooks) {
                BrPhoneBook pb = item.Value;
                string pbType = pb.getType();
                if (pbType == null) continue;
                if (!pbType.Equals(groupLinkedAddress.getType())) continue;
                String pbName = pb.getName();
                if (pbName == null) continue;
                if (!pbName.Equals(groupLinkedAddress.getName())) continue;
                return item.Key;
            }
            return BrPhoneBookType.UNKNOWN;
        }

        /// <summary>
        /// UNKNOWN holds empty strings and Group a null type, so only Speed and OneTouch carry both
        /// a type and a name. Those two share the "standard" name and differ by type alone.
        /// </summary>
        static BrPhoneBook(){
        //// Map for phonebook retrieval
            Dictionary<BrPhoneBookType, BrPhoneBook> addressbookTable;
            addressbookTable = new Dictionary<BrPhoneBookType, BrPhoneBook>();
                     
            //     phonebook type            suburl                    type                              name
            addressbookTable.Add(BrPhoneBookType.UNKNOWN  , new BrPhoneBook(""                  , ""                         , ""                 ));
            addressbookTable.Add(BrPhoneBookType.Speed    , new BrPhoneBook(Def.PB_DIALMAJOR_DIALS , Def.PB_DIALMINOR_DIALS_SPEED   , Def.PB_NAME_STD ));
            addressbookTable.Add(BrPhoneBookType.OneTouch , new BrPhoneBook(Def.PB_DIALMAJOR_DIALS , Def.PB_DIALMINOR_DIALS_ONETOUCH , Def.PB_NAME_STD ));
            addressbookTable.Add(BrPhoneBookType.Group    , new BrPhoneBook(Def.PB_DIALMAJOR_GROUPS, null                            , Def.PB_NAME_STD ));

            PhoneBooks = addressbookTable;
        }



    }
}
