using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SurfaceEditor.Tests
{
    /// <summary>
    /// Runs CadHost with the plug-in as a user does: the commands go to its standard input, its output comes back.
    /// </summary>
    internal static class CadHostRun
    {
        // The build output (CodeBase): the runner may load the tests from a shadow copy without the host beside them.
        internal static string Dir => Path.GetDirectoryName(new Uri(typeof(CadHostRun).Assembly.CodeBase).LocalPath);

        internal static string Run(params string[] commands)
        {
            // Runs CadHost.exe under mono with the plug-in's path as its only argument. Both paths
            // are quoted so a build folder with spaces still gives two arguments.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "CadHost.exe") + "\" \""
                                                     + Path.Combine(Dir, "Cad.PlugIns.SurfaceEditor.dll") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Dir
            };
            using (Process process = Process.Start(start))
            {
                // The appended "quit" ends the host after the last command. Closing input means a
                // host that reads past it gets end of input instead of waiting for ever.
                process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                // The output is read to its end before waiting, so the host never blocks on a full
                // output pipe; the wait is capped at 120 s.
                Assert.True(process.WaitForExit(120000), "CadHost did not end");
                return output;
            }
        }
    }
}
