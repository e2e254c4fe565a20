/*
 * Queries a scanner for its configuration with the ESC Q command and decodes the reply into a
 * BrScanCommandDeviceConfiguration. The outer class fits the BrScanCommand lifecycle: it reports
 * that device access is needed, hands back the nested QCommand, and in terminateCommand keeps the
 * decoded configuration from a successful response so getResult can return it. QCommand builds the
 * four request bytes and parses a reply made of the header bytes 0xC1 0x00, a length value, and a
 * payload read at fixed offsets. Payload fields from index 13 on are read only when the payload is
 * long enough, so shorter replies leave the configuration defaults in place.
 */
using System;
using System.IO;

namespace Norvirex.Common.DeviceControl
{
    public class BrScanCommandQueryDeviceConfiguration : BrScanCommand
    {
        private QCommand mCommand;
        private BrScanCommandDeviceConfiguration mConfiguration;

        public BrScanCommandQueryDeviceConfiguration() 
        {
            // One QCommand is created per instance and returned by every getCommand call.
            mCommand = new QCommand();
        }

        /// <summary>
        /// Returns null until terminateCommand has seen a successful response, and stays null after
        /// a failure.
        /// </summary>
        public BrScanCommandDeviceConfiguration getResult()
        {
            return mConfiguration;
        }
        
        #region Scanning implementation

        // override abstract members
        protected override BrScanCommand.Command getCommand()
        {
            return mCommand;
        }

        protected override BrScanCommand.PhaseType initializeCommand()
        {
            return BrScanCommand.PhaseType.NeedDeviceAccess;
        }

        /// <summary>
        /// The configuration is copied only when mSuccess is set, and the status is returned in
        /// both cases.
        /// </summary>
        protected override BrScanState terminateCommand(BrScanCommand.Command.CommandResponse result)
        {
            if (result.mSuccess)
            {
                // The cast expects the response object to have been created by QCommand, which
                // builds a QCommandResponse.
                QCommand.QCommandResponse Qresponse = (QCommand.QCommandResponse)result;
                this.mConfiguration = Qresponse.mConfiguration;
            }
            return result.mStatus;
        }

        // no need for implementation
        protected override bool continueCommand(BrScanCommand.Command.CommandResponse result) { return false; }

        #endregion Scanning implementation
        
        public class QCommand:BrScanCommand.Command
        {
            private const byte Q = 0x51;
	
            #region Query Device Configuration

            public QCommand() { }

            public class QCommandResponse : BrScanCommand.Command.CommandResponse
            {
                public BrScanCommandDeviceConfiguration mConfiguration;
                public QCommandResponse()
                {
                    // Starts with a default configuration that the parser fills field by field, so
                    // fields absent from the reply keep their defaults.
                    mConfiguration = new BrScanCommandDeviceConfiguration();
                }
            }

			/// <summary>
			/// The request is always the four bytes ESC, 0x51, 0x0A, 0x80. If writing throws, the
			/// exception is discarded and null is returned.
			/// </summary>
			public override byte[] toByteArray(){
				byte[] commandBytes = null;

				try{
                    MemoryStream inStream = new MemoryStream();

                    // ESC Q command
                    inStream.WriteByte((byte)0x1b);
                    inStream.WriteByte((byte)0x51);
                    inStream.WriteByte((byte)0x0A);
                    inStream.WriteByte((byte)0x80);

                    commandBytes = inStream.ToArray();
				}catch(Exception e){
                    var discard = e.Message;
				}

				return commandBytes;
			}

