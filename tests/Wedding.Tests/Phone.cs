using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Wedding.Tests
{
    /// <summary>
    /// Runs the app from its start on the stand-in phone (the Device program) with a data folder
    /// of its own, types the given commands and gives back everything the phone printed.
    /// </summary>
    public static class Phone
    {
        public static string Run(params string[] commands) => RunWithSim(null, commands);

        /// <summary>
        /// What the phone printed after the given command was typed.
        /// </summary>
        public static string After(this string output, string command)
        {
            var index = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
            Assert.True(index >= 0, "the command was not run: " + command + "\n" + output);
            return output.Substring(index);
        }

        /// <summary>
        /// What the phone printed before the given command was typed.
        /// </summary>
        public static string Until(this string output, string command)
        {
            var index = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
            Assert.True(index >= 0, "the command was not run: " + command + "\n" + output);
            return output.Substring(0, index);
        }

        public static readonly string[] LogInAsGuest = { "type Phone number 0639984567", "type Code 4567", "tap Sign in" };

        public static readonly string[] LogInAsMarried = { "type Phone number 0639981234", "type Code 1234", "tap Sign in" };

        /// <summary>
        /// Logs in with the given account, then types the commands.
        /// </summary>
        public static string RunAs(string[] logIn, params string[] commands)
        {
            var all = new string[logIn.Length + commands.Length];
            logIn.CopyTo(all, 0);
            commands.CopyTo(all, logIn.Length);
            return Run(all);
        }

        public static string RunWithSim(string simNumber, params string[] commands)
        {
            var data = Path.Combine(Path.GetTempPath(), "wedding-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                return RunIn(data, simNumber, commands);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>
        /// Runs in the given data folder, so that a later run sees what this one kept.
        /// </summary>
        public static string RunIn(string data, string simNumber, params string[] commands)
        {
            var dir = AppContext.BaseDirectory;
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (var argument in new[] { "exec", "--runtimeconfig", Path.Combine(dir, "Wedding.Tests.runtimeconfig.json"),
                                             "--depsfile", Path.Combine(dir, "Wedding.Tests.deps.json"), Path.Combine(dir, "Device.dll") })
                start.ArgumentList.Add(argument);
            start.Environment["WEDDING_DATA"] = data;
            start.Environment["WEDDING_SIM_NUMBER"] = simNumber ?? "";

            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(120000), "the phone did not stop");
                return output.Result + error.Result;
            }
        }
    }
}
