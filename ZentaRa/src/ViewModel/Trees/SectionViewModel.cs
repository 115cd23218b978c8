/*
 * Shows a PublisherSection as a tree node, writing renamed text back to its title.
 */
using ZentaRa.Model;
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.Trees
{
    public class SectionViewModel : TreeNodeViewModelBase
    {
        public SectionViewModel(PublisherSection section):base(section.Title)
        {
            Section = section;
        }

        public PublisherSection Section { get; private set; }

        protected override void OnTextChanged(string text)
        {
            // The base constructor sets Text, which can reach this override before Section is
            // assigned; the null check skips that call.
            if(Section != null) Section.Title = text;
        }

        public override string ToString()
        {
            return string.Format("TreeVM {0}", Section);
        }
    }
}
