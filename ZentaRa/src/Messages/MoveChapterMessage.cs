/*
 * Immutable message that pairs a chapter with the new index it should be moved to.
 */
using ZentaRa.Model;

namespace ZentaRa.Messages
{
    public class MoveChapterMessage
    {
        public readonly PublisherChapter Data;
        public readonly int NewIndex;

        public MoveChapterMessage(PublisherChapter data, int newIndex)
        {
            Data = data;
            NewIndex = newIndex;
        }
    }
}
