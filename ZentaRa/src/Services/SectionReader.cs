/*
 * Opens a section's file, loads it as XAML and returns the root element as a FlowDocument,
 * throwing if the root is anything else. The stream is disposed once loading finishes or fails.
 */
using ZentaRa.Messages;
using ZentaRa.Model;
using CalsaLix.Common;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

namespace ZentaRa.Services
{
   [Export(typeof(ISectionReader))]
   public class SectionReader : SectionIOServiceBase, ISectionReader
   {
      public FlowDocument Read(PublisherSection section)
      {
         string fullPath = section.FullPath;
         
         using (var str = FileSystem.OpenFileForReading(fullPath))
         {
            var doc = XamlReader.Load(str);

            // XamlReader.Load returns the root object, so a file whose root is any other element
            // is rejected here.
            var fd = doc as FlowDocument;

            if (fd == null)
                throw new System.InvalidOperationException("Source document invalid");

            return fd;
         }
      }
   }
}
