/*
 * Direction-aware helpers for walking a flow document. Forward gives the next sibling or a
 * collection's first block; Backward gives the previous sibling or the last block. The result is
 * null when there is none, so one loop can serve both directions.
 */
using System.Windows.Documents;

namespace ZentaRa.View
{
    public static class BlockExtensions
    {
        public static Block GetNextBlock(this Block block, LogicalDirection direction)
        {
            if (direction == LogicalDirection.Forward)
            {
                return block.NextBlock;
            }
            return block.PreviousBlock;
        }

        public static Block GetNextBlock(this BlockCollection blocks, LogicalDirection direction)
        {
            if (direction == LogicalDirection.Forward)
            {
                return blocks.FirstBlock;
            }
            return blocks.LastBlock;
        }

        public static ListItem GetNextListItem(this ListItem listItem, LogicalDirection direction)
        {
            if (direction == LogicalDirection.Forward)
            {
                return listItem.NextListItem;
            }
            return listItem.PreviousListItem;
        }
    }
}
