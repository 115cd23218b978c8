/*
 * Message object carrying one section, fixed when the message is constructed.
 */
using ZentaRa.Model;

namespace ZentaRa.Messages
{
   public class EditSectionMessage
   {
      public readonly PublisherSection Section;

      public EditSectionMessage(PublisherSection sec)
      {
         Section = sec;
      }
   }
}
