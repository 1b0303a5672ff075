using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanlaNex.Tests
{
    /// <summary>
    /// A phone of its own for each test: runs the start (stubs/Device) as a new process per launch,
    /// on one fresh data folder, and returns the screens it printed.
    /// </summary>
    public class TestPhone
    {
        public string DataFolder { get; } = Directory.CreateTempSubdirectory("lanlanex-test").FullName;
        public string Language { get; set; } = "C.UTF-8";
        public string StoreVersion { get; set; }

        public string[] Launch(string commands = "", string url = null)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Device.dll"));
            if (url != null) start.ArgumentList.Add(url);
            start.Environment["DEVICE_DATA"] = DataFolder;
            start.Environment["LANG"] = Language;
            start.Environment["STORE_VERSION"] = StoreVersion;
            using var device = Process.Start(start);
            device.StandardInput.Write(commands.Replace(';', '\n'));
            device.StandardInput.Close();
            var output = device.StandardOutput.ReadToEnd();
            device.WaitForExit();
            return output.Split("== ", StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Runs code of the app's own against this phone's data folder, as the app would read it.</summary>
        public T Read<T>(Func<T> read)
        {
            Environment.SetEnvironmentVariable("DEVICE_DATA", DataFolder);
            return read();
        }
    }
}
