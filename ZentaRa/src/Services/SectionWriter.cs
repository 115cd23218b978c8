/*
 * Saves a section's FlowDocument to its file as XAML. Before saving, blocks with empty or
 * duplicate names get fresh paraN names. The document's resources are detached while it is
 * serialized and restored afterwards, even when saving throws. A static constructor registers
 * custom type converters for ImageSource and SniperStyle. After a successful save, the section is
 * marked clean and its file-present flag is read again from disk.
 */
using ZentaRa.Messages;
using ZentaRa.Model;
using CalsaLix.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace ZentaRa.Services
{
   [Export(typeof(ISectionWriter))]
   public class SectionWriter : SectionIOServiceBase, ISectionWriter
   {
      /// <summary>
      /// Runs once, before the type is first used, so the converters are registered before any
      /// WriteSection call.
      /// </summary>
      static SectionWriter()
      {
         TypeDescriptor.AddAttributes(
            typeof(System.Windows.Media.ImageSource),
            new TypeConverterAttribute(typeof(CalsaLix.Common.MVVM.DocumentExtensions.ImageExtensionTypeConverter))
         );

         TypeDescriptor.AddAttributes(
             typeof(CalsaLix.Common.Model.SniperStyle),
             new TypeConverterAttribute(typeof(CalsaLix.Common.MVVM.DocumentExtensions.StyleExtensionTypeConverter))
          );
      }

      public void WriteSection(PublisherSection section)
      {
         FixBlockNames(section.Document);

         XmlWriterSettings settings = new XmlWriterSettings();
         settings.Indent = false;

         var res = section.Document.Resources;
         // The resources are left out of the saved XAML. The finally block puts them back, so the
         // in-memory document ends up unchanged.
         section.Document.Resources = null;

         try
         {
            using(SafeWriteStream s = new SafeWriteStream(section.FullPath, FileSystem))
            using (XmlWriter xw = XmlWriter.Create(s, settings))
            {
               XamlDesignerSerializationManager dsm = new XamlDesignerSerializationManager(xw);
               // Expression mode writes markup extensions and bindings as expressions instead of
               // their current values.
               dsm.XamlWriterMode = XamlWriterMode.Expression;

               XamlWriter.Save(section.Document, dsm);

               // Done is reached only when Save returns normally; an exception skips it.
               s.Done();
            }
         }
         finally
         {
            section.Document.Resources = res;
         }
         // Reached only when saving did not throw.
         section.IsDirty = false;
         section.IsFilePresent = FileSystem.FileExists(section.FullPath);
      }

      /// <summary>
      /// Walks the top-level blocks breadth-first, and descends only into List blocks through their
      /// list items. Example: names para0, para3, an empty name and para3 again leave the next id
      /// at 4, so the empty one becomes para4 and the second para3 becomes para5.
      /// </summary>
      private void FixBlockNames(FlowDocument document)
      {
         HashSet<string> blockNames = new HashSet<string>();
         var blocksWithBadNames = new List<Block>();
         int nextAvailableParagraphName = 0;
         var paragraphNameRegEx = new System.Text.RegularExpressions.Regex(
            @"^para(?<id>[0-9]+)$",
            RegexOptions.Compiled);

         Queue<Block> blockList = new Queue<Block>(document.Blocks);
         while (blockList.Count > 0)
         {
            Block block = blockList.Dequeue();
            // The first block with a given name keeps it; every later block with the same name is
            // renamed.
            if (block.Name == string.Empty
               || blockNames.Contains(block.Name))
            {
               blocksWithBadNames.Add(block);
            }
            else
            {
               blockNames.Add(block.Name);
               var paraRes = paragraphNameRegEx.Match(block.Name);
               if (paraRes.Success)
               {
                  // The pattern allows only digits, so Parse fails only when the number is too
                  // large for int, which throws OverflowException.
                  var recordedId = int.Parse(paraRes.Groups["id"].Value);
                  if (recordedId >= nextAvailableParagraphName)
                     nextAvailableParagraphName = recordedId + 1;
               }
            }

            if (block is System.Windows.Documents.List)
            {
               var list = block as System.Windows.Documents.List;
               foreach (ListItem li in list.ListItems)
                  blockList.EnqueueRange(li.Blocks);
            }
         }

         // New ids start above the highest paraN seen, so they cannot clash with an existing paraN
         // name.
         foreach (var blk in blocksWithBadNames)
            blk.Name = "para" + nextAvailableParagraphName++;
      }      
   }
}
