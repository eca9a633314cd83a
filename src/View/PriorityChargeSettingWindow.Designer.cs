using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Markup;
using PriorityCharge.Contracts;

namespace PriorityCharge.View
{
    /// <summary>
    /// PriorityChargeSettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PriorityChargeSettingWindow : Window, IPriorityChargeSettingWindow, IComponentConnector
    {
        internal TextBlock BattteryRemain;
        internal Grid BatteryErrorMessageArea;
        internal TextBlock BatteryErrorMessageText;
        internal Grid ChargeModeArea;
        internal RadioButton PriorityChargeMode;
        internal Border PriorityChargeBorder;
        internal TextBlock PriorityChargeStatus;
        internal RadioButton NormalMode;
        internal Border BatteryErrorMode;

        private bool _contentLoaded;

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "9.0.3.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            Uri resourceLocater = new Uri("/PriorityCharge;component/view/prioritychargesettingwindow.xaml", System.UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "9.0.3.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((PriorityChargeSettingWindow)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
                    ((PriorityChargeSettingWindow)target).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
                    return;

                case 2:
                    BattteryRemain = (System.Windows.Controls.TextBlock)target;
                    return;

                case 3:
                    BatteryErrorMessageArea = (System.Windows.Controls.Grid)target;
                    return;

                case 4:
                    BatteryErrorMessageText = (System.Windows.Controls.TextBlock)target;
                    return;

                case 5:
                    ChargeModeArea = (System.Windows.Controls.Grid)target;
                    return;

                case 6:
                    PriorityChargeMode = (System.Windows.Controls.RadioButton)target;
                    return;

                case 7:
                    PriorityChargeBorder = (System.Windows.Controls.Border)target;
                    return;

                case 8:
                    PriorityChargeStatus = (System.Windows.Controls.TextBlock)target;
                    return;

                case 9:
                    NormalMode = (System.Windows.Controls.RadioButton)target;
                    return;

                case 10:
                    BatteryErrorMode = (System.Windows.Controls.Border)target;
                    return;
                default:
                    _contentLoaded = true;
                    return;
            }
        }
    }
}
