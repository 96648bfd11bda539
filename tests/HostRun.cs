using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ValdaNo.Tests
{
    // Runs the host program as a player would: typed commands on standard input, the screen and log on standard output.
    public sealed class HostRun : IDisposable
    {
        /// <summary>
        /// Each instance gets its own save folder, so parallel runs never share saved state, while
        /// two Run calls on one instance see what the first one saved.
        /// </summary>
        public readonly string persistentPath = Path.Combine(Path.GetTempPath(), "valdano-test-" + Guid.NewGuid().ToString("N"));

        // Start options given to the host as environment variables (VALDANO_DEMO); a fixed seed makes each run draw the same.
        public readonly Dictionary<string, string> environment = new Dictionary<string, string> { ["VALDANO_SEED"] = "1" };

        public string Run(params string[] commands)
        {
            var host = typeof(ValdaNo.Host.Program).Assembly.Location;
            var info = new ProcessStartInfo("dotnet", $"\"{host}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            // Applied before the caller's entries, so a test could still override the save folder
            // through environment.
            info.Environment["VALDANO_PERSISTENT_PATH"] = persistentPath;
            foreach (var pair in environment)
                info.Environment[pair.Key] = pair.Value;
            using var process = Process.Start(info);
            // Standard error is drained in the background while standard output is read, so
            // neither pipe can fill up and stall the host.
            var error = process.StandardError.ReadToEndAsync();
            foreach (var command in commands)
                process.StandardInput.WriteLine(command);
            // Closing input marks the end of the commands.
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Errors follow the screen and log, so assertions that search the whole output also
            // see them.
            return output + error.Result;
        }

        public void Dispose()
        {
            // Only removed if the host created it; a run that saved nothing leaves no folder.
            if (Directory.Exists(persistentPath))
                Directory.Delete(persistentPath, true);
        }
    }
}