            /// <summary>
            /// Every problem with the reply is thrown as an exception, not returned in the
            /// response.
            /// </summary>
            protected override BrScanCommand.Command.CommandResponse processReceivedResponseImplementation(MemoryStream responseStream)
            {

                QCommandResponse response = new QCommandResponse();

                #region read esc sequence header
                // A null or short block is treated the same as wrong header bytes.
                byte[] header = readDataBlock(responseStream, 2);
                if (header == null || header.Length != 2)
                {
                    throw new BrScanErrorException("Response had bad header.", BrScanState.ErrorScanUnknown);
                }

                // Any header other than 0xC1 0x00 is rejected with ErrorScanUnknown.
                if ( (header[0] != 0xC1) || (header[1] != 0x00) )
                {
                    throw new BrScanErrorException("Response had bad header.", BrScanState.ErrorScanUnknown);
                }

                #endregion

                #region read payload

                // One is subtracted from the length value to get the payload size. A value of 71
                // reads 70 bytes, indices 0 to 69, which covers every optional field below.
                int iBytes = readInteger(responseStream,1)-1;

                byte [] buffer = readDataBlock(responseStream, iBytes);

                // Indices 0, 2, 11 and 12 are read without checking bufLen, so the payload needs
                // at least 13 bytes. Protocol values above 16 all become ScanProtocol_NewGen, and
                // values up to 16 are cast directly, so 20 becomes NewGen and 11 stays 11.
                if(buffer[0] > 16)
                {
                    response.mConfiguration.ScanProtocol = BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_NewGen;
                }
                else
                {
                    response.mConfiguration.ScanProtocol = (BrScanCommandParameters.BrScanProtocolGeneration)buffer[0];
                }

       	        // Byte 2 is a bit mask: bit 0 TEXT, bit 1 ERRDIF, bit 2 GRAY256, bit 4 CGRAY, with
       	        // the other bits ignored. 0x07 adds TEXT, ERRDIF and GRAY256 to the existing
       	        // ScanModes list.
       	        if((buffer[2] & 0x01) != 0)
        	    {
            		response.mConfiguration.ScanModes.Add(BrScanCommandParameters.BrScanMode.TEXT);
        	    }
        	    if((buffer[2] & 0x02) != 0)
        	    {
            		response.mConfiguration.ScanModes.Add(BrScanCommandParameters.BrScanMode.ERRDIF);
        	    }
        	    if((buffer[2] & 0x04) != 0)
        	    {
            		response.mConfiguration.ScanModes.Add(BrScanCommandParameters.BrScanMode.GRAY256);
         	    }
        	    if((buffer[2] & 0x10) != 0)
        	    {
            		response.mConfiguration.ScanModes.Add(BrScanCommandParameters.BrScanMode.CGRAY);
        	    }
        	
        	    // Bytes 11 and 12 are cast straight to their enums, so unlisted values pass
        	    // through as plain numbers.
        	    response.mConfiguration.DPIType = (BrScanCommandParameters.BrScanDPIType)buffer[11];
                response.mConfiguration.modelSize = (BrScanCommandParameters.BrScannerModelSize)buffer[12];

                // Each later field is read only when the payload reaches its index; bufLen > 13
                // guards buffer[13].
                int bufLen = buffer.Length;
                if(bufLen > 13){
                    response.mConfiguration.FB_H= ConvertToHorizontalAlignment(buffer[13]);
                }
                if(bufLen > 14){
                    response.mConfiguration.FB_V = ConvertToVerticalAlignment(buffer[14]);
                }
                if(bufLen > 15){
                    response.mConfiguration.ADF_H = ConvertToHorizontalAlignment(buffer[15]);
                }
                if(bufLen > 16){
                    response.mConfiguration.ADF_V = ConvertToVerticalAlignment(buffer[16]);
                }

                if (bufLen > 17) {
                    // Byte 17 carries special-mode bits 0x01, 0x04, 0x20 and 0x80 together with
                    // the auto document size bit 0x02.
                    System.Collections.Generic.List<BrScanCommandParameters.BrScanSpecialMode> specialScanMode = new System.Collections.Generic.List<BrScanCommandParameters.BrScanSpecialMode>();

                    // original value detect
                    if ((buffer[17] & 0x01) != 0) {
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.EDGE_SCAN);
                    }
                    if ((buffer[17] & 0x04) != 0) {
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.CORNER_SCAN);
                    }
                    if ((buffer[17] & 0x20) != 0) {
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.OVER_SCAN);
                    }

