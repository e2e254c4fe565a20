using System;
using Norvirex.Common.DeviceControl;

namespace Norvirex.Common.DeviceControl
{
	/// <summary>
	/// BR RAW printing protocol
	/// </summary>
	public abstract class BrPort9100Client : BrSocketClient
	{
		/// <summary>
		/// Data block size at once time.
		/// </summary>
		private static readonly int DATA_LENGTH = 8192;

		/// <summary>
		/// Connecting timeout msec.
		/// </summary>
		private const int CONNECT_TIMEOUT = 10000;

		/// <summary>
		/// Connecting retry count.
		/// </summary>
		private const int CONNECT_TRYCOUNT = 3;

		/// <summary>
		/// Progress start percentage.
		/// </summary>
		private const int PROGRESS_START = 0;

		/// <summary>
		/// Progress end percentage.
		/// </summary>
		private const int PROGRESS_END = 100;

		/// <summary>
		/// Connection.
		/// </summary>
		private IBrConnection mConnection;

		/// <summary>
		/// Cancel flag.
		/// </summary>
		private bool mCancel;

		/// <summary>
		/// Data length to send at once.
		/// </summary>
		protected virtual int DataLength
		{
			// Subclasses may override this to change the size of each read chunk.
			get { return DATA_LENGTH; }
		}

		/// <summary>
        /// Constructor.
		/// </summary>
		public BrPort9100Client()
		{
		}


		/// <summary>
		/// Send.
		/// </summary>
		/// <param name="data">Print data.</param>
		/// <param name="callback">Callback.</param>
		/// <returns>Print state.</returns>
		public BrPrintState Send(IBrReadStream data, IBrProcessCallback callback)
		{
			// The default result is returned for any exception raised while not cancelling. Only
			// the argument and connection checks set a more specific state before throwing.
			BrPrintState state = BrPrintState.ErrorPrint;
			try
			{
				if (data == null || callback == null)
				{
					state = BrPrintState.ErrorPrintInvalidArgument;
					// Throwing jumps to the catch block, where the state already set is kept
					// unless Cancel has run.
					throw new Exception();
				}

                mConnection = GetConnection();
                
				if (mConnection == null)
				{
					state = BrPrintState.ErrorPrintConnectionFailure;
					throw new Exception();
				}
                
				// Prepare for sending
				int dataSize = DataLength;
				byte[] buffer = new byte[dataSize];

				// Calcurate data total size
				int totalSize = data.GetLength();

                
				// Callback start
                if (callback != null)
				{
				    callback.OnUpdateProcessProgress(PROGRESS_START);
				}

				// Send
				int totalSend = 0;
				do
				{
					// The cancel flag is checked only between chunks. A chunk already being
					// written is interrupted by Cancel shutting the connection down.
					if (mCancel)
					{
						break;
					}
					callback.OnNotifyProcessAlive();

					// A zero or negative read ends the loop, leaving totalSend short of totalSize.
					int size = data.Read(buffer, 0, dataSize);
					if (size <= 0)
					{
						break;
					}
					int offset = 0;
					do
					{
						mConnection.Write(buffer, offset, size);
						offset += size;
					}
					while (offset < size);

					totalSend += size;

					// Calcurate percentage
					int percent = (PROGRESS_END - 1) * totalSend / totalSize;
					if (callback != null)
					{
						callback.OnUpdateProcessProgress(percent);
					}
				}
				while (totalSend < totalSize);

				// Callback end
				if (callback != null)
				{
					callback.OnUpdateProcessProgress(PROGRESS_END);
				}

				// A short transfer is reported as a cancel even when the flag was never set.
				state = (mCancel || totalSend < totalSize) ? BrPrintState.ErrorPrintCancelJob : 
					BrPrintState.Success;
			}
			catch (Exception)
			{
				if (mCancel)
				{
					state = BrPrintState.ErrorPrintCancelJob;
				}
			}
			return state;
		}

        /// <summary>
        /// Send.
        /// </summary>
        /// <param name="pdlData">Data block of print data.</param>
        /// <param name="callback">Callback.</param>
        /// <returns>Print state.</returns>
        public BrPrintState Send(BrPDLDataBlocks pdlData, IBrProcessCallback callback)
        {
            BrPrintState state = BrPrintState.ErrorPrint;
            try
            {
                if (pdlData == null || callback == null)
                {
                    state = BrPrintState.ErrorPrintInvalidArgument;
                    throw new Exception();
                }

                mConnection = GetConnection();

                if (mConnection == null)
                {
                    state = BrPrintState.ErrorPrintConnectionFailure;
                    throw new Exception();
                }

                // Prepare for sending
                int dataSize = 8192;
                byte[] buffer = new byte[dataSize];
                int page = 0;

                // Send
                BrPDLDataBlock dataBlock;
                while ((dataBlock = pdlData.GetDataBlock()) != null)
                {
                    bool isPrintDataBlock = false;
                    dataBlock.Reset();
                    // Only page blocks report progress and advance the page number; other blocks
                    // are sent silently.
                    if (dataBlock is BrPDLDataBlockPage)
                    {
                        isPrintDataBlock = true;
                        if (callback != null)
                        {
                            // Start of the page, progress 0%
                            callback.OnUpdateProcessProgress(PROGRESS_START, page);
                        }
                    }

                    int totalSend = 0;
                    int totalSize = dataBlock.GetLength();
                    do
                    {
                        int size = dataBlock.Read(buffer, 0, dataSize);
                        if (size <= 0)
                        {
                            break;
                        }

                        int offset = 0;
                        do
                        {
                            callback.OnNotifyProcessAlive();
                            mConnection.Write(buffer, offset, size);
                            offset += size;
                        }
                        while (offset < size);

                        totalSend += size;

                        if (isPrintDataBlock)
                        {
                            // Calcurate percentage
                            int percent = Convert.ToInt32(100.0 * Convert.ToDouble(totalSend) / totalSize);
                            if (callback != null)
                            {
                                callback.OnUpdateProcessProgress(percent, page);
                            }
                        }
                    }
                    while (totalSend < totalSize);

                    if (isPrintDataBlock)
                    {
                        // FIN of the page (document)
                        if (callback != null)
                        {
                            callback.OnUpdateProcessProgress(PROGRESS_END, page);
                        }
                        ++page;
                    }
                    pdlData.EndDataBlock(dataBlock);
                }

                state = BrPrintState.Success;
            }
            catch (Exception)
            {
                if (mCancel)
                {
                    state = BrPrintState.ErrorPrintCancelJob;
                }
            }
            
            return state;
        }

        /// <summary>
		/// Cancel.
		/// </summary>
        /// <param name="force">Not used.</param>
        /// <exception cref="ObjectDisposedException">Connection has been closed.</exception>
        /// <exception cref="InvalidOperationException">Not Connected.</exception>
        /// <exception cref="SocketException">Cancel socket error.</exception>
        public override void Cancel(bool force = false)
        {
     	   // The flag is set before shutdown, so the exception the shutdown causes in Send is
     	   // reported as a cancel.
     	   mCancel = true;
            if (mConnection != null)
            {
                mConnection.Shutdown(BrConnectionDirection.Both);
            }
        }
    }
}
