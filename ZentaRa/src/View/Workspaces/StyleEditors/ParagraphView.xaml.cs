/*
 * Style-editor user control that loads its layout from a markup resource the first time
 * InitializeComponent runs. During that load Connect is called for each named element with an id
 * from 1 to 10 and stores it in its field: text blocks, a check box, the editBackgroundBrush
 * button, two font combo boxes and two rich text boxes. The fields stay null until then, so they
 * should be read only after the constructor has run.
 */
#pragma warning disable 1591

namespace ZentaRa.View.Workspaces.StyleEditors {
    
    
    /// <summary>
    /// ParagraphView
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class ParagraphView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line hidden

        #line 27 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        /// <summary>
        /// Filled by Connect for id 1, and each field below for ids 2 to 10 in declaration order.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock1;
        
        #line default
        #line hidden

        
        #line 36 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.CheckBox checkBox1;
        
        #line default
        #line hidden

        
        #line 37 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        /// <summary>
        /// Id 3, the only button here. Connect casts its target to Button, so an element of another
        /// type at that id throws InvalidCastException.
        /// </summary>
        internal System.Windows.Controls.Button editBackgroundBrush;
        
        #line default
        #line hidden

        
        #line 38 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.TextBlock textBlock3;
        
        #line default
        #line hidden

        
        #line 39 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        /// <summary>
        /// Id 5. fontSizeSelector below is id 7, with text blocks at ids 4 and 6 around them.
        /// </summary>
        internal System.Windows.Controls.ComboBox fontSelector;
        
        #line default
        #line hidden

        
        #line 40 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.TextBlock textBlock4;
        
        #line default
        #line hidden

        
        #line 41 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.ComboBox fontSizeSelector;
        
        #line default
        #line hidden

        
        #line 42 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.TextBlock textBlock5;
        
        #line default
        #line hidden

        
        #line 45 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        /// <summary>
        /// Ids 9 and 10 are two separate rich text boxes, richTextBox1 and richTextBox2.
        /// </summary>
        internal System.Windows.Controls.RichTextBox richTextBox1;
        
        #line default
        #line hidden

        
        #line 46 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
        internal System.Windows.Controls.RichTextBox richTextBox2;
        
        #line default
        #line hidden

        /// <summary>
        /// Set before LoadComponent, so repeated InitializeComponent calls return early instead of
        /// loading the markup again.
        /// </summary>
        private bool _contentLoaded;

        public ParagraphView() {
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
            System.Uri resourceLocater = new System.Uri("/SnipePublisher;component/view/workspaces/styleeditors/paragraphview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\View\Workspaces\StyleEditors\ParagraphView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Creates a delegate of the requested type bound to this control for the method named
            // by handler. A name with no matching method makes CreateDelegate throw.
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Each case casts target to the element type it expects and returns, so only ids
            // outside 1 to 10 reach the line after the switch.
            switch (connectionId)
            {
            case 1:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.checkBox1 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 3:
            this.editBackgroundBrush = ((System.Windows.Controls.Button)(target));
            return;
            case 4:
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.fontSelector = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.fontSizeSelector = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.textBlock5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.richTextBox1 = ((System.Windows.Controls.RichTextBox)(target));
            return;
            case 10:
            this.richTextBox2 = ((System.Windows.Controls.RichTextBox)(target));
            return;
            }
            // Any unknown id sets no field and just flags the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
