/*
 * Starts the built program as a separate process, the way a schedule would, and checks its console
 * output and database effects. The version written to version.txt before each run decides whether
 * the sync jobs run at all.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace OMSDataSync.Tests
{
    /// <summary>
    /// The program itself, started as the schedule starts it.
    /// </summary>
    public class StartTests
    {
        private static string Run()
        {
            // The assembly's CodeBase is a file URI, so LocalPath turns it into a filesystem path,
            // which is quoted so that a path with spaces reaches mono as one argument.
            var start = new ProcessStartInfo("mono", "\"" + new System.Uri(typeof(Program).Assembly.CodeBase).LocalPath + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, because waiting first could block
                // if the child fills the redirected pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void With_no_newer_version_the_run_goes_on_for_the_stations_in_control()
        {
            Env.Reset();
            File.WriteAllText(Path.Combine(Env.Store, "version.txt"), "1.0.0.0");
            // Only the row whose Branch_Id matches Env.Branch is expected in the local table; the
            // branch 999 row must be skipped.
            Env.Publish("NavPinModel",
                new { Pin_Date = "2026-12-01", Branch_Id = Env.Branch, Encrypted_Code = "ours", Lut = 3 },
                new { Pin_Date = "2026-12-01", Branch_Id = 999, Encrypted_Code = "theirs", Lut = 3 });

            string output = Run();

            Assert.Contains("Data Sync Started!", output);
            Assert.Contains("Data Updated Completed Successfully!", output);
            Assert.Equal(new[] { "ours" }, Env.Rows<string>("select encrypted_code from oms_leopards.oms_nav_pincode"));
        }

        [Fact]
        public void A_newer_published_version_hands_over_before_any_job()
        {
            Env.Reset();
            File.WriteAllText(Path.Combine(Env.Store, "version.txt"), "99.0.0.0");

            Assert.DoesNotContain("Data Sync Started!", Run());
        }
    }
}
