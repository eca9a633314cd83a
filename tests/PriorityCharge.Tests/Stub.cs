using PriorityCharge.Services;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

// The stand-in's state is one set of globals, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriorityCharge.Tests
{
    internal static unsafe class Stub
    {
        public static StubState* State;
        public static string PcHubArgs = "";

        /// <summary>
        /// Points the app's DllImports at the native stand-in, and LocalApplicationData at a temp
        /// folder that holds the PC Hub stand-in at its app alias path.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            var library = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libNativeMethodsStub.so"));
            NativeLibrary.SetDllImportResolver(typeof(AppService).Assembly, (_, _, _) => library);
            State = (StubState*)NativeLibrary.GetExport(library, "StubState");

            var dataHome = Directory.CreateTempSubdirectory("PriorityCharge.Tests").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            var windowsApps = Directory.CreateDirectory(Path.Combine(dataHome, "Microsoft", "WindowsApps")).FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, "ppchub.exe"), Path.Combine(windowsApps, "ppchub.exe"));
            PcHubArgs = Path.Combine(windowsApps, "ppchub.args");
        }
    }
}
