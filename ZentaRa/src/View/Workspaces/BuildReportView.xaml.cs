/*
 * User control that loads its layout from a markup resource the first time InitializeComponent
 * runs. That load calls Connect, which keeps the list view with id 1 in listView.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Workspaces {
    
    
    /// <summary>
    /// BuildReportView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class BuildReportView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        #line 27 "..\..\..\..\View\Workspaces\BuildReportView.xaml"
        /// <summary>
        /// Stays null until the load reaches Connect with id 1.
        /// </summary>
        internal System.Windows.Controls.ListView listView;
        
        #line default
        #line hidden

        /// <summary>
        /// Guards InitializeComponent so the markup loads at most once per instance.
        /// </summary>
        private bool _contentLoaded;

        public BuildReportView() {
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
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/workspaces/buildreportview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\View\Workspaces\BuildReportView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.listView = ((System.Windows.Controls.ListView)(target));
            return;
            }
            // Any id besides 1 only flags the content as loaded and sets no field.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
