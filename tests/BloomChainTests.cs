using MTV3D65;
using Xunit;

namespace Bloom.Tests
{
    public class BloomChainTests
    {
        [Theory]
        [InlineData(GaussianBlurMode.G_5Tap, 1)]
        [InlineData(GaussianBlurMode.G_7Tap, 1)]
        [InlineData(GaussianBlurMode.G_9Tap, 1)]
        [InlineData(GaussianBlurMode.G_5Tap, 4)]
        [InlineData(GaussianBlurMode.G_7Tap, 4)]
        [InlineData(GaussianBlurMode.G_9Tap, 5)]
        public void ChainSetsOnlyParametersItsEffectsDeclare(GaussianBlurMode mode, int steps)
        {
            Settings settings = new Settings();
            settings.GaussianBlurMode = mode;
            settings.UsesVSync = ThreeState.DriverDefault;
            settings.UsesFSAA = ThreeState.DriverDefault;
            settings.BloomSteps = new BloomStep[steps];
            for (int i = 0; i < steps; i++)
            {
                // Step i is the BloomStep whose value is i, so the chain gets the values 0 to
                // steps-1 in order.
                settings.BloomSteps[i] = (BloomStep)i;
            }
            // Also sets the program's private settings field, so code that reads that field rather
            // than the argument sees the same mode and steps.
            ProgramDriver.SetField("settings", settings);

            using (Viewport window = new Viewport())
            {
                Core.Initialize(settings, window.Handle);
                BloomShader.Initialize();
                BloomShader.HighPassThreshold = 0.6f;
                BloomShader.BloomFactor = 1.5f;
                BloomShader.BloomWidth = 0.4f;
                BloomShader.SceneIntensity = 0.9f;
                BloomShader.Update();
                BloomShader.Render();
                BloomShader.Debug();
            }

            string log = ProgramDriver.Log;
            Assert.Contains("Loaded effect text of shader Combine", log);
            // Any parameter set by a name its effect text does not declare logs a line starting
            // with Error, so this catches chain code and effect text that disagree.
            Assert.DoesNotContain("Error", log);
        }

        [Fact]
        public void WeightsKeepBrightnessAndFallOutward()
        {
            int[] taps = { 5, 7, 9 };
            float[] sigmas = { 1.0f, 1.745f, 2.7f };
            for (int t = 0; t < taps.Length; t++)
            {
                float[] weights = new GaussianDistribution(sigmas[t]).GetWeightArray(taps[t]);

                // A kernel keeps only its centre and one side: 5 taps give 5 / 2 + 1 = 3 weights,
                // and 9 taps give 5.
                Assert.Equal(taps[t] / 2 + 1, weights.Length);
                float sum = weights[0];
                for (int i = 1; i < weights.Length; i++)
                {
                    Assert.True(weights[i] < weights[i - 1]);
                    sum += 2 * weights[i];
                }
                // The centre counts once and each outer weight twice, for its mirror; a total of 1
                // to five places means the blur keeps brightness.
                Assert.Equal(1.0f, sum, 5);
            }
        }

        [Fact]
        public void SettingsRulesAndFallBacks()
        {
            Settings settings = new Settings();
            GaussianBlurMode[] modes = { GaussianBlurMode.G_5Tap, GaussianBlurMode.G_7Tap, GaussianBlurMode.G_9Tap, (GaussianBlurMode)42 };
            int[] tapCounts = { 5, 7, 9, 9 };
            for (int i = 0; i < modes.Length; i++)
            {
                settings.GaussianBlurMode = modes[i];
                // Mode 42 is no defined member, and the tap count falls back to 9.
                Assert.Equal(tapCounts[i], settings.GaussianTapCount);
            }

            settings.BloomSteps = new BloomStep[] { BloomStep.Down2x, BloomStep.Down4x, BloomStep.Down8x, BloomStep.Down16x, BloomStep.Down32x };
            int[] factors = { 2, 4, 8, 16, 32 };
            for (int i = 0; i < factors.Length; i++)
            {
                Assert.Equal(factors[i], settings.DownsamplingFactor(i));
            }

            settings.Resolution = FullscreenResolution.R_1360x768;
            Assert.Equal(1360, settings.FullscreenWidth);
            Assert.Equal(768, settings.FullscreenHeight);
            settings.Resolution = (FullscreenResolution)99;
            // An undefined resolution falls back to 640 by 480.
            Assert.Equal(640, settings.FullscreenWidth);
            Assert.Equal(480, settings.FullscreenHeight);

            settings.FsaaSamples = FSAASamples.F_2X;
            Assert.Equal(CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_2_SAMPLES, settings.MultisampleType);
            settings.FsaaSamples = FSAASamples.F_8X;
            Assert.Equal(CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_8_SAMPLES, settings.MultisampleType);
            settings.FsaaSamples = (FSAASamples)9;
            // Nine is no defined sample count; the multisample type falls back to eight samples.
            Assert.Equal(CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_8_SAMPLES, settings.MultisampleType);
        }
    }
}
