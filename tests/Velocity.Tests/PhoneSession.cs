/*
 * Runs the already-built 002_Droid project through dotnet run as a child process, with its input
 * and output redirected and its data folder and locale passed in environment variables. The output
 * is split into screens: a screen ends at a blank line that follows other lines, at "(app
 * closed)", or at end of output. The constructor reads the first screen before returning, and Type
 * reads one screen per command it sends, so each read stays matched to its command. Screen always
 * holds the latest one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velocity.Tests
{
    /// <summary>
    /// The app started on the stand-in phone in a child process, as the README starts it, with
    /// typed commands and the screens the phone prints back.
    /// </summary>
    sealed class PhoneSession : IDisposable
    {
        readonly Process process;

        public string DataFolder { get; }
        public string Screen { get; private set; }

        public PhoneSession(string dataFolder = null, string language = "en_US.UTF-8")
        {
            // With no folder given, each session gets a new temp folder; passing an earlier
            // session's DataFolder reuses its saved data.
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("phone-data").FullName;
            string root = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder that holds Velocity.slnx, which dotnet
            // run uses as its working directory.
            while (!File.Exists(Path.Combine(root, "Velocity.slnx")))
                root = Path.GetDirectoryName(root);
            var start = new ProcessStartInfo("dotnet", "run --no-build --project 002_Droid")
            {
                WorkingDirectory = root,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["PHONE_DATA"] = DataFolder;
            start.Environment["LANG"] = language;
            process = Process.Start(start);
            Screen = ReadScreen();
        }

        /// <summary>Types a command and returns the screen printed after it.</summary>
        public string Type(params string[] commands)
        {
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
                Screen = ReadScreen();
            }
            return Screen;
        }

        string ReadScreen()
        {
            var lines = new List<string>();
            while (true)
            {
                var read = process.StandardOutput.ReadLineAsync();
                // A 60-second limit on each line makes a silent app fail the test instead of
                // hanging it.
                Assert.True(read.Wait(TimeSpan.FromSeconds(60)), "the phone printed no screen");
                // A leading blank line is kept as content, so only a later blank line ends the
                // screen; the line that ends a screen is kept in it.
                if (read.Result == null || read.Result == "(app closed)" || (read.Result == "" && lines.Count > 0))
                {
                    lines.Add(read.Result ?? "(end of output)");
                    return string.Join("\n", lines);
                }
                lines.Add(read.Result);
            }
        }

        public int ExitCode()
        {
            Assert.True(process.WaitForExit(30000), "the phone did not exit");
            return process.ExitCode;
        }

        public void Dispose()
        {
            // Passing true kills the whole process tree, which takes in the app that dotnet run
            // started.
            if (!process.HasExited)
                process.Kill(true);
            process.Dispose();
        }
    }
}
