/*
 * Message naming a section and the index it should move to, with an optional chapter index that
 * the two-argument constructor leaves null.
 */
using ZentaRa.Model;

namespace ZentaRa.Messages
{
   public class MoveSectionMessage
   {
      public readonly PublisherSection Section;
      public readonly int NewIndex;
      public readonly int? NewChapterIndex;
      /// <summary>
      /// Arguments run chapter index first, then index, while the fields are listed index first.
      /// </summary>
      public MoveSectionMessage(PublisherSection section, int newChIdx, int newIdx)
      {
         Section = section;
         NewIndex = newIdx;
         NewChapterIndex = newChIdx;
      }

      public MoveSectionMessage(PublisherSection section, int newIdx)
      {
         Section = section;
         NewIndex = newIdx;
         NewChapterIndex = null;
      }
   }
}
