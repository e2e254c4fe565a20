using System.Collections.Concurrent;
using System.Threading;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// The PDL data blocks of one print job, handed over as they are made: the maker adds each
    /// block and then ends the list with its state, while the sender takes them in order.
    /// </summary>
    public class BrPDLDataBlocks
    {
        private readonly BlockingCollection<BrPDLDataBlock> mBlocks = new BlockingCollection<BrPDLDataBlock>();

        /// <summary>
        /// Undefined until the maker ends the list; NoError when it made every block.
        /// </summary>
        public BrPDLDataBlocksErrorState State { get; private set; } = BrPDLDataBlocksErrorState.Undefined;

        public void AddDataBlock(BrPDLDataBlock dataBlock)
        {
            mBlocks.Add(dataBlock);
        }

        /// <summary>
        /// Ends the list: the sender gets null after the blocks already added.
        /// </summary>
        public void Complete(BrPDLDataBlocksErrorState state)
        {
            State = state;
            mBlocks.CompleteAdding();
        }

        /// <summary>
        /// The next block, waiting for the maker; null once the list has ended.
        /// </summary>
        public BrPDLDataBlock GetDataBlock()
        {
            BrPDLDataBlock dataBlock;
            return mBlocks.TryTake(out dataBlock, Timeout.Infinite) ? dataBlock : null;
        }

        /// <summary>
        /// Takes back a block that has been sent and frees it.
        /// </summary>
        public void EndDataBlock(BrPDLDataBlock dataBlock)
        {
            dataBlock.End();
        }
    }
}
