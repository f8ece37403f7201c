/*
 * Describes the display and bloom options as public fields that XML or binary serialization can
 * round-trip, and derives engine values from the enum choices. Core.Initialize reads
 * FullscreenWidth, FullscreenHeight and MultisampleType when creating the device, while
 * GaussianTapCount and DownsamplingFactor turn the blur mode and each bloom step into plain
 * integers. In each switch, one enum member and any unlisted integer share the default branch:
 * R_640x480, F_8X, G_9Tap and Down32x respectively.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using MTV3D65;

namespace Bloom {
    /// <summary>
    /// The first member of each enum is its zero value, so a fresh Settings has R_1600x1200,
    /// Disabled vsync and FSAA, F_8X and G_9Tap, with null strings and a null BloomSteps array.
    /// </summary>
    [Serializable]
    public class Settings {
        public string BetaUser;
        public string BetaKey;

        public bool IsFullscreen;
        public FullscreenResolution Resolution;
        public ThreeState UsesVSync;
        public ThreeState UsesFSAA;
        public FSAASamples FsaaSamples;
        public int MouseSensitivity;
        public GaussianBlurMode GaussianBlurMode;
        /// <summary>
        /// Ordered list of downsampling steps; DownsamplingFactor indexes it directly, so a null
        /// array or an index outside 0..Length-1 throws.
        /// </summary>
        public BloomStep[] BloomSteps;

        /// <summary>
        /// Paired with FullscreenHeight through the same Resolution; for example R_1360x768 gives
        /// 1360 here and 768 there.
        /// </summary>
        public int FullscreenWidth {
            get {
                switch (Resolution) {
                    case FullscreenResolution.R_1600x1200:
                        return 1600;
                    case FullscreenResolution.R_1280x1024:
                        return 1280;
                    case FullscreenResolution.R_1360x768:
                        return 1360;
                    case FullscreenResolution.R_1280x800:
                        return 1280;
                    case FullscreenResolution.R_1152x864:
                        return 1152;
                    case FullscreenResolution.R_1024x768:
                        return 1024;
                    case FullscreenResolution.R_800x600:
                        return 800;
                    default:
                        return 640;
                }
            }
        }

        public int FullscreenHeight {
            get {
                switch (Resolution) {
                    case FullscreenResolution.R_1600x1200:
                        return 1200;
                    case FullscreenResolution.R_1280x1024:
                        return 1024;
                    case FullscreenResolution.R_1360x768:
                        return 768;
                    case FullscreenResolution.R_1280x800:
                        return 800;
                    case FullscreenResolution.R_1152x864:
                        return 864;
                    case FullscreenResolution.R_1024x768:
                        return 768;
                    case FullscreenResolution.R_800x600:
                        return 600;
                    default:
                        return 480;
                }
            }
        }

        /// <summary>
        /// F_8X has no case and reaches the default, giving 8 samples; F_4X maps to
        /// TV_MULTISAMPLE_4_SAMPLES.
        /// </summary>
        public CONST_TV_MULTISAMPLE_TYPE MultisampleType {
            get {
                switch (FsaaSamples) {
                    case FSAASamples.F_2X:
                        return CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_2_SAMPLES;
                    case FSAASamples.F_4X:
                        return CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_4_SAMPLES;
                    case FSAASamples.F_6X:
                        return CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_6_SAMPLES;
                    default:
                        return CONST_TV_MULTISAMPLE_TYPE.TV_MULTISAMPLE_8_SAMPLES;
                }
            }
        }

        /// <summary>
        /// Example: G_7Tap gives 7, while G_9Tap, the zero value, falls to the default and gives 9.
        /// </summary>
        public int GaussianTapCount {
            get {
                switch (GaussianBlurMode) {
                    case GaussianBlurMode.G_5Tap:
                        return 5;
                    case GaussianBlurMode.G_7Tap:
                        return 7;
                    default:
                        return 9;
                }
            }
        }

        /// <summary>
        /// Example: with BloomSteps {Down2x, Down8x, Down32x}, index 1 returns 8 and index 2
        /// reaches the default and returns 32.
        /// </summary>
        public int DownsamplingFactor(int index) {
            switch (BloomSteps[index]) {
                case BloomStep.Down2x:
                    return 2;
                case BloomStep.Down4x:
                    return 4;
                case BloomStep.Down8x:
                    return 8;
                case BloomStep.Down16x:
                    return 16;
                default:
                    return 32;
            }
        }
    }

    public enum BloomStep {
        Down2x,
        Down4x,
        Down8x,
        Down16x,
        Down32x
    }

    public enum FSAASamples {
        F_8X,
        F_6X,
        F_4X,
        F_2X
    }

    public enum FullscreenResolution {
        R_1600x1200,
        R_1280x1024,
        R_1360x768,
        R_1280x800,
        R_1152x864,
        R_1024x768,
        R_800x600,
        R_640x480
    }

    public enum GaussianBlurMode {
        G_9Tap,
        G_7Tap,
        G_5Tap
    }

    /// <summary>
    /// DriverDefault makes Core.Initialize skip the explicit SetVSync or SetAntialiasing call.
    /// </summary>
    public enum ThreeState {
        Disabled,
        Enabled,
        DriverDefault
    }
}
