using System.IO;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// One piece of a print job's PDL data. A job block holds the job's own commands (header,
    /// trailer); the others hold page data, and the last of a page's blocks says so.
    /// </summary>
    public abstract class BrPDLDataBlock
    {
        private readonly bool mIsJobBlock;
        private readonly bool mIsLastBlockForPage;

        protected BrPDLDataBlock(bool isJobBlock, bool isLastBlockForPage)
        {
            mIsJobBlock = isJobBlock;
            mIsLastBlockForPage = isLastBlockForPage;
        }

        public bool IsJobBlock()
        {
            return mIsJobBlock;
        }

        public bool IsLastBlockForPage()
        {
            return mIsLastBlockForPage;
        }

        /// <summary>
        /// Starts reading from the first byte again.
        /// </summary>
        public abstract void Reset();

        public abstract int GetLength();

        /// <summary>
        /// The count read; 0 at the end.
        /// </summary>
        public abstract int Read(byte[] buffer, int offset, int length);

        /// <summary>
        /// Frees what the block holds once it has been sent (BrPDLDataBlocks.EndDataBlock).
        /// </summary>
        internal virtual void End()
        {
        }
    }

    /// <summary>
    /// A whole page's data.
    /// </summary>
    public class BrPDLDataBlockPage : BrPDLDataBlock
    {
        private readonly IBrReadStream mPage;

        public BrPDLDataBlockPage(IBrReadStream page)
            : base(false, true)
        {
            mPage = page;
        }

        public override void Reset()
        {
            mPage.Reset();
        }

        public override int GetLength()
        {
            return mPage.GetLength();
        }

        public override int Read(byte[] buffer, int offset, int length)
        {
            return mPage.Read(buffer, offset, length);
        }
    }

    /// <summary>
    /// Data held in memory.
    /// </summary>
    public class BrPDLDataBlockBuffer : BrPDLDataBlock
    {
        private byte[] mData;
        private int mPosition;

        public BrPDLDataBlockBuffer(byte[] data, bool isJobBlock, bool isLastBlockForPage)
            : base(isJobBlock, isLastBlockForPage)
        {
            mData = data;
        }

        public override void Reset()
        {
            mPosition = 0;
        }

        public override int GetLength()
        {
            return mData.Length;
        }

        public override int Read(byte[] buffer, int offset, int length)
        {
            int size = System.Math.Min(length, mData.Length - mPosition);
            System.Array.Copy(mData, mPosition, buffer, offset, size);
            mPosition += size;
            return size;
        }

        internal override void End()
        {
            mData = new byte[0];
            mPosition = 0;
        }
    }

    /// <summary>
    /// Data in a file, read from it as it is sent.
    /// </summary>
    public class BrPDLDataBlockFile : BrPDLDataBlock
    {
        private readonly string mPath;
        private FileStream mStream;

        public BrPDLDataBlockFile(string path, bool isJobBlock, bool isLastBlockForPage)
            : base(isJobBlock, isLastBlockForPage)
        {
            mPath = path;
        }

        public override void Reset()
        {
            if (mStream == null)
            {
                mStream = File.OpenRead(mPath);
            }
            mStream.Position = 0;
        }

        public override int GetLength()
        {
            return (int)new FileInfo(mPath).Length;
        }

        public override int Read(byte[] buffer, int offset, int length)
        {
            return mStream.Read(buffer, offset, length);
        }

        internal override void End()
        {
            mStream?.Dispose();
            mStream = null;
        }
    }
}
