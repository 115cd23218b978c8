using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using ZentaRa.Model;

namespace ZentaRa.Services.Builder
{
    /// <summary>
    /// Holds the messages of one section, so each parallel worker fills its own list rather than
    /// the shared build state.
    /// </summary>
    class CheckSectionResult
    {
        public List<BuildMessage> Messages;
        public CheckSectionResult()
        {
            Messages = new List<BuildMessage>();
        }
    }
    
    class CheckSections : IBuildStep, INeedsComposition
    {
        [Import]
        public ISectionReader SectionReader { private get; set; }

        [Import]
        public IDispatcherService DispatcherService { private get; set; }

        Project _project;

        public void Build(BuildState buildState)
        {
            // Stored before the query runs because CheckLinks, called from the worker threads,
            // looks up link targets in this project.
            _project = buildState.Project;

            // Use a ParallelQuery to process all sections. We need a lot of CPU to set the line 
            // number information in the Linq tree.
            ParallelQuery<CheckSectionResult> query = buildState.Project.AllSections.Cast<PublisherSection>().AsParallel().Select( sec => CheckSection(sec) );

            // Enumerating the query runs it, and each result is added to the build state on this
            // thread, one at a time.
            foreach( CheckSectionResult result in query )
            {
                buildState.AddBuildMessages(result.Messages);
            }

            // The summary is added only when BuildFailed is false after all section messages have
            // been added.
            if (!buildState.BuildFailed)
            {
                buildState.AddBuildMessage(new BuildMessage() { Message = "All sections validated", MessageLevel = MessageLevel.Info });
            }
        }
        
        /// <summary>
        /// Return a list of build messages describing the problems with the section.
        /// Unnamed blocks are given names and the corrected data is written to disk.
        /// </summary>
        CheckSectionResult CheckSection(PublisherSection section)
        {
            CheckSectionResult result = new CheckSectionResult();

            string filename = section.FullPath;
            // 1. Make sure the section document exists.
            if (File.Exists(filename))
            {
                // 2. Check every block in the section
                //    If it does not have a name, write a reasonable name for it.
                XDocument doc;
                try
                {
                    using (XmlReader reader = XmlReader.Create(filename, _readerSettings))
                    {
                        // SetLineInfo keeps line and position on each element, which the hyperlink
                        // messages report.
                        doc = XDocument.Load(reader, LoadOptions.SetLineInfo);
                    }
                }
                catch (XmlException ex)
                {
                    // A section that is not well-formed XML is reported, and the other sections
                    // are still checked.
                    result.Messages.Add(new BuildMessage() { Message = ex.Message, Section = section, MessageLevel = MessageLevel.Error, LineNumber = ex.LineNumber, Position = ex.LinePosition });
                    // A section that does not parse gets no block, link or to-do checks.
                    return result;
                }
                // Hyperlinks are looked up in the root element's namespace, so they match only
                // when they are in the same namespace as the root.
                XNamespace defaultNS = doc.Root.Name.Namespace;
                // Only direct children of the root are treated as blocks; nested elements are not
                // named.
                IEnumerable<XElement> blocks = doc.Root.Elements();
                CheckBlocks(section, blocks, result);

                // 3. Check every link in the section
                //    If it links to another section, make sure the linked section exists,
				//    otherwise complain.
                IEnumerable<XElement> hyperlinks = doc.Descendants(defaultNS + "Hyperlink");
                CheckLinks(section, hyperlinks, result);

                // IsDirty is set by CheckBlocks when names were added, and only then is the file
                // rewritten, indented by the writer settings.
                if (section.IsDirty)
                {
                    // Save the document out.
                    using (XmlWriter writer = XmlWriter.Create(filename, _writerSettings))
                    {
                        doc.WriteTo(writer);
                    }
                    result.Messages.Add(new BuildMessage() { Message = "Changes saved", Section = section, MessageLevel = MessageLevel.Info });

                    // Force the section to re-read itself on the main thread.
                    DispatcherService.BeginInvoke((PublisherSection sec) =>
                        {
                            // The reload is queued with BeginInvoke rather than run here, because
                            // this code runs on a parallel worker thread and the section's
                            // Document is set on the dispatcher thread.
                            sec.Document = this.SectionReader.Read(sec);
                        }, section);
                }

                if (!string.IsNullOrWhiteSpace(section.AuthorNotes))
                {
                    string[] lines = section.AuthorNotes.Split(new char[] { '\n' });
                    result.Messages.AddRange( from line in lines
                                              where _todoRegex.IsMatch(line)
                                              select new BuildMessage() { Message = line, Section = section, MessageLevel = MessageLevel.ToDo });
                }
            }
            else
            {
                // A missing file gives one error, and no other checks run for that section.
                result.Messages.Add(new BuildMessage() { Section = section, Message = "Could not find file: " + filename, MessageLevel = MessageLevel.Error });
            }

            return result;
        }

