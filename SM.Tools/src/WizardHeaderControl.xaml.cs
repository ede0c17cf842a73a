#pragma warning disable 1591

namespace SM.Tools {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// WizardHeaderControl
    /// </summary>
    public class WizardHeaderControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 14 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid WizardHeader;
        
        #line default
        #line hidden
        
        
        #line 24 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid IsCleanCompleted;
        
        #line default
        #line hidden
        
        
        #line 27 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid ResultsPanel1;
        
        #line default
        #line hidden
        
        
        #line 42 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock ToolTitle_Copy1;
        
        #line default
        #line hidden
        
        
        #line 53 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock PCCleanupResultsText1;
        
        #line default
        #line hidden
        
        
        #line 71 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock PCCleanupResultsSubtitle1;
        
        #line default
        #line hidden
        
        
        #line 89 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock SecurityOptimizerpResultsText1;
        
        #line default
        #line hidden
        
        
        #line 100 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock SecurityOptimizerResultsSubtitle1;
        
        #line default
        #line hidden
        
        
        #line 118 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button Options3;
        
        #line default
        #line hidden
        
        
        #line 121 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button ReAnalyze2;
        
        #line default
        #line hidden
        
        
        #line 130 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid Results;
        
        #line default
        #line hidden
        
        
        #line 133 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid ResultsPanel;
        
        #line default
        #line hidden
        
        
        #line 151 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock ToolTitle_Copy;
        
        #line default
        #line hidden
        
        
        #line 162 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock PCCleanupResultsText;
        
        #line default
        #line hidden
        
        
        #line 180 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock PCCleanupResultsSubtitle;
        
        #line default
        #line hidden
        
        
        #line 202 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button PCCleanupCleanAllbutton;
        
        #line default
        #line hidden
        
        
        #line 230 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button OptimizeAllbutton;
        
        #line default
        #line hidden
        
        
        #line 247 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock SecurityOptimizerpResultsText;
        
        #line default
        #line hidden
        
        
        #line 258 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock SecurityOptimizerResultsSubtitle;
        
        #line default
        #line hidden
        
        
        #line 276 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button Options2;
        
        #line default
        #line hidden
        
        
        #line 279 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button ReAnalyze1;
        
        #line default
        #line hidden
        
        
        #line 288 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid InProgress;
        
        #line default
        #line hidden
        
        
        #line 291 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid ProgressPanel;
        
        #line default
        #line hidden
        
        
        #line 309 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock AnalyzingNow;
        
        #line default
        #line hidden
        
        
        #line 327 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button Cancelbutton;
        
        #line default
        #line hidden
        
        
        #line 346 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Border ProgressGearAnimation;
        
        #line default
        #line hidden
        
        
        #line 362 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid TopProgressbar;
        
        #line default
        #line hidden
        
        
        #line 378 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.ProgressBar TotalProgress;
        
        #line default
        #line hidden
        
        
        #line 394 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock ProgressText;
        
        #line default
        #line hidden
        
        
        #line 427 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid PreAnalysis;
        
        #line default
        #line hidden
        
        
        #line 430 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Grid PreAnalyzePanel;
        
        #line default
        #line hidden
        
        
        #line 447 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock ToolTitle;
        
        #line default
        #line hidden
        
        
        #line 458 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.TextBlock ToolDescription;
        
        #line default
        #line hidden
        
        
        #line 476 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button AnalyzeNowbutton;
        
        #line default
        #line hidden
        
        
        #line 478 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
        internal System.Windows.Controls.Button Options1;
        
        #line default
        #line hidden

        private bool _contentLoaded;
        
        public WizardHeaderControl() {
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
            System.Uri resourceLocater = new System.Uri("/SM.Tools;component/wizards/wizardheadercontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\SM.PCGuardian\Tools\PCCleanup_WPF\Wizards\WizardHeaderControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.WizardHeader = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.IsCleanCompleted = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.ResultsPanel1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.ToolTitle_Copy1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.PCCleanupResultsText1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.PCCleanupResultsSubtitle1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.SecurityOptimizerpResultsText1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.SecurityOptimizerResultsSubtitle1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.Options3 = ((System.Windows.Controls.Button)(target));
            return;
            case 10:
            this.ReAnalyze2 = ((System.Windows.Controls.Button)(target));
            return;
            case 11:
            this.Results = ((System.Windows.Controls.Grid)(target));
            return;
            case 12:
            this.ResultsPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            this.ToolTitle_Copy = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.PCCleanupResultsText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 15:
            this.PCCleanupResultsSubtitle = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.PCCleanupCleanAllbutton = ((System.Windows.Controls.Button)(target));
            return;
            case 17:
            this.OptimizeAllbutton = ((System.Windows.Controls.Button)(target));
            return;
            case 18:
            this.SecurityOptimizerpResultsText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 19:
            this.SecurityOptimizerResultsSubtitle = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.Options2 = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.ReAnalyze1 = ((System.Windows.Controls.Button)(target));
            return;
            case 22:
            this.InProgress = ((System.Windows.Controls.Grid)(target));
            return;
            case 23:
            this.ProgressPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 24:
            this.AnalyzingNow = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 25:
            this.Cancelbutton = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this.ProgressGearAnimation = ((System.Windows.Controls.Border)(target));
            return;
            case 27:
            this.TopProgressbar = ((System.Windows.Controls.Grid)(target));
            return;
            case 28:
            this.TotalProgress = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 29:
            this.ProgressText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 30:
            this.PreAnalysis = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.PreAnalyzePanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 32:
            this.ToolTitle = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.ToolDescription = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 34:
            this.AnalyzeNowbutton = ((System.Windows.Controls.Button)(target));
            return;
            case 35:
            this.Options1 = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
