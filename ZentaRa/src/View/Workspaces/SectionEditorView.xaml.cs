/*
 * A section editor view that shows a FlowDocument in documentView. Documents arrive as messenger
 * messages. It sends a one-time loaded message and reports user text changes. The messenger must
 * be assigned before the first Loaded event.
 */
using System.Windows.Controls;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using System.Windows.Documents;
using ZentaRa.Messages;

namespace ZentaRa.View.Workspaces
{
    public partial class SectionEditorView : UserControl,
        IHasPrivateMessenger
    {
        bool _initialized;
        IMessenger _messenger;

        public SectionEditorView()
        {
            this.InitializeComponent();

            _initialized = false;

            this.Loaded += (s, a) =>
            {

                // Loaded can fire again when the control re-enters the visual tree, so the flag
                // limits the loaded message to the first time.
                if (!_initialized)
                {
                    _messenger.Send(SectionEditorMessage.Loaded);
                    _initialized = true;
                }
            };
        }

        #region IHasPrivateMessenger Members

        public IMessenger PrivateMessenger
        {
            set
            {
                _messenger = value;

                if (_messenger != null)
                {
                    _messenger.Register<FlowDocument>(OnSetDocument);
                }
            }
        }

        #endregion

        bool _settingDocument;

        private void OnSetDocument(FlowDocument document)
        {
            // While set, TextChanged events raised by swapping the document send no
            // TextChangedMessage.
            _settingDocument = true;

            // A FlowDocument can have only one parent, so a previous editor gets an empty document
            // before this one takes the document over.
            FlowDocumentTextEditor parent = document.Parent as FlowDocumentTextEditor;
            if (parent != null)
            {
                parent.Document = new FlowDocument();
            }

            this.documentView.Document = document;

            _settingDocument = false;
        }

        private void documentView_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_settingDocument == false)
            {
                _messenger.Send(new TextChangedMessage());
            }
        }
    }
}
