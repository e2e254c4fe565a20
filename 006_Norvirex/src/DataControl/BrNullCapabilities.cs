/*
 * Stands in for a device with no capabilities. It returns an empty JSON object, null for the phone
 * book, fax and serio capabilities, and the caller's own default for each identification string.
 */
using Norvirex.DataControl;

namespace Norvirex.DataControl
{
    /// <summary>
    /// Represent Null Capability class
    /// </summary>
    public class BrNullCapabilities : IBrCapabilities
    {
        public BrJsonObject toJsonObject()
        {
            return new BrJsonObject();   
        }

        public IBrPhoneBookCaps getPhoneBook(BrPhoneBookType phoneBookType)
        {
            return null;
        }

        public IBrFaxCaps getFax()
        {
            return null;
        }

        public IBrSerioCapabilities getSerioCapabilities()
        {
            return null;
        }

        /// <summary>
        /// Each string getter returns defaultValue unchanged, so callers get the fallback they
        /// passed in.
        /// </summary>
        public string getPlatformVersion( string defaultValue )
        {
            return defaultValue;
        }
        public string getModelName( string defaultValue )
        {
            return defaultValue;
        }
        public string getSerialNumber( string defaultValue )
        {
            return defaultValue;
        }
        public string getFirmwareVersion( string defaultValue )
        {
            return defaultValue;
        }
    }
}
