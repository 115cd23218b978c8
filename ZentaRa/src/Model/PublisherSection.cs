using System;
using CalsaLix.Common.Model;
using CalsaLix.Schemas;
using System.Windows.Documents;

namespace ZentaRa.Model
{
    /// <summary>
    /// Implementation of the section for use in the Publisher.
    /// </summary>
    public class PublisherSection : CalsaLix.Common.Model.Section
    {
        #region Properties

        /// <summary>
        /// Property name of FullPath property.
        /// </summary>
        public const string FullPathProperty = "FullPath";

        /// <summary>
        /// Property name of AuthorNotes property
        /// </summary>
        public const string AuthorNotesProperty = "AuthorNotes";

        /// <summary>
        /// Property name of IsDirty property.
        /// </summary>
        public const string IsDirtyProperty = "IsDirty";

        /// <summary>
        /// Property name of IsFilePresent property.
        /// </summary>
        public const string IsFilePresentProperty = "IsFilePresent";

        #endregion

        #region Fields

        /// <summary>
        /// While this flag is true, edits to the notes do not mark the section dirty.
        /// </summary>
        bool _initializing;

        #endregion

        #region Constructors

        /// <summary>
        /// Default no-arg constructor.
        /// </summary>
        public PublisherSection() { }

        /// <summary>
        /// Creates a publisher section based upon the provided data.
        /// </summary>
        /// <param name="id">Identifier of the section.</param>
        /// <param name="title">Title of the section.</param>
        /// <param name="source">Source file path.</param>
        public PublisherSection(int id, string title, string source)
            : base(id, title, source, true)
        {
            // The base constructor is called with true as its last argument, whose meaning comes
            // from the base class.
            _initializing = false;
        }

        /// <summary>
        /// Start of constructing.
        /// </summary>
        public void BeginInit()
        {
            // Call BeginInit before loading saved values so that restoring them is not treated as
            // an edit.
            _initializing = true;
        }

        /// <summary>
        /// Indicates end of construction phase.
        /// </summary>
        public void EndInit()
        {
            _initializing = false;
            // Clears any dirty state raised during loading, so a freshly loaded section does not
            // need saving.
            this.IsDirty = false;
        }

        /// <summary>
        /// Gets or sets the full path to the file of this section.
        /// </summary>
        public string FullPath
        {
            get { return GetValue<string>(FullPathProperty); }
            set { SetValue(FullPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Author's notes pertaining to this section.
        /// </summary>
        public string AuthorNotes
        {
            get { return GetValue<string>(AuthorNotesProperty); }
            set
            {
                if (SetValue(AuthorNotesProperty, value))
                {
                    // The dirty flag is set only when the notes actually change and no loading is
                    // in progress.
                    if (!_initializing)
                        this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this section should be saved.
        /// </summary>
        public bool IsDirty
        {
            get { return GetValue<bool>(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether file is present.
        /// </summary>
        public bool IsFilePresent
        {
            get { return GetValue<bool>(IsFilePresentProperty); }
            set { SetValue(IsFilePresentProperty, value); }
        }

        /// <summary>
        /// Document stored in this section.
        /// </summary>
        public FlowDocument Document { get; set; }

        /// <summary>
        /// Gets the index of this section within its chapter.
        /// </summary>
        /// <returns></returns>
        public int GetIndex()
        {
            // Assumes the section belongs to a chapter; when it is not in that chapter's list,
            // IndexOf returns -1.
            return this.Chapter.Sections.IndexOf(this);
        }
        #endregion
    }
}
