/*
 * Plays the program frame by frame through ProgramDriver, which holds and releases keys, moves the
 * mouse and reads private fields by name. Each test checks what a frame does with that input.
 * PlayerStep returns how far the player moved in one frame, so the walking and mouse tests compare
 * steps, not positions. Keys stay held across frames until released, and the tuning test relies on
 * this as it moves values to their limits and then adds Shift.
 */
using System;
using System.Windows.Forms;
using MTV3D65;
using Xunit;

namespace Bloom.Tests
{
    public class InputTests
    {
        private static TV_3DVECTOR PlayerStep()
        {
            TVActor player = (TVActor)ProgramDriver.Field("player");
            TV_3DVECTOR before = player.GetPosition();
            ProgramDriver.Frame();
            TV_3DVECTOR after = player.GetPosition();
            return new TV_3DVECTOR(after.x - before.x, after.y - before.y, after.z - before.z);
        }

        [Fact]
        public void TuningKeysMoveTheirValuesAndClamp()
        {
            ProgramDriver.Start();
            // Starting from 0.5 keeps each value away from its limits, so one frame shows the
            // plain step of 0.01.
            BloomShader.BloomFactor = 0.5f;
            BloomShader.HighPassThreshold = 0.5f;
            BloomShader.BloomWidth = 0.5f;
            BloomShader.SceneIntensity = 0.5f;
            foreach (Keys key in new Keys[] { Keys.F, Keys.T, Keys.H, Keys.I, Keys.B, Keys.E })
            {
                ProgramDriver.Hold(key);
            }

            ProgramDriver.Frame();
            Assert.Equal(0.51f, BloomShader.BloomFactor, 5);
            Assert.Equal(0.49f, BloomShader.HighPassThreshold, 5);
            Assert.Equal(0.51f, BloomShader.BloomWidth, 5);
            Assert.Equal(0.51f, BloomShader.SceneIntensity, 5);
            Assert.True((bool)ProgramDriver.Field("DebugMode"));
            Assert.True((bool)ProgramDriver.Field("BloomEnabled"));

            // With the keys still held, values already at a limit stay there.
            BloomShader.HighPassThreshold = 0.0f;
            BloomShader.BloomWidth = 1.0f;
            BloomShader.SceneIntensity = 1.0f;
            ProgramDriver.Frame();
            Assert.Equal(0.0f, BloomShader.HighPassThreshold);
            Assert.Equal(1.0f, BloomShader.BloomWidth);
            Assert.Equal(1.0f, BloomShader.SceneIntensity);

            ProgramDriver.Hold(Keys.ShiftKey);
            ProgramDriver.Frame();
            // BloomFactor was not reset and rose to 0.52 in the frame before; 0.51 now shows that
            // Shift reverses each step, as the threshold going from 0 to 0.01 also shows.
            Assert.Equal(0.51f, BloomShader.BloomFactor, 5);
            Assert.Equal(0.01f, BloomShader.HighPassThreshold, 5);
            Assert.Equal(0.99f, BloomShader.BloomWidth, 5);
            Assert.Equal(0.99f, BloomShader.SceneIntensity, 5);
            // The same keys with Shift turn both flags off instead of on.
            Assert.False((bool)ProgramDriver.Field("DebugMode"));
            Assert.False((bool)ProgramDriver.Field("BloomEnabled"));

            BloomShader.BloomFactor = 0.0f;
            BloomShader.HighPassThreshold = 1.0f;
            BloomShader.BloomWidth = 0.0f;
            BloomShader.SceneIntensity = 0.0f;
            // Each value sits at the limit that Shift moves it towards, so the frame leaves it
            // unchanged.
            ProgramDriver.Frame();
            Assert.Equal(0.0f, BloomShader.BloomFactor);
            Assert.Equal(1.0f, BloomShader.HighPassThreshold);
            Assert.Equal(0.0f, BloomShader.BloomWidth);
            Assert.Equal(0.0f, BloomShader.SceneIntensity);
        }

        [Fact]
        public void WalkingFollowsTheCameraHeadingAndShiftRuns()
        {
            ProgramDriver.Start();
            double heading = (float)ProgramDriver.Field("cameraAngleY") * Math.PI / 180.0;

            ProgramDriver.Hold(Keys.W);
            TV_3DVECTOR step = PlayerStep();
            // Walking moves 0.5 a frame along heading h: x by 0.5 sin h and z by 0.5 cos h.
            Assert.Equal(0.5 * Math.Sin(heading), step.x, 4);
            Assert.Equal(0.5 * Math.Cos(heading), step.z, 4);
            Assert.Equal("Walking", ProgramDriver.Field("currentState").ToString());

            ProgramDriver.Hold(Keys.ShiftKey);
            step = PlayerStep();
            // Shift doubles the step to 1.0.
            Assert.Equal(1.0 * Math.Sin(heading), step.x, 4);
            Assert.Equal(1.0 * Math.Cos(heading), step.z, 4);
            Assert.Equal("Running", ProgramDriver.Field("currentState").ToString());

            ProgramDriver.Release(Keys.W);
            ProgramDriver.Release(Keys.ShiftKey);
            step = PlayerStep();
            // With nothing held the position does not change, so the step is exactly zero.
            Assert.Equal(0.0f, step.x);
            Assert.Equal(0.0f, step.z);
            Assert.Equal("Idle", ProgramDriver.Field("currentState").ToString());
        }

        [Fact]
        public void MouseTurnsTheCameraHalfADegreePerUnit()
        {
            ProgramDriver.Start();
            // Gives the pointer a starting place, so only the next move counts as a turn.
            ProgramDriver.MoveMouse(100, 100);
            ProgramDriver.Hold(Keys.W);
            TV_3DVECTOR ahead = PlayerStep();

            // 180 units to the right turn the camera, and the walk with it, 90 degrees.
            ProgramDriver.MoveMouse(280, 100);
            TV_3DVECTOR turned = PlayerStep();

            // A 90 degree turn maps the step (x, z) to (-z, x); with steps of (sin h, cos h), this
            // is the heading lowered by 90 degrees.
            Assert.Equal(-ahead.z, turned.x, 4);
            Assert.Equal(ahead.x, turned.z, 4);
        }

        [Fact]
        public void EscapeEndsTheLoop()
        {
            ProgramDriver.Start();
            ProgramDriver.Frame();
            Assert.True((bool)ProgramDriver.Field("doLoop"));

            ProgramDriver.Hold(Keys.Escape);
            ProgramDriver.Frame();
            // Escape clears doLoop in the same frame it is seen.
            Assert.False((bool)ProgramDriver.Field("doLoop"));
        }
    }
}
