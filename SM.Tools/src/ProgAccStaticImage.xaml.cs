#pragma warning disable 1591

namespace SM.Tools {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// ProgAccStaticImageControl
    /// </summary>
    public class ProgAccStaticImageControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 10 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.Border border1;
        
        #line default
        #line hidden
        
        
        #line 16 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock_Copy1;
        
        #line default
        #line hidden
        
        
        #line 38 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.Canvas Histogram;
        
        #line default
        #line hidden
        
        
        #line 47 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock9;
        
        #line default
        #line hidden
        
        
        #line 50 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock10;
        
        #line default
        #line hidden
        
        
        #line 60 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.Canvas platterbase1;
        
        #line default
        #line hidden
        
        
        #line 78 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.Canvas grayblocks1;
        
        #line default
        #line hidden
        
        
        #line 151 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.Canvas Knob1;
        
        #line default
        #line hidden
        
        
        #line 167 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock11;
        
        #line default
        #line hidden
        
        
        #line 170 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock12;
        
        #line default
        #line hidden
        
        
        #line 173 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock13;
        
        #line default
        #line hidden
        
        
        #line 176 "..\..\..\Images\ProgAccStaticImage.xaml"
        internal System.Windows.Controls.TextBlock textBlock14;
        
        #line default
        #line hidden

        private bool _contentLoaded;
        
        public ProgAccStaticImageControl() {
            InitializeComponent();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SM.Tools;component/images/progaccstaticimagecontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Images\ProgAccStaticImage.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.border1 = ((System.Windows.Controls.Border)(target));
            return;
            case 2:
            this.textBlock_Copy1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.Histogram = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            this.textBlock9 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.textBlock10 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.platterbase1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 7:
            this.grayblocks1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 8:
            this.Knob1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 9:
            this.textBlock11 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.textBlock12 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            this.textBlock13 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.textBlock14 = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
