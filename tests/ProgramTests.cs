using System;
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
            Assert.DoesNotContain("Not found", log);
            Assert.DoesNotContain("Error", log);
        }

        [Fact]
        public void ClosingTheWindowEndsTheMainLoop()
        {
            ProgramDriver.Start();
            int ticks = 0;
            Timer timer = new Timer();
            timer.Interval = 50;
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

            Assert.Equal(1, ticks);
        }
    }
}
