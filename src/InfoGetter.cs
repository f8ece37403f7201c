/*
 * Shows a modal settings dialog that loads Settings.xml from Program.BASE_PATH with an
 * XmlSerializer, shows its values in the controls and, on OK, writes the chosen values back to the
 * same file. The constructor fills each combo box with every value of its enum, then selects the
 * loaded values. The bloom-step list gets every BloomStep, ticked where the loaded array contains
 * it. buttonOK_Click refuses an empty bloom-step choice, builds a new Settings from the controls,
 * overwrites the file and keeps it for the Settings property. A Cancel close leaves that property
 * null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Bloom
{
    /// <summary>
    /// The settings dialog shown before the engine starts. It opens with the values of the
    /// settings file and, on OK, writes the chosen ones back to it.
    /// </summary>
    public partial class InfoGetter : Form
    {
        private Settings settings;

        public InfoGetter()
        {
            InitializeComponent();

            // The lists are filled before the SelectedItem assignments below, since a value not
            // among the Items would select nothing; boxed enum values match by value.
            FillList(comboBoxResolution, typeof(FullscreenResolution));
            FillList(comboBoxVSync, typeof(ThreeState));
            FillList(comboBoxFSAA, typeof(ThreeState));
            FillList(comboBoxFsaaSamples, typeof(FSAASamples));
            FillList(comboBoxGaussianBlur, typeof(GaussianBlurMode));

            Settings loaded;
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            // A missing or malformed file throws here, so the constructor fails.
            using (StreamReader reader = new StreamReader(SettingsPath))
            {
                loaded = (Settings)serializer.Deserialize(reader);
            }
            textBoxBetaUser.Text = loaded.BetaUser;
            textBoxBetaKey.Text = loaded.BetaKey;
            checkBoxFullscreen.Checked = loaded.IsFullscreen;
            comboBoxResolution.SelectedItem = loaded.Resolution;
            comboBoxVSync.SelectedItem = loaded.UsesVSync;
            comboBoxFSAA.SelectedItem = loaded.UsesFSAA;
            comboBoxFsaaSamples.SelectedItem = loaded.FsaaSamples;
            comboBoxGaussianBlur.SelectedItem = loaded.GaussianBlurMode;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range,
            // which the designer sets to a minimum of 1 with the default maximum of 100.
            numericUpDownMouseSensitivity.Value = loaded.MouseSensitivity;
            foreach (BloomStep step in Enum.GetValues(typeof(BloomStep)))
            {
                checkedListBoxBloomSteps.Items.Add(step, Array.IndexOf(loaded.BloomSteps, step) >= 0);
            }
        }

        /// <summary>
        /// Gets the settings chosen when the dialog was closed with OK.
        /// </summary>
        public Settings Settings
        {
            get { return settings; }
        }

        private static string SettingsPath
        {
            get { return Path.Combine(Program.BASE_PATH, "Settings.xml"); }
        }

        private static void FillList(ComboBox list, Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType))
            {
                list.Items.Add(value);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The bloom chain needs at least one step.
            if (checkedListBoxBloomSteps.CheckedItems.Count == 0)
            {
                MessageBox.Show(this, "Tick at least one bloom step.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Settings chosen = new Settings();
            chosen.BetaUser = textBoxBetaUser.Text;
            chosen.BetaKey = textBoxBetaKey.Text;
            chosen.IsFullscreen = checkBoxFullscreen.Checked;
            // Each combo box needs a selection here, as unboxing a null SelectedItem throws.
            chosen.Resolution = (FullscreenResolution)comboBoxResolution.SelectedItem;
            chosen.UsesVSync = (ThreeState)comboBoxVSync.SelectedItem;
            chosen.UsesFSAA = (ThreeState)comboBoxFSAA.SelectedItem;
            chosen.FsaaSamples = (FSAASamples)comboBoxFsaaSamples.SelectedItem;
            chosen.GaussianBlurMode = (GaussianBlurMode)comboBoxGaussianBlur.SelectedItem;
            // The decimal is truncated to an int.
            chosen.MouseSensitivity = (int)numericUpDownMouseSensitivity.Value;
            // CheckedItems follow list order, which is Enum.GetValues order, so steps are saved by
            // ascending enum value whatever order they were ticked in.
            chosen.BloomSteps = new BloomStep[checkedListBoxBloomSteps.CheckedItems.Count];
            for (int i = 0; i < chosen.BloomSteps.Length; i++)
            {
                chosen.BloomSteps[i] = (BloomStep)checkedListBoxBloomSteps.CheckedItems[i];
            }

            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            using (StreamWriter writer = new StreamWriter(SettingsPath))
            {
                serializer.Serialize(writer, chosen);
            }
            settings = chosen;
            // Setting DialogResult closes a dialog shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
