#pragma warning disable 1591

namespace SM.Tools {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    
    
    /// <summary>
    /// diskOptimizingAnimation
    /// </summary>
    public class diskOptimizingAnimation : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 11 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Controls.Canvas yellowblocks3;
        
        #line default
        #line hidden
        
        
        #line 73 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path29;
        
        #line default
        #line hidden
        
        
        #line 83 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path30;
        
        #line default
        #line hidden
        
        
        #line 93 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path31;
        
        #line default
        #line hidden
        
        
        #line 103 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path32;
        
        #line default
        #line hidden
        
        
        #line 113 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path33;
        
        #line default
        #line hidden
        
        
        #line 123 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path34;
        
        #line default
        #line hidden
        
        
        #line 133 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path35;
        
        #line default
        #line hidden
        
        
        #line 143 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path36;
        
        #line default
        #line hidden
        
        
        #line 153 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path37;
        
        #line default
        #line hidden
        
        
        #line 163 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path38;
        
        #line default
        #line hidden
        
        
        #line 175 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Controls.Canvas whiteblocks3;
        
        #line default
        #line hidden
        
        
        #line 181 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path;
        
        #line default
        #line hidden
        
        
        #line 191 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path1;
        
        #line default
        #line hidden
        
        
        #line 201 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path2;
        
        #line default
        #line hidden
        
        
        #line 211 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path3;
        
        #line default
        #line hidden
        
        
        #line 221 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path4;
        
        #line default
        #line hidden
        
        
        #line 231 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path5;
        
        #line default
        #line hidden
        
        
        #line 241 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path6;
        
        #line default
        #line hidden
        
        
        #line 251 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path7;
        
        #line default
        #line hidden
        
        
        #line 261 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path8;
        
        #line default
        #line hidden
        
        
        #line 271 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path9;
        
        #line default
        #line hidden
        
        
        #line 281 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path10;
        
        #line default
        #line hidden
        
        
        #line 291 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path11;
        
        #line default
        #line hidden
        
        
        #line 301 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path12;
        
        #line default
        #line hidden
        
        
        #line 311 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path13;
        
        #line default
        #line hidden
        
        
        #line 321 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path14;
        
        #line default
        #line hidden
        
        
        #line 331 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path15;
        
        #line default
        #line hidden
        
        
        #line 341 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path16;
        
        #line default
        #line hidden
        
        
        #line 351 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path17;
        
        #line default
        #line hidden
        
        
        #line 361 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path18;
        
        #line default
        #line hidden
        
        
        #line 371 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path19;
        
        #line default
        #line hidden
        
        
        #line 381 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path20;
        
        #line default
        #line hidden
        
        
        #line 391 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path21;
        
        #line default
        #line hidden
        
        
        #line 401 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path22;
        
        #line default
        #line hidden
        
        
        #line 411 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path23;
        
        #line default
        #line hidden
        
        
        #line 421 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path24;
        
        #line default
        #line hidden
        
        
        #line 431 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path25;
        
        #line default
        #line hidden
        
        
        #line 441 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path26;
        
        #line default
        #line hidden
        
        
        #line 451 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path27;
        
        #line default
        #line hidden
        
        
        #line 461 "..\..\..\Images\diskOptimizingAnimation.xaml"
        internal System.Windows.Shapes.Path path28;
        
        #line default
        #line hidden

        private bool _contentLoaded;
        
        public diskOptimizingAnimation() {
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
            System.Uri resourceLocater = new System.Uri("/SM.Tools;component/images/diskoptimizinganimation.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Images\diskOptimizingAnimation.xaml"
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
            this.yellowblocks3 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 2:
            this.path29 = ((System.Windows.Shapes.Path)(target));
            return;
            case 3:
            this.path30 = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.path31 = ((System.Windows.Shapes.Path)(target));
            return;
            case 5:
            this.path32 = ((System.Windows.Shapes.Path)(target));
            return;
            case 6:
            this.path33 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.path34 = ((System.Windows.Shapes.Path)(target));
            return;
            case 8:
            this.path35 = ((System.Windows.Shapes.Path)(target));
            return;
            case 9:
            this.path36 = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.path37 = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.path38 = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.whiteblocks3 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 13:
            this.path = ((System.Windows.Shapes.Path)(target));
            return;
            case 14:
            this.path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.path4 = ((System.Windows.Shapes.Path)(target));
            return;
            case 18:
            this.path5 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.path6 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.path7 = ((System.Windows.Shapes.Path)(target));
            return;
            case 21:
            this.path8 = ((System.Windows.Shapes.Path)(target));
            return;
            case 22:
            this.path9 = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.path10 = ((System.Windows.Shapes.Path)(target));
            return;
            case 24:
            this.path11 = ((System.Windows.Shapes.Path)(target));
            return;
            case 25:
            this.path12 = ((System.Windows.Shapes.Path)(target));
            return;
            case 26:
            this.path13 = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.path14 = ((System.Windows.Shapes.Path)(target));
            return;
            case 28:
            this.path15 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.path16 = ((System.Windows.Shapes.Path)(target));
            return;
            case 30:
            this.path17 = ((System.Windows.Shapes.Path)(target));
            return;
            case 31:
            this.path18 = ((System.Windows.Shapes.Path)(target));
            return;
            case 32:
            this.path19 = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.path20 = ((System.Windows.Shapes.Path)(target));
            return;
            case 34:
            this.path21 = ((System.Windows.Shapes.Path)(target));
            return;
            case 35:
            this.path22 = ((System.Windows.Shapes.Path)(target));
            return;
            case 36:
            this.path23 = ((System.Windows.Shapes.Path)(target));
            return;
            case 37:
            this.path24 = ((System.Windows.Shapes.Path)(target));
            return;
            case 38:
            this.path25 = ((System.Windows.Shapes.Path)(target));
            return;
            case 39:
            this.path26 = ((System.Windows.Shapes.Path)(target));
            return;
            case 40:
            this.path27 = ((System.Windows.Shapes.Path)(target));
            return;
            case 41:
            this.path28 = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
