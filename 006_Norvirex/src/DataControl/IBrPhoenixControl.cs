/*
 * Declares the asynchronous calls a client makes on top of the Serio control it extends: fetching
 * capabilities, the fax feed and fax images, reading and changing phone books, and sending MIB
 * content. init gives back an IBrPhoenixControl, so a caller can set it up in the same expression.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;

namespace Norvirex.DataControl
{
    /// <summary>
    /// The device's web API beside the Serio session: capabilities, phone books, received faxes
    /// and MIB settings.
    /// </summary>
    public interface IBrPhoenixControl : IBrSerioControl
    {
        IBrPhoenixControl init();
        Task<IBrCapabilities> getMfpCapabilities(IBrCapabilities defaultCaps);
        Task<IBrCapabilities> getMfpCapabilities();
        void invalidateMfpCapabilities();
        Task<IBrCapabilities> getMfpCapabilities(BrConstrained[] withoutConstrained);
        Task<IBrCapabilities> ExecuteGetMfpCapabilities();
        Task<BrCopyCapability> GetCopyCapability();
        Task<ArrayList> getDeviceCapabilities();
        Task<BrFaxFeed> ExecuteGetFaxFeed();
        Task<BrResponses> ExecuteUpdateFaxFeed(BrFaxFeed feed);
        /// <summary>
        /// The task has no result, so the fax image can reach the caller only through the stream it
        /// passes in.
        /// </summary>
        Task ExecuteGetFaxImage(Stream os, BrFaxEntry entry);
        Task<BrVcards> ExecuteGetPhoneBook(BrPhoneBookType phoneBookType);
        Task<BrResponses> ExecuteAddPhoneBook(BrVcards vcards);
        Task<BrResponses> ExecuteUpdatePhoneBook(BrVcards vcards);
        Task<BrResponses> ExecuteDeletePhoneBook(BrVcards vcards);
        Task<bool> ExecuteSetMib(String content);
    }
}
