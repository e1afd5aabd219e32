/*
 * Exercises the named-pipe command channel and the InstallNet console tool. The pipe tests pair a
 * listening InterProcessPipe with a sending one of the same name. Each test uses its own name so
 * parallel tests do not cross. A CommandReceived handler sets the status and result that the
 * sender gets back as a tuple. The install tests start the built tool under mono with CNWIOKS_LOG
 * pointing at a fresh temp file, then check the exit code, the printed result line and what the
 * native library wrote to that log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using INextimage.Pipes;
using Xunit;

namespace Nextimage.Tests
{
    public class PipeTests
    {
        [Fact]
        public async Task CommandIsSentAndAnsweredOverThePipe()
        {
            var program = new InterProcessPipe("NextimageTests1");
            var remote = new InterProcessPipe("NextimageTests1");
            var cancel = new CancellationTokenSource();
            program.CommandReceived += (sender, e) =>
            {
                // Only RemoteSetPreset maps to WrongState, so getting WrongState back proves the
                // command type crossed the pipe intact; the result echoes the data the same way.
                e.CommandStatus = e.Command == CommandType.RemoteSetPreset ? PipeCommandStatusType.WrongState : PipeCommandStatusType.Error;
                e.Result = "preset " + e.Data;
            };
            // Not awaited: the listener keeps running until the token is cancelled at the end of
            // the test.
            var listening = program.ListenForCommandsAsync(cancel.Token);

            var answer = await remote.SendCommandAsync(CommandType.RemoteSetPreset, "Photo Color");

            Assert.Equal(PipeCommandStatusType.WrongState, answer.Item1);
            Assert.Equal("preset Photo Color", answer.Item2);
            cancel.Cancel();
        }

        [Fact]
        public async Task StatusIsAnsweredWhileAWorkCommandIsBusy()
        {
            var program = new InterProcessPipe("NextimageTests2");
            var remote = new InterProcessPipe("NextimageTests2");
            var cancel = new CancellationTokenSource();
            var scanning = new ManualResetEventSlim();
            program.CommandReceived += (sender, e) =>
            {
                if (e.Command == CommandType.RemoteScan)
                {
                    // Holds the scan handler until the test sets the event, so the status request
                    // below must be served while this one is still running.
                    scanning.Wait();
                }
                e.Result = e.Command.ToString();
            };
            var listening = program.ListenForCommandsAsync(cancel.Token);

            var scan = remote.SendCommandAsync(CommandType.RemoteScan);
            var status = await remote.SendCommandAsync(CommandType.RemoteGetInfo);

            Assert.Equal("RemoteGetInfo", status.Item2);
            // The scan is still blocked at this point, so the status answer cannot have waited for
            // it.
            Assert.False(scan.IsCompleted);
            scanning.Set();
            Assert.Equal("RemoteScan", (await scan).Item2);
            cancel.Cancel();
        }
    }

    /// <summary>
    /// Runs the built 020_InstallNet/bin/Debug/InstallNet.exe under Mono, with libcnwioks.so (the
    /// stand-in built from stubs/cnwioks.c) beside it. Mono keeps the low 8 bits of an exit code.
    /// </summary>
    public class InstallNetTests
    {
        static string InstallNetExe()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder until a parent holds 020_InstallNet; if no parent
            // up to the root does, dir becomes null and the loop throws.
            while (!Directory.Exists(Path.Combine(dir.FullName, "020_InstallNet")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "020_InstallNet", "bin", "Debug", "InstallNet.exe");
        }

        static int Run(string arguments, string log, out string output)
        {
            var start = new ProcessStartInfo("mono", "\"" + InstallNetExe() + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["CNWIOKS_LOG"] = log;
            using (var process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from stalling on a full
                // output pipe.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void GoodCallInstallsAndReturnsTheNativeResult()
        {
            string log = Path.GetTempFileName();

            int exitCode = Run("Nextimage 2", log, out string output);

            Assert.Equal(0, exitCode);
            Assert.Equal("Result: 0", output.Trim());
            // Path.GetTempFileName leaves an empty file, so any text here was written by the
            // native call.
            Assert.Equal("2\tNextimage", File.ReadAllText(log).Trim());
        }

        [Theory]
        [InlineData("Nextimage", -1001, "InvalidNumberOfArguments")]
        [InlineData("\"\" 1", -1002, "InvalidProgramName")]
        [InlineData("Nextimage 3", -1003, "InvalidInstallType")]
        [InlineData("Nextimage one", -1003, "InvalidInstallType")]
        public void BadArgumentsAreRefusedBeforeTheNativeCall(string arguments, int code, string name)
        {
            string log = Path.GetTempFileName();

            int exitCode = Run(arguments, log, out string output);

            // For example, -1001 is 0xFFFFFC17 in two's complement, so the exit code seen is 0x17,
            // which is 23; -1002 and -1003 give 22 and 21.
            Assert.Equal(code & 0xFF, exitCode);
            Assert.Equal("Result: " + name, output.Trim());
            // An empty log shows the native call was never reached.
            Assert.Equal("", File.ReadAllText(log));
        }
    }
}
