using System;

namespace Norvirex.DataControl
{
    /// <summary>
    /// A capability section that writes itself as JSON; BrUtility.safeToJsonObject takes any of them.
    /// </summary>
    public interface IBrCapsBase
    {
        BrJsonObject toJsonObject();
    }

    public interface IBrConstrainedCaps
    {
        BrConstrained getConstrained();
    }

    /// <summary>
    /// The device's capabilities; BrNullCapabilities stands for a device that reports none.
    /// </summary>
    public interface IBrCapabilities : IBrCapsBase
    {
        IBrPhoneBookCaps getPhoneBook(BrPhoneBookType phoneBookType);
        IBrFaxCaps getFax();
        IBrSerioCapabilities getSerioCapabilities();
        string getPlatformVersion(string defaultValue);
        string getModelName(string defaultValue);
        string getSerialNumber(string defaultValue);
        string getFirmwareVersion(string defaultValue);
    }

    public interface IBrSerioCapabilities : IBrCapsBase
    {
        IBrSerioCopyCaps getCopy();
        IBrSerioScanAndSendCaps getScanAndSend();
    }

    public interface IBrSerioCopyCaps : IBrConstrainedCaps, IBrCapsBase
    {
        IBrSerioScanCaps getScan();
        IBrSerioPrintCaps getPrint();
    }

    public interface IBrSerioImageSendCaps : IBrCapsBase
    {
    }

    public interface IBrFaxCaps : IBrConstrainedCaps, IBrCapsBase
    {
        int getReceivedFaxMaxCount(int defaultValue);
    }

    public interface IBrPhoneBookCaps : IBrConstrainedCaps, IBrCapsBase
    {
        BrPhoneBookType getPhoneBookType();
        IBrScaleCaps getRecordIdCaps(IBrScaleCaps defaultValue);
        IBrPhoneNameCaps getNameCaps(IBrPhoneNameCaps defaultValue);
        IBrPhoneNameCaps getSortStringCaps(IBrPhoneNameCaps defaultValue);
    }

    public interface IBrGeneralPhoneBookCaps : IBrPhoneBookCaps
    {
        String getType();
        IBrScaleCaps getContactIndex(IBrScaleCaps defaultValue);
        IBrPhoneNumberCaps getPhoneNumberCaps(IBrPhoneNumberCaps defaultValue);
        IBrScaleCaps getEmailAddressCaps(IBrScaleCaps defaultValue);
    }

    public interface IBrGroupPhoneBookCaps : IBrPhoneBookCaps
    {
    }

    /// <summary>
    /// The limits of one psf parameter. BrPsfParameterDef implements this and the two below; the
    /// callers here only write them as JSON.
    /// </summary>
    public interface IBrScaleCaps : IBrCapsBase
    {
    }

    public interface IBrPhoneNameCaps : IBrCapsBase
    {
    }

    public interface IBrPhoneNumberCaps : IBrCapsBase
    {
    }

    /// <summary>
    /// Marks the three mutually exclusive scaling capabilities that BrEnlargeReduceCapability holds.
    /// </summary>
    public interface IPaperSizeScale
    {
    }
}
