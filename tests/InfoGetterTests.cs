/*
 * Drives the settings dialog as a user would and checks both what it returns and what it writes to
 * the settings file. ShowAndAnswer starts a timer before the modal ShowDialog, so the tick runs
 * inside the dialog's message loop while the dialog is open. It does the user's part once and
 * afterwards puts the settings file back. The controls are reached by reflection on the dialog's
 * private fields, so the strings must match those field names.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace Bloom.Tests
{
    public class InfoGetterTests
    {
        private static T Control<T>(InfoGetter dialog, string name)
        {
            return (T)typeof(InfoGetter).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }

        /// <summary>
        /// Shows the dialog and runs the user's part once it is up; the settings file is left as
        /// it was.
        /// </summary>
        private static void ShowAndAnswer(InfoGetter dialog, EventHandler user)
        {
            // The file is read before the dialog opens so the finally block can restore it even
            // when the user's part throws.
            string savedSettings = File.ReadAllText(ProgramDriver.SettingsPath);
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate(object sender, EventArgs e)
            {
                // Stopped first so the user's part runs only once, even if it takes longer than
                // the interval.
                timer.Stop();
                user(sender, e);
            };
            timer.Start();
            try
            {
                dialog.ShowDialog();
            }
            finally
            {
                timer.Dispose();
                File.WriteAllText(ProgramDriver.SettingsPath, savedSettings);
            }
        }

        private static void TickSteps(CheckedListBox steps, params BloomStep[] ticked)
        {
            for (int i = 0; i < steps.Items.Count; i++)
            {
                // Ticks exactly the listed steps and clears every other, so an empty list unticks
                // all items.
                steps.SetItemChecked(i, Array.IndexOf(ticked, steps.Items[i]) >= 0);
            }
        }

        [Fact]
        public void OkReturnsAndSavesWhatTheFieldsHold()
        {
            InfoGetter dialog = new InfoGetter();
            Settings saved = null;
            ShowAndAnswer(dialog, delegate(object sender, EventArgs e)
            {
                Control<CheckBox>(dialog, "checkBoxFullscreen").Checked = true;
                Control<ComboBox>(dialog, "comboBoxGaussianBlur").SelectedItem = GaussianBlurMode.G_7Tap;
                // Ticked in the reverse of the list's order; the assertion below expects list
                // order, 2x before 8x.
                TickSteps(Control<CheckedListBox>(dialog, "checkedListBoxBloomSteps"), BloomStep.Down8x, BloomStep.Down2x);
                dialog.AcceptButton.PerformClick();
                // Read inside the user's part, because ShowAndAnswer restores the file once the
                // dialog has closed.
                using (StreamReader reader = new StreamReader(ProgramDriver.SettingsPath))
                {
                    saved = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
                }
            });

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            foreach (Settings settings in new Settings[] { dialog.Settings, saved })
            {
                Assert.True(settings.IsFullscreen);
                Assert.Equal(GaussianBlurMode.G_7Tap, settings.GaussianBlurMode);
                Assert.Equal(new BloomStep[] { BloomStep.Down2x, BloomStep.Down8x }, settings.BloomSteps);
                // The sensitivity is never touched, so 50 is what the dialog already held.
                Assert.Equal(50, settings.MouseSensitivity);
            }
        }

        [Fact]
        public void OkWithNoStepOnlyShowsAMessage()
        {
            InfoGetter dialog = new InfoGetter();
            string fileBefore = File.ReadAllText(ProgramDriver.SettingsPath);
            bool messageShown = false, stayedOpen = false;
            string fileAfterOk = null;
            ShowAndAnswer(dialog, delegate(object sender, EventArgs e)
            {
                TickSteps(Control<CheckedListBox>(dialog, "checkedListBoxBloomSteps"));
                // With no step ticked, OK opens something that blocks inside PerformClick, so a
                // second timer, ticking in that loop, finds and closes it.
                Timer closer = new Timer();
                closer.Interval = 50;
                closer.Tick += delegate(object closerSender, EventArgs closerArgs)
                {
                    // Open forms are copied first because closing one removes it from
                    // Application.OpenForms while the loop walks it.
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        if (form != dialog)
                        {
                            closer.Stop();
                            messageShown = true;
                            form.Close();
                        }
                    }
                };
                closer.Start();
                dialog.AcceptButton.PerformClick();
                closer.Dispose();
                // Still visible with no result means the OK handler refused to close the dialog.
                stayedOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                fileAfterOk = File.ReadAllText(ProgramDriver.SettingsPath);
                // Cancel closes the dialog so ShowDialog returns and the test can finish.
                dialog.CancelButton.PerformClick();
            });

            Assert.True(messageShown);
            Assert.True(stayedOpen);
            Assert.Equal(fileBefore, fileAfterOk);
            Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
        }
    }
}