                    // add special case
                    if ((int)response.mConfiguration.ScanProtocol >= 11) {
                        // These three modes depend on the protocol value, not on byte 17. Since
                        // they are added between the bit checks, the list order is edge, corner,
                        // over, these three, then LABEL_COPYQUALITY_SCAN.
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.LABEL_SCAN_CIRCLE);
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.LABEL_SCAN_SQUARE);
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.COPYQUALITY_SCAN);
                    }
                    if ((buffer[17] & 0x80) != 0) {
                        specialScanMode.Add(BrScanCommandParameters.BrScanSpecialMode.LABEL_COPYQUALITY_SCAN);
                    }

                    // SpecialScanModes is replaced only when at least one mode was found. An empty
                    // list leaves the existing value.
                    if (specialScanMode.Count > 0) {
                        response.mConfiguration.SpecialScanModes = specialScanMode;
                    }

                    // auto document size flag
                    response.mConfiguration.AutoDocumentSizeScanSupport = ( ( buffer[17] & 0x02 ) != 0 );
                }

                if(bufLen > 18){
                   // Cast directly, so any byte value is stored as is.
                   response.mConfiguration.LongEdgeScan = (BrScanCommandParameters.BrScanLongLengthEdge)buffer[18];
                }

                if (bufLen > 19) {
                    // Only bit 0 of byte 19 is checked. As with special modes, ErrorDetects is set
                    // only when the list is non-empty.
                    System.Collections.Generic.List<BrScanCommandParameters.BrScanErrorDetect> errorDetect = new System.Collections.Generic.List<BrScanCommandParameters.BrScanErrorDetect>();
                    if ((buffer[19]  & 0x01) != 0)
                    {
                        errorDetect.Add(BrScanCommandParameters.BrScanErrorDetect.MultiPaperFeedDetect);
                    }
                    if (errorDetect.Count > 0) {
                        response.mConfiguration.ErrorDetects = errorDetect;
                    }
                }

                if(bufLen > 20){
                    response.mConfiguration.Carrier = (BrScanCommandParameters.BrScanCarrierSheet)buffer[20];
                }

                if(bufLen > 21){
                    // Bytes 21 to 24 are the top, bottom, left and right edge values, each guarded
                    // by its own index.
                    response.mConfiguration.EdgeTop = (BrScanCommandParameters.BrScanEdgeCoordinate)buffer[21];
                }
                if(bufLen > 22){
                    response.mConfiguration.EdgeBottom = (BrScanCommandParameters.BrScanEdgeCoordinate)buffer[22];
                }
                if(bufLen > 23){
                    response.mConfiguration.EdgeLeft = (BrScanCommandParameters.BrScanEdgeCoordinate)buffer[23];
                }
                if(bufLen > 24){
                    response.mConfiguration.EdgeRight = (BrScanCommandParameters.BrScanEdgeCoordinate)buffer[24];
                }
                if(bufLen > 25){
                    // Bytes 25 and 26 use only bit 0 as a flag.
                    response.mConfiguration.PushScanSupport = ( ( buffer[25]  & 0x01 ) != 0 ) ;
                }
                if(bufLen > 26){
                    response.mConfiguration.GroundColorCorrectionSupport = ( ( buffer[26]  & 0x01 ) != 0 ) ;
                }

                if(bufLen > 30){
                    // The two-byte values come in width/height pairs starting at 27. Each guard
                    // tests the last index of its pair, so bufLen > 30 covers indices 27 to 30.
                    response.mConfiguration.FBMaxScanWidth = readByteBlockToInteger(buffer, 27, 2);
                    response.mConfiguration.FBMaxScanHeight = readByteBlockToInteger(buffer, 29, 2);
                }

                if(bufLen > 34){
                    response.mConfiguration.ADFSimplexMaxScanWidth = readByteBlockToInteger(buffer, 31, 2);
                    response.mConfiguration.ADFSimplexMaxScanHeight = readByteBlockToInteger(buffer, 33, 2);
                }

                if(bufLen > 38){
                    response.mConfiguration.ADFDuplexMaxScanWidth = readByteBlockToInteger(buffer, 35, 2);
                    response.mConfiguration.ADFDuplexMaxScanHeight = readByteBlockToInteger(buffer, 37, 2);
                }

                if(bufLen > 42){
                    response.mConfiguration.ADFSimplexMinScanWidth = readByteBlockToInteger(buffer, 39, 2);
                    response.mConfiguration.ADFSimplexMinScanHeight = readByteBlockToInteger(buffer, 41, 2);
                }
                if(bufLen > 46){
                    response.mConfiguration.ADFDuplexMinScanWidth = readByteBlockToInteger(buffer, 43, 2);
                    response.mConfiguration.ADFDuplexMinScanHeight = readByteBlockToInteger(buffer, 45, 2);
                }

                if(bufLen > 50){
                    const double UNIT1PER10MM_PER_MM = 10.0;
                    int mmWidth = readByteBlockToInteger(buffer, 47, 2);
                    int mmHeight = readByteBlockToInteger(buffer, 49, 2);
                    // Raw margin values are divided by 10.0 into doubles, so 35 gives 3.5.
                    response.mConfiguration.SideMargin.Width = mmWidth / UNIT1PER10MM_PER_MM;
                    response.mConfiguration.SideMargin.Height = mmHeight / UNIT1PER10MM_PER_MM;
                }

                if(bufLen > 57){
                    // Indices 51 to 53 are skipped. Optical resolution pairs start at 54, and
                    // bufLen > 57 covers 54 to 57.
                    response.mConfiguration.FBOpticalResolutionWidth = readByteBlockToInteger(buffer, 54, 2);
                    response.mConfiguration.FBOpticalResolutionHeight = readByteBlockToInteger(buffer, 56, 2);
                }

                if(bufLen > 61){
                    response.mConfiguration.ADFSimplexOpticalResolutionWidth = readByteBlockToInteger(buffer, 58, 2);
                    response.mConfiguration.ADFSimplexOpticalResolutionHeight = readByteBlockToInteger(buffer, 60, 2);
                }

                if(bufLen > 65){
                    response.mConfiguration.ADFDuplexOpticalResolutionWidth = readByteBlockToInteger(buffer, 62, 2);
                    response.mConfiguration.ADFDuplexOpticalResolutionHeight = readByteBlockToInteger(buffer, 64, 2);
                }

                if(bufLen > 68){
                    // Index 66 is skipped, and the capacity is read from 67 and 68.
                    response.mConfiguration.ADFDocumentsCapacity = readByteBlockToInteger(buffer, 67, 2);
                }

                if(bufLen > 69){
                    // Byte 69 is the last field read, and any payload beyond it is ignored.
                    response.mConfiguration.PageCountsSpecify = ( ( buffer[69]  & 0x01 ) != 0 ) ;
                }
                
                #endregion
                
                return response;
            }

            /// <summary>
            /// Maps 1, 2 and 3 to Left, Center and Right. Any other value, including 0, becomes
            /// Undefined.
            /// </summary>
            private static Device.BrHorizontalAlignment ConvertToHorizontalAlignment(int scanParam)
            {
                Device.BrHorizontalAlignment retVal = Device.BrHorizontalAlignment.Undefined;
                switch (scanParam) 
                {
                case 1:
                    retVal = Device.BrHorizontalAlignment.Left;
                    break;
                case 2:
                    retVal = Device.BrHorizontalAlignment.Center;
                    break;
                case 3:
                    retVal = Device.BrHorizontalAlignment.Right;
                    break;
                }
                return retVal;
            }

            /// <summary>
            /// Maps 1, 2 and 3 to Top, Center and Bottom. Any other value becomes Undefined.
            /// </summary>
            private static Device.BrVerticalAlignment ConvertToVerticalAlignment(int scanParam)
            {
                Device.BrVerticalAlignment retVal = Device.BrVerticalAlignment.Undefined;
                switch (scanParam) 
                {
                case 1:
                    retVal = Device.BrVerticalAlignment.Top;
                    break;
                case 2:
                    retVal = Device.BrVerticalAlignment.Center;
                    break;
                case 3:
                    retVal = Device.BrVerticalAlignment.Bottom;
                    break;
                }
                return retVal;
            }

            #endregion
        }
    }
}
