/*
 * Dialog window whose layout is loaded from a markup resource by InitializeComponent, at most once
 * per instance. During that load Connect stores the element with id 1 in listBox. Assigning
 * PrivateMessenger passes this window and the messenger to RegisterForCloseDialogMessage.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Dialogs {
    
    
    /// <summary>
    /// SelectImageView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class SelectImageView : System.Windows.Window, CalsaLix.Common.MVVM.IHasPrivateMessenger, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        #line 24 "..\..\..\..\..\View\Dialogs\SelectImageView.xaml"
        internal System.Windows.Controls.ListBox listBox;
        
        #line default
        #line hidden

        /// <summary>
        /// Set before the load starts, so repeated InitializeComponent calls return early.
        /// </summary>
        private bool _contentLoaded;

        public SelectImageView() {
            InitializeComponent();
        }

        public CalsaLix.Common.Services.IMessenger PrivateMessenger {
            set { 
                // Write-only: the messenger is not kept here, and each assignment registers again.
                CalsaLix.Common.MVVM.WindowExtensions.RegisterForCloseDialogMessage(this, value); 
            }
        }
    
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/dialogs/selectimageview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\View\Dialogs\SelectImageView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Binds the method named by handler on this window to a delegate of the requested
            // type.
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.listBox = ((System.Windows.Controls.ListBox)(target));
            return;
            }
            // Reached only for ids other than 1, and just marks the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
