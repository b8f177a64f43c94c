using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using DALRAVIA_DLL;
using Digi.Tws;
using Digi.Tws.Metadata;
using ScaleStandIn;

namespace DALRAVIA.Tests
{
    // Each test has a scale stand-in of its own, on a free port of 127.0.0.1.
    public abstract class ScaleTest : IDisposable
    {
        protected const string Host = "127.0.0.1";
        protected readonly Scale Scale = new Scale(0);

        protected int Port => Scale.Port;

        protected TwsClient Client(ScaleType scaleType = ScaleType.SM5100)
        {
            return TwsClientFactory.CreateTwsClient(Host, Port, TwsMetadataManager.Default, scaleType);
        }

        // The built program CALNERIX under Mono, pointed at the stand-in, with typed input.
        protected string RunProgram(string input)
        {
            var start = new ProcessStartInfo("mono", "CALNERIX.exe " + Host + " " + Port)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            // Makes Mono write UTF-8, matching the StandardOutputEncoding set above.
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (var program = Process.Start(start))
            {
                program.StandardInput.Write(input);
                // Closing stdin ends the program's input. Reading all output before waiting keeps
                // a full pipe from stalling the program, and a timeout throws with the output read
                // so far.
                program.StandardInput.Close();
                string output = program.StandardOutput.ReadToEnd();
                if (!program.WaitForExit(60000))
                    throw new TimeoutException(output);
                return output;
            }
        }

        public void Dispose() { Scale.Dispose(); }
    }
}
