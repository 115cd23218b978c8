/*
 * User control that loads its layout from a markup resource on the first InitializeComponent call.
 * It keeps no named elements: Connect stores nothing, whatever id it gets.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Workspaces {
    
    
    /// <summary>
    /// EmbeddedFilesBrowserView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class EmbeddedFilesBrowserView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        /// <summary>
        /// Set before the load, so later InitializeComponent calls do nothing.
        /// </summary>
        private bool _contentLoaded;

        public EmbeddedFilesBrowserView() {
            InitializeComponent();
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
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/workspaces/embeddedfilesbrowserview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\View\Workspaces\EmbeddedFilesBrowserView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Binds the method named by handler on this control to a delegate of the given type.
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Every id ends here and only flags the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
