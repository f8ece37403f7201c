/*
 * Runs Program's private static members by reflection from an xUnit test, with test
 * parallelization off for the whole assembly. Start blocks in Initialize while a timer answers the
 * settings dialog, then puts the settings file back and sets doLoop. Frame, Hold, Release and
 * MoveMouse all act on whatever object the Program field viewport holds, so they rely on Start
 * having set it up; on a null viewport the reflected invoke throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program keeps its state in statics and one window at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bloom.Tests
{
    /// <summary>
    /// Drives the program as Main does: the settings dialog answered with OK, then each frame's
    /// CheckInput, with keys and mouse moves fed through the window's events.
    /// </summary>
    static class ProgramDriver
    {
        /// <summary>
        /// Only non-public statics of Program match, so a public or instance member makes GetField
        /// return null and the following GetValue, SetValue or Invoke throw.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;

        public static string SettingsPath
        {
            get { return Path.Combine(Program.BASE_PATH, "Settings.xml"); }
        }

        public static string Log
        {
            // Reads the whole file on each get and throws if it does not exist yet.
            get { return File.ReadAllText(Path.Combine(Program.BASE_PATH, "debugfile.txt")); }
        }

        public static object Field(string name)
        {
            return typeof(Program).GetField(name, Private).GetValue(null);
        }

        public static void SetField(string name, object value)
        {
            typeof(Program).GetField(name, Private).SetValue(null, value);
        }

        public static object Call(string method)
        {
            return typeof(Program).GetMethod(method, Private).Invoke(null, null);
        }

        /// <summary>
        /// Runs Program.Initialize with the settings file's values, leaving the file as it was.
        /// </summary>
        public static void Start()
        {
            // Kept so that anything Initialize or the dialog writes to the settings file is undone
            // in the finally.
            string savedSettings = File.ReadAllText(SettingsPath);
            // A Windows Forms timer, whose Tick runs on this thread only while a message loop
            // pumps, so it can click while Initialize is still waiting on the dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is InfoGetter)
                    {
                        // Stopped before the click so later ticks cannot press the button again.
                        timer.Stop();
                        // Throws if the dialog has no AcceptButton.
                        form.AcceptButton.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                Assert.True((bool)Call("Initialize"));
            }
            finally
            {
                timer.Dispose();
                // Runs even when Initialize throws or the assertion fails.
                File.WriteAllText(SettingsPath, savedSettings);
            }
            SetField("doLoop", true);
        }

        public static void Frame()
        {
            Call("CheckInput");
        }

        public static void Hold(Keys key)
        {
            // Control.OnKeyDown raises the KeyDown event, so the handlers the input engine
            // attached to the window see the key as a real press.
            Raise("OnKeyDown", new KeyEventArgs(key));
        }

        public static void Release(Keys key)
        {
            Raise("OnKeyUp", new KeyEventArgs(key));
        }

        public static void MoveMouse(int x, int y)
        {
            // Coordinates are absolute; the input engine turns them into movement, so
            // MoveMouse(10, 10) then MoveMouse(15, 10) gives an x movement of 5, and the first
            // move only records the position.
            Raise("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
        }

        private static void Raise(string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field("viewport"), new object[] { args });
        }
    }
}
