/*
 * Specializes the shared Chapter model for this application and adds no members of its own. The
 * constructors pass the id, name and sections to the base constructor, taking the sections either
 * as a params array or as any enumerable.
 */
using System;
using System.Collections.Generic;
using CalsaLix.Common.Model;

namespace ZentaRa.Model
{
    public class PublisherChapter : Chapter
    {
        public PublisherChapter()
        {

        }

        public PublisherChapter(Int32 id,
                                String name,
                                params PublisherSection[] sections)
            : base(id, name, sections)
        {

        }

        public PublisherChapter(Int32 id,
                                String name,
                                IEnumerable<PublisherSection> sections)
            : base(id, name, sections)
        {

        }
    }
}