        static Regex _todoRegex = new Regex(@"^todo", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches only names of the generated form, such as "b12", and not "B12", "b" or "b12a".
        /// </summary>
        static Regex blockNameRegex = new Regex(@"^b\d+$", RegexOptions.Compiled);

        void CheckBlocks(PublisherSection section, IEnumerable<XElement> blockElements, CheckSectionResult result)
        {
            // A block counts as unnamed only when it has no Name attribute.
            XElement[] unnamedBlocks = (from block in blockElements
                                        where block.GetOptionalAttribute("Name") == null
                                        select block).ToArray();
            // Except compares the elements themselves, so every block with a Name attribute lands
            // in the named set.
            XElement[] namedBlocks = blockElements.Except(unnamedBlocks).ToArray();

            if (unnamedBlocks.Any())
            {
                result.Messages.Add(new BuildMessage
                    {
                        MessageLevel = MessageLevel.Info,
                        Section = section,
                        Message = string.Format("Setting name for {0} blocks", unnamedBlocks.Count())
                    });

                // Figure out what to start with for a block name.
                var nameResults = (from b in namedBlocks
                                   let name = b.GetRequiredAttribute("Name")
                                   select new { element = b, name }).ToArray();
                // Only names of the generated form give ids. For example, named blocks "b3", "b7"
                // and "intro" give ids 3 and 7.
                int[] idResults = (from a in nameResults
                                   where blockNameRegex.IsMatch(a.name)
                                   select int.Parse(a.name.Substring(1)))
                                   .ToArray();
                int nextId;
                if (idResults.Any())
                {
                    // Continuing the example, nextId starts at 8, so new names do not collide with
                    // existing generated names.
                    nextId = idResults.Max() + 1;
                }
                else
                {
                    // With no generated names present, numbering starts at b1.
                    nextId = 1;
                }

                // Name every block
                unnamedBlocks.Run(b => b.SetAttributeValue("Name", string.Format("b{0}", nextId++)));
                // This flag makes CheckSection save the renamed document and reload the section.
                section.IsDirty = true;
            }
        }

        void CheckLinks(PublisherSection section, IEnumerable<XElement> hyperlinks, CheckSectionResult result)
        {
            // A hyperlink with no NavigateUri is treated as an empty string, so it is skipped
            // rather than reported.
            IEnumerable<XElement> internalLinks = from hyperlink in hyperlinks
                                                  where (hyperlink.GetOptionalAttribute("NavigateUri") ?? "").StartsWith("internal")
                                                  select hyperlink;

            foreach (XElement link in internalLinks)
            {
                // The attribute is present here, because the filter above kept only links whose
                // NavigateUri starts with "internal".
                string hrefUri = link.Attribute("NavigateUri").Value;
                Uri uri;
                // URI must be valid and "absolute", meaning that it starts with the scheme, even though we don't want to navigate to it!
                if (Uri.TryCreate(hrefUri, UriKind.Absolute, out uri))
                {
                    if (uri.Host != "section")
                    {
                        result.Messages.Add(new BuildMessage
                        {
                            Message = "Invalid hyperlink: bad host: " + hrefUri,
                            MessageLevel = MessageLevel.Error,
                            Section = section,
                            LineNumber = link.GetLineNumber(),
                            Position = ((IXmlLineInfo)link).LinePosition,
                        });
                    }
                    else
                    {
                        // Continuing the example, the local path "/42" becomes "42".
                        string sectionUrl = uri.LocalPath.TrimStart('/');
                        // The path "XX" marks a link whose destination is not yet chosen, and it
                        // is reported as a warning rather than an error.
                        if (sectionUrl == "XX")
                        {
                            result.Messages.Add(new BuildMessage
                            {
                                Message = string.Format("\"{0}\" links to incomplete destination: {1}", link.Value, hrefUri),
                                MessageLevel = MessageLevel.Warning,
                                Section = section,
                                LineNumber = link.GetLineNumber(),
                                Position = ((IXmlLineInfo)link).LinePosition,
                            });
                        }
                        else
                        {
                            int sectionId;
                            if (!int.TryParse(sectionUrl, out sectionId))
                            {
                                result.Messages.Add(new BuildMessage
                                {
                                    Message = "Invalid hyperlink: no section id: " + hrefUri,
                                    MessageLevel = MessageLevel.Error,
                                    Section = section,
                                    LineNumber = link.GetLineNumber(),
                                    Position = ((IXmlLineInfo)link).LinePosition,
                                });
                            }
                            else
                            {
                                // The id must belong to some section of the project stored by
                                // Build, so a link to 42 fails when no section has the id 42.
                                if (!_project.AllSections.Any(sec => sec.Id == sectionId))
                                {
                                    result.Messages.Add(new BuildMessage()
                                    {
                                        Message = string.Format("Invalid hyperlink '{0}': section not found: {1}", link.Value, sectionId),
                                        MessageLevel = MessageLevel.Error,
                                        Section = section,
                                        LineNumber = link.GetLineNumber(),
                                        Position = ((IXmlLineInfo)link).LinePosition,
                                    });
                                }
                            }
                        }
                    }
                }
                else
                {
                    result.Messages.Add(new BuildMessage
                    {
                        Message = "Invalid hyperlink: " + hrefUri,
                        MessageLevel = MessageLevel.Error,
                        Section = section,
                        LineNumber = link.GetLineNumber(),
                        Position = ((IXmlLineInfo)link).LinePosition,
                    });
                }
            }
        }

        /// <summary>
        /// Whitespace-only text is dropped, DTDs are ignored, and with no resolver no external
        /// resources are loaded while parsing.
        /// </summary>
        XmlReaderSettings _readerSettings = new XmlReaderSettings() { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

        XmlWriterSettings _writerSettings = new XmlWriterSettings() { Indent = true };
    }
}
