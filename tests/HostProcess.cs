using System;
using System.Diagnostics;
using Xunit;

namespace Tests
{
    /// <summary>Runs the example host as its own process, as the README does; asserts exit code 0 and returns its output.</summary>
    static class HostProcess
    {
        public static string Run(string arguments)
        {
            var start = new ProcessStartInfo("mono", "host.exe " + arguments)
                { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                return output;
            }
        }
    }
}
