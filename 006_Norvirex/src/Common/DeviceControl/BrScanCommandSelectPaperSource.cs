/*
 * Tells a scanner which paper source to use with an ESC S command and checks the one-byte reply.
 * The outer class fits the BrScanCommand lifecycle: it reports that device access is needed and
 * returns the response status unchanged. SCommand sends the source enum name as text and treats
 * any reply byte other than 0x80 as an error.
 */
using System;
using System.IO;
using System.Text;

namespace Norvirex.Common.DeviceControl
{
    public class BrScanCommandSelectPaperSource : BrScanCommand
    {
        SCommand mCommand;

        public BrScanCommandSelectPaperSource(BrScanCommandParameters.BrScanPaperSource paperSource){
            // The paper source is fixed when the command is constructed.
            this.mCommand = new SCommand(paperSource);
        }

        // override getCommand method
        protected override Command getCommand()
        {
            return mCommand;
        }

        protected override BrScanCommand.PhaseType initializeCommand()
        {
            return BrScanCommand.PhaseType.NeedDeviceAccess;
        }

        protected override BrScanState terminateCommand(Command.CommandResponse result)
        {
            return result.mStatus;
        }

        protected override bool continueCommand(Command.CommandResponse result)
        {
            return false;
        }

        public class SCommand : BrScanCommand.Command
        {
            private const byte S = 0x53;
            private BrScanCommandParameters.BrScanPaperSource mSource ;
            
            #region select paper source
            
            public SCommand(BrScanCommandParameters.BrScanPaperSource paperSource)
            {
                // CARDSLOT is sent as ADF, so this class never puts CARDSLOT into a request.
                if(paperSource == BrScanCommandParameters.BrScanPaperSource.CARDSLOT){
                    paperSource = BrScanCommandParameters.BrScanPaperSource.ADF;
                }        
                this.mSource = paperSource;
            }

            public override byte[] toByteArray()
            {

                byte[] commandBytes = null;

                try
                {
                    MemoryStream inStream = new MemoryStream();

                    // ESC S
                    inStream.WriteByte((byte)0x1b);
                    inStream.WriteByte((byte)0x53);
                    inStream.WriteByte((byte)0x0A);

                    // The request is ESC, 0x53, 0x0A, then the enum member name in UTF-8 with a
                    // trailing newline, then 0x80. ADF puts the bytes of "ADF\n" between them.
                    var temp = string.Format("{0}", this.mSource.ToString()) + "\n";
                    var sbytearray = System.Text.Encoding.UTF8.GetBytes(temp);
                    inStream.Write(sbytearray, 0, sbytearray.Length);

                    inStream.WriteByte((byte)0x80);

                    commandBytes = inStream.ToArray();
                }
                catch (Exception e)
                {
                    // The exception is discarded and null is returned.
                    var discard = e.Message;
                }

                return commandBytes;
            }

            protected override BrScanCommand.Command.CommandResponse processReceivedResponseImplementation(System.IO.MemoryStream responseStream)
            {
							CommandResponse response = new CommandResponse();
							
							// read status
							int status = responseStream.ReadByte();
							
							// -1 means the stream had no byte left. This is signalled with
							// InsufficientResponseException, not with a scan error state.
							if (status == -1)
							{
									// not enough response data stream
									throw new InsufficientResponseException();
							}
							
							// Only 0x80 is accepted. Any other byte is turned into a BrScanState
							// by analyzeError and carried by the exception.
							if ((byte)status != 0x80)
							{
									throw new BrScanErrorException("Indicated PaperSource was not found.", BrScanCommand.Command.analyzeError(status));
							}
							
							return response;
            }

            #endregion
        }


    }
}
