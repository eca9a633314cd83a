using System;
using System.Diagnostics;
using System.Windows;

namespace PriorityCharge
{
    public partial class App : Application
    {
        [DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.3.0")]
        public void InitializeComponent()
        {
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
        }

        [System.STAThreadAttribute()]
        [DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.3.0")]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
