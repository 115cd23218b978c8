/*
 * User control whose layout is loaded from a markup resource the first time InitializeComponent
 * runs. During that load Connect stores the slider with id 1 in ZoomSlider and the check box with
 * id 2 in WhiteBackgroundCheckBox.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Workspaces.ImageGallaryControls {
    
    
    /// <summary>
    /// DetailView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class DetailView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        #line 25 "..\..\..\..\..\View\Workspaces\ImageGallaryControls\DetailView.xaml"
        /// <summary>
        /// Null until Connect gets id 1 during the load.
        /// </summary>
        internal System.Windows.Controls.Slider ZoomSlider;
        
        #line default
        #line hidden

        
        #line 26 "..\..\..\..\..\View\Workspaces\ImageGallaryControls\DetailView.xaml"
        /// <summary>
        /// Null until Connect gets id 2.
        /// </summary>
        internal System.Windows.Controls.CheckBox WhiteBackgroundCheckBox;
        
        #line default
        #line hidden

        /// <summary>
        /// Set before loading begins, so the markup is loaded at most once per instance.
        /// </summary>
        private bool _contentLoaded;

        public DetailView() {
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
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/workspaces/imagegallarycontrols/detailview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\View\Workspaces\ImageGallaryControls\DetailView.xaml"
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
            this.ZoomSlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 2:
            this.WhiteBackgroundCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            }
            // Ids other than 1 and 2 set no field and only flag the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
