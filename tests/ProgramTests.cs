/*
 * Tests start-up and the main loop through ProgramDriver. One test checks the log text left by
 * Start, and another runs a copy of the executable, its DLL and settings from a temporary folder.
 * A third closes the viewport form from a timer while MainLoop runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Bloom.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartLoadsTheSceneWithNoMissingFileOrError()
        {
            ProgramDriver.Start();

            string log = ProgramDriver.Log;
            Assert.Contains("Engine started", log);
            Assert.Contains("Loaded actor", log);
            // These checks fail if either phrase appears anywhere in the log.
            Assert.DoesNotContain("Not found", log);
            Assert.DoesNotContain("Error", log);
        }

        [Fact]
        public void StartsFromAFolderWithNoBinInItsPath()
        {
            string folder = Path.Combine(Path.GetTempPath(), "BloomWithoutBinFolder");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Application.StartupPath, "Bloom.exe"), Path.Combine(folder, "Bloom.exe"), true);
            File.Copy(Path.Combine(Application.StartupPath, "MTV3D65.dll"), Path.Combine(folder, "MTV3D65.dll"), true);
            File.Copy(ProgramDriver.SettingsPath, Path.Combine(folder, "Settings.xml"), true);

            Process process = Process.Start(Path.Combine(folder, "Bloom.exe"));
            // A program that starts waits in its settings dialog; a crash ends it at once.
            bool ended = process.WaitForExit(3000);
            if (!ended)
            {
                process.Kill();
            }

            // A process still running after 3000 ms counts as a pass and is killed first.
            Assert.False(ended);
        }

        [Fact]
        public void ClosingTheWindowEndsTheMainLoop()
        {
            ProgramDriver.Start();
            int ticks = 0;
            Timer timer = new Timer();
            timer.Interval = 50;
            // A Windows Forms timer raises Tick through the message queue, so ticks arrive only
            // while MainLoop lets messages be processed.
            timer.Tick += delegate(object sender, EventArgs e)
            {
                ticks++;
                if (ticks == 1)
                {
                    ((Form)ProgramDriver.Field("viewport")).Close();
                }
                else
                {
                    // The loop outlived the close: Escape ends it so the test can fail.
                    ProgramDriver.Hold(Keys.Escape);
                }
            };
            timer.Start();
            ProgramDriver.Call("MainLoop");
            timer.Dispose();

            // A count of 1 means MainLoop returned after the close and before the next 50 ms tick.
            Assert.Equal(1, ticks);
        }
    }
}
