using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cad.Host;
using Xunit;
using Application = Cad.CyCore.Application;

namespace SurfaceEditor.Tests
{
    /// <summary>
    /// Runs CadHost's program in an application domain of its own (the plug-in loads once per domain), fed line by
    /// line as a user types: between the commands the test can look at the window or act in an open dialog as a
    /// click would, on the window's thread, through delegates that capture nothing (they run in the host's domain).
    /// The domain is not unloaded at the end: unloading one that ran WinForms unsettles the next one.
    /// </summary>
    internal sealed class HostInProcess
    {
        private readonly AppDomain domain;
        private readonly HostThread host;

        internal HostInProcess()
        {
            // The build output is the base folder, so the host and plug-in assemblies resolve in
            // the new domain.
            domain = AppDomain.CreateDomain("CadHost", null, new AppDomainSetup { ApplicationBase = CadHostRun.Dir });
            // The test holds only a proxy; the object and the console it redirects live in the new
            // domain.
            host = (HostThread)domain.CreateInstanceAndUnwrap(typeof(HostThread).Assembly.FullName, typeof(HostThread).FullName);
            host.Start(Path.Combine(CadHostRun.Dir, "Cad.PlugIns.SurfaceEditor.dll"));
            // The constructor returns only once the host asks for its first command.
            WaitForInput();
        }

        // The commands that insert a raster element of width x height at (x, 0, 0), its dialog answered with OK.
        internal static string[] InsertRaster(int x, int width, int height)
        {
            return new[] { "tool Surface editor/Raster/Rectangle", $"point {x} 0 0", $"point {x} 0 0",
                           $"point {x + width} {height} 0", $"point {x + 1} 1 0", "ok" };
        }

        internal static T Find<T>(Control parent) where T : Control
        {
            // Searches depth first, the parent itself first; gives null if no control of type T is
            // found.
            return parent as T ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        // The open modal dialog (in the host's domain, on the window's thread).
        internal static Form Dialog => System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.Modal && f.Visible);

        // Types the commands; returns once the host has run them, or waits in a dialog that one of them opened.
        internal void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                host.Type(command);
                WaitForInput();
            }
        }

        /// <summary>
        /// Runs func on the window's thread through the main window. The result crosses domains, so
        /// T must be serializable, as bool and string[] are.
        /// </summary>
        internal T OnWindow<T>(Func<T> func) => (T)host.Invoke(func);

        // Quits the host; returns what it printed.
        internal string Quit()
        {
            host.Type("quit");
            // Waits at most 60 s; a failure shows the last 600 characters of output.
            bool ended = host.Join(60000);
            string text = host.Output;
            Assert.True(ended, "CadHost did not end: " + text.Substring(Math.Max(0, text.Length - 600)));
            return text;
        }

        private void WaitForInput()
        {
            // Polls every 20 ms and fails at once, showing the output, if the host thread has
            // ended.
            while (!host.WaitsForInput)
            {
                Assert.True(host.IsAlive, "CadHost ended: " + host.Output);
                Thread.Sleep(20);
            }
        }
    }

    // The host program's thread in its domain, with its input and output.
    public sealed class HostThread : MarshalByRefObject
    {
        private readonly Input input = new Input();
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter synchronizedOutput;
        private Thread thread;

        public HostThread()
        {
            // Each write locks the synchronized writer, so Output locks the same object to read
            // while the host thread writes.
            synchronizedOutput = TextWriter.Synchronized(output);
        }

        public bool IsAlive => thread.IsAlive;

        /// <summary>
        /// A typed line not yet taken means the host is still busy, even if it was waiting.
        /// </summary>
        public bool WaitsForInput => input.Waiting && input.Lines.Count == 0;

        public string Output
        {
            get
            {
                lock (synchronizedOutput)
                {
                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// A null lease means the proxy never expires, however long a test keeps the host.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        public void Start(string plugIn)
        {
            // Console.SetIn and SetOut act in this domain only, leaving the test runner's console
            // as it is.
            Console.SetIn(input);
            Console.SetOut(synchronizedOutput);
            thread = new Thread(() =>
            {
                try
                {
                    Program.Main(new[] { plugIn });
                }
                catch (Exception e)
                {
                    // A crash in Main lands in the output, which WaitForInput's failure message
                    // shows.
                    Console.WriteLine("host failed: " + e);
                }
            });
            // WinForms needs a single-threaded apartment for the window's thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void Type(string line)
        {
            // Waiting is cleared before the line is queued. Cleared after, it could undo the
            // Waiting that the host sets when it asks for the next line, and WaitForInput would
            // never return.
            input.Waiting = false;
            input.Lines.Add(line);
        }

        public object Invoke(Delegate action) => Application.MDIParent.Invoke(action);

        public bool Join(int milliseconds) => thread.Join(milliseconds);

        private sealed class Input : TextReader
        {
            internal readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
            internal volatile bool Waiting;

            public override string ReadLine()
            {
                // Set before blocking, so a test sees the host waiting only while it sits in Take.
                Waiting = true;
                string line = Lines.Take();
                Waiting = false;
                return line;
            }
        }
    }
}
