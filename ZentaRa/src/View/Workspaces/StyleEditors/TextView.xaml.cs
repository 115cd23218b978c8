/*
 * Style-editor user control that loads its layout from a markup resource on the first
 * InitializeComponent call. Connect stores seven named elements, ids 1 to 7, in its fields: four
 * text blocks, the font and font-size combo boxes, and one rich text box. Each field is null until
 * its id is connected.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Workspaces.StyleEditors {
    
    
    /// <summary>
    /// TextView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class TextView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        
        #line 24 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        /// <summary>
        /// Id 1. The text block fields go textBlock1, textBlock3, textBlock4, textBlock5, matching
        /// ids 1, 2, 4 and 6.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock1;
        
        #line default
        #line hidden

        
        #line 25 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        internal System.Windows.Controls.TextBlock textBlock3;
        
        #line default
        #line hidden

        
        #line 26 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        /// <summary>
        /// Id 3, cast to ComboBox in Connect, so an element of another type there would throw
        /// InvalidCastException.
        /// </summary>
        internal System.Windows.Controls.ComboBox fontSelector;
        
        #line default
        #line hidden

        
        #line 27 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        internal System.Windows.Controls.TextBlock textBlock4;
        
        #line default
        #line hidden

        
        #line 28 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        /// <summary>
        /// Id 5, the second combo box.
        /// </summary>
        internal System.Windows.Controls.ComboBox fontSizeSelector;
        
        #line default
        #line hidden

        
        #line 29 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        internal System.Windows.Controls.TextBlock textBlock5;
        
        #line default
        #line hidden

        
        #line 31 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
        /// <summary>
        /// Id 7, the last id Connect knows.
        /// </summary>
        internal System.Windows.Controls.RichTextBox richTextBox1;
        
        #line default
        #line hidden

        /// <summary>
        /// Set before LoadComponent runs, so a second InitializeComponent call returns without
        /// loading the markup again.
        /// </summary>
        private bool _contentLoaded;

        public TextView() {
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
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/workspaces/styleeditors/textview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\View\Workspaces\StyleEditors\TextView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Returns a delegate of the given type bound to this control for the method named by
            // handler.
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Known ids assign and return at once, so the line after the switch runs only for ids
            // outside 1 to 7.
            switch (connectionId)
            {
            case 1:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.fontSelector = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.fontSizeSelector = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.textBlock5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.richTextBox1 = ((System.Windows.Controls.RichTextBox)(target));
            return;
            }
            // An unknown id sets no field and only flags the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
