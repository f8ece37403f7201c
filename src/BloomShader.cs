/*
 * Builds a bloom post-process on top of the rendered scene. Initialize creates a surface for a
 * copy of the frame, one BloomRenderSurfaceSet per configured bloom step and a combined output
 * surface. It also compiles the HighPass, GaussianBlur and Combine effects, prepending #define
 * lines built from Settings. Each frame, Update runs the sets in index order: each set high-passes
 * or copies its source into Temp, then blurs it in two passes into Blurred, and Combine then draws
 * into combined. Render later copies the finished main buffer for the next Update and draws
 * combined over the screen. Initialize must run before any other member, including the property
 * setters.
 */
using System;
using MTV3D65;
using System.IO;

namespace Bloom
{
    static class BloomShader
    {
        #region Fields
        /// <summary>
        /// Written by Render from the main buffer and read in the next Update, both as set 0's
        /// source and as Combine's texFrameBuffer, so the bloom shown in a frame is built from the
        /// previous frame's image.
        /// </summary>
        private static TVRenderSurface lastFrameMainBuffer;
        /// <summary>
        /// One set per entry of Settings.BloomSteps, in chain order: set i reads set i-1's Blurred
        /// texture, so the sets must be updated in increasing index.
        /// </summary>
        private static BloomRenderSurfaceSet[] downscaledSets;

        /// <summary>
        /// Output of the Combine pass, written at the end of Update and drawn over the screen in
        /// Render.
        /// </summary>
        private static TVRenderSurface combined;

        private static TVShader highPass;
        private static TVShader gaussianBlur;
        private static TVShader combine;
        #endregion

        #region Fundamentals
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize()
        {
            Settings settings = Program.Settings;

            lastFrameMainBuffer = Core.Scene.CreateRenderSurfaceEx(
                -1, -1, CONST_TV_RENDERSURFACEFORMAT.TV_RENDERSURFACE_A8R8G8B8, false, true
            );

            downscaledSets = new BloomRenderSurfaceSet[settings.BloomSteps.Length];
            for (int i = 0; i < settings.BloomSteps.Length; i++)
            {
                // Texture ids are taken here at construction, so set i-1 must exist before set i;
                // with factors of, say, 2 and 4, set 0 shrinks the frame copy and set 1 shrinks
                // set 0's blurred result further.
                downscaledSets[i] = new BloomRenderSurfaceSet(
                    settings.DownsamplingFactor(i),
                    i == 0 ? lastFrameMainBuffer.GetTexture() : downscaledSets[i - 1].Blurred.GetTexture()
                );
            }

            combined = Core.Scene.CreateRenderSurfaceEx(
                -1, -1, CONST_TV_RENDERSURFACEFORMAT.TV_RENDERSURFACE_A8R8G8B8, false, true
            );

            #region Shaders
            // high-pass

            highPass = Core.Scene.CreateShader("HighPass");
            highPass.CreateFromEffectFile("Shaders\\HighPass.fx");
            // The setter below writes the same parameter, so the startup value and later changes
            // reach the one HighPass.fx declares.
            highPass.SetEffectParamFloat("highPassThreshold", highPassThreshold);

            // gaussian blur

            string gaussianBlurCode;
            // Sigma grows with the tap count; any mode other than the 5-tap and 7-tap ones,
            // including values outside the enum, falls through to the 9-tap sigma of 2.7.
            float gaussianSigma;
            switch (settings.GaussianBlurMode)
            {
                case GaussianBlurMode.G_5Tap:
                    gaussianSigma = 1.0f;
                    break;
                case GaussianBlurMode.G_7Tap:
                    gaussianSigma = 1.745f;
                    break;
                case GaussianBlurMode.G_9Tap:
                default:
                    gaussianSigma = 2.7f;
                    break;
            }
            GaussianDistribution g = new GaussianDistribution(gaussianSigma);
            // Weights are computed from that sigma for GaussianTapCount taps; index 0 goes to the
            // shader as the center weight, and the following indices as the side weights below.
            float[] w = g.GetWeightArray(settings.GaussianTapCount);

            gaussianBlur = Core.Scene.CreateShader("GaussianBlur");
            gaussianBlurCode = File.ReadAllText(Program.BASE_PATH + "\\Media\\Shaders\\GaussianBlur.fx");
            // With GaussianTapCount 7 the effect source begins with the line "#define TAPS 7", so
            // the tap count is fixed when the effect compiles and cannot change after Initialize.
            gaussianBlurCode = string.Format("#define TAPS {0}", settings.GaussianTapCount) + Environment.NewLine + gaussianBlurCode;
            gaussianBlur.CreateFromEffectString(gaussianBlurCode);
            gaussianBlur.SetEffectParamFloat("centerTapWeight", w[0]);
            // The tapWeights layout depends on the mode: a vector4 for 5 and 9 taps and a vector3
            // for 7 taps; modes outside these three leave tapWeights unset.
            switch (settings.GaussianBlurMode)
            {
                case GaussianBlurMode.G_5Tap:
                    gaussianBlur.SetEffectParamVector4("tapWeights", new TV_4DVECTOR(w[2], w[1], w[1], w[2]));
                    break;
                case GaussianBlurMode.G_7Tap:
                    gaussianBlur.SetEffectParamVector3("tapWeights", new TV_3DVECTOR(w[1], w[2], w[3]));
                    break;
                case GaussianBlurMode.G_9Tap:
                    gaussianBlur.SetEffectParamVector4("tapWeights", new TV_4DVECTOR(w[1], w[2], w[3], w[4]));
                    break;
            }

            // combine

            combine = Core.Scene.CreateShader("Combine");
            string combineCode = File.ReadAllText(Program.BASE_PATH + "\\Media\\Shaders\\Combine.fx");
            // BLOOM_STEPS is prepended the same way, so the shader's count of bloom textures
            // matches the number of sets; with three steps it reads texBloom0 to texBloom2.
            combineCode = string.Format("#define BLOOM_STEPS {0}", settings.BloomSteps.Length) + Environment.NewLine + combineCode;
            combine.CreateFromEffectString(combineCode);
            for (int i = 0; i < settings.BloomSteps.Length; i++)
            {
                // Each texture id is bound once; Update redraws into the same surfaces, so nothing
                // is rebound per frame.
                combine.SetEffectParamTexture(
                    string.Format("texBloom{0}", i),
                    downscaledSets[i].Blurred.GetTexture()
                );
            }
            combine.SetEffectParamTexture("texFrameBuffer", lastFrameMainBuffer.GetTexture());
            // The startup values of these two fields reach the shader here; later changes go
            // through the property setters.
            combine.SetEffectParamFloat("bloomWidth", bloomWidth);
            combine.SetEffectParamFloat("sceneIntensity", sceneIntensity);
            #endregion
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public static void Update()
        {
            // assume combined surface is currently in use as render target

            TV_2DVECTOR halfTexelSize = Core.TexelSize * 0.5f;
            // Per-set half-texel offsets; with a DownscalingFactor of 4, an entry is four
            // full-size half texels, that is, two full-size texels.
            TV_2DVECTOR[] offsets = new TV_2DVECTOR[downscaledSets.Length];
            // update all down-scaled surfaces
            for (int i = 0; i < downscaledSets.Length; i++)
            {
                // Only set 0 runs the high-pass on the frame copy; later sets copy and blur the
                // previous set's result, which this loop has already refreshed.
                downscaledSets[i].Update(i == 0);
                offsets[i] = halfTexelSize * downscaledSets[i].DownscalingFactor;
            }

            // combine
            combine.SetEffectParamVector2("frameBufferTexCoordOffset", halfTexelSize);
            combine.SetEffectParamVectorArray2("bloomTexCoordOffset", offsets, offsets.Length);
            // Combined is drawn only after every set is refreshed, so Combine samples this frame's
            // blurred textures.
            combined.StartRender();
            Core.Screen.Draw_FullscreenQuadWithShader(
                combine,
                0, 0, 1, 1
            );
            combined.EndRender();
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        public static void Render()
        {
            // copy main buffer into *texFrameBuffer* texture
            lastFrameMainBuffer.BltFromMainBuffer();
            // render combined bloom into main frame buffer
            TV_2DVECTOR viewportSize = Core.ViewportSize;
            // The copy above is taken before combined is drawn, so it holds the scene without
            // bloom, which the next Update combines again.
            Core.Screen.Action_Begin2D();
            // Coordinates are in pixels from zero to the viewport size minus one; an 800 by 600
            // viewport is covered by 0..799 and 0..599.
            Core.Screen.Draw_Texture(
                combined.GetTexture(),
                0.0f, 0.0f, viewportSize.x - 1, viewportSize.y - 1
            );
            Core.Screen.Action_End2D();
        }

        /// <summary>
        /// Debugs this instance.
        /// </summary>
        public static void Debug()
        {
            Core.Screen.Action_Begin2D();
            int offset = 0;
            // Sets are laid side by side, because DrawDebug returns the width it used: with an
            // 800-pixel viewport and factors 2 and 4, set 0 fills x 0..399, and set 1 starts at
            // 400 and ends at 599.
            for (int i = 0; i < downscaledSets.Length; i++)
            {
                offset += downscaledSets[i].DrawDebug(offset);
            }
            Core.Screen.Action_End2D();
        }
        #endregion
        #region Public Properties
        // Multiplier for the bloom
        private static float bloomFactor = 1.0f;

        /// <summary>
        /// Gets or sets the bloom factor.
        /// </summary>
        /// <value>The bloom factor.</value>
        public static float BloomFactor
        {
            get { return bloomFactor; }
            set
            {
                // Only negative values are clamped, to zero; there is no upper bound. Because
                // combine is null until Initialize runs, setting this earlier throws
                // NullReferenceException.
                bloomFactor = value;
                if (bloomFactor < 0)
                {
                    bloomFactor = 0;
                }
                combine.SetEffectParamFloat("bloomFactor", bloomFactor);
            }
        }

        // Threshold for high-pass filter
        private static float highPassThreshold = 0.5f;

        /// <summary>
        /// Gets or sets the high-pass threshold.
        /// </summary>
        /// <value>The high-pass threshold.</value>
        public static float HighPassThreshold
        {
            get { return highPassThreshold; }
            set
            {
                highPassThreshold = value;
                // Clamped to [0, 1], so stepping 1.0 up by 0.01 stays at 1.0; the shader receives
                // the clamped value, so field and shader agree.
                if (highPassThreshold < 0.0f)
                {
                    highPassThreshold = 0.0f;
                }
                else if (highPassThreshold > 1.0f)
                {
                    highPassThreshold = 1.0f;
                }
                highPass.SetEffectParamFloat("highPassThreshold", highPassThreshold);
            }
        }

        // Bloom width within [0,1] range
        private static float bloomWidth = 0.5f;

        /// <summary>
        /// Gets or sets the width of the bloom.
        /// </summary>
        /// <value>The width of the bloom.</value>
        public static float BloomWidth
        {
            get { return bloomWidth; }
            set
            {
                bloomWidth = value;
                // Clamped to [0, 1] before being pushed to Combine, the same as the threshold
                // above.
                if (bloomWidth < 0.0f)
                {
                    bloomWidth = 0.0f;
                }
                else if (bloomWidth > 1.0f)
                {
                    bloomWidth = 1.0f;
                }
                combine.SetEffectParamFloat("bloomWidth", bloomWidth);
            }
        }

        // Intensity for *frameBuffer*
        private static float sceneIntensity = 1.0f;

        /// <summary>
        /// Gets or sets the scene intensity.
        /// </summary>
        /// <value>The scene intensity.</value>
        public static float SceneIntensity
        {
            get { return sceneIntensity; }
            set
            {
                sceneIntensity = value;
                // Clamped to [0, 1]; at 0 the frame copy contributes nothing to whatever Combine
                // does with sceneIntensity.
                if (sceneIntensity < 0.0f)
                {
                    sceneIntensity = 0.0f;
                }
                else if (sceneIntensity > 1.0f)
                {
                    sceneIntensity = 1.0f;
                }
                combine.SetEffectParamFloat("sceneIntensity", sceneIntensity);
            }
        }
        #endregion
        /// <summary>
        /// A surface pair for one bloom step. Temp receives the source and then the first blur
        /// pass's result; Blurred receives each blur pass's output. No field changes after
        /// construction, and copies of the struct share the same surface references.
        /// </summary>
        private struct BloomRenderSurfaceSet
        {
            public TVRenderSurface Temp;
            public TVRenderSurface Blurred;

            public int DownscalingFactor;
            /// <summary>
            /// An engine texture id, not a surface: either the frame copy's texture or the previous
            /// set's Blurred texture.
            /// </summary>
            public int SourceTexture;

            public BloomRenderSurfaceSet(int downscalingFactor, int sourceTexture)
            {
                DownscalingFactor = downscalingFactor;
                SourceTexture = sourceTexture;

                // Both surfaces get 1 / DownscalingFactor as their last argument, which matches
                // the viewport size divided by the factor that Update and DrawDebug use when
                // drawing into them.
                Temp = Core.Scene.CreateRenderSurfaceEx(
                    -1, -1, CONST_TV_RENDERSURFACEFORMAT.TV_RENDERSURFACE_A8R8G8B8, false, true,
                    1.0f / DownscalingFactor
                );
                Blurred = Core.Scene.CreateRenderSurfaceEx(
                    -1, -1, CONST_TV_RENDERSURFACEFORMAT.TV_RENDERSURFACE_A8R8G8B8, false, true,
                    1.0f / DownscalingFactor
                );
            }

            public void Update()
            {
                Update(false);
            }

            public void Update(bool doHighPass)
            {
                // With an 800 by 600 viewport and factor 4, this is 200 by 150, and halfTexelSize
                // is four times the full-size half texel.
                TV_2DVECTOR viewportSize = Core.ViewportSize / DownscalingFactor;
                TV_2DVECTOR halfTexelSize = Core.TexelSize * 0.5f * DownscalingFactor;

                Temp.StartRender();
                if (doHighPass)
                {
                    // The high-pass quad is shifted by half a texel of this reduced surface in
                    // each direction.
                    Core.Screen.Draw_FullscreenQuadWithShader(
                        BloomShader.highPass,
                        halfTexelSize.x, halfTexelSize.y, 1 + halfTexelSize.x, 1 + halfTexelSize.y,
                        SourceTexture
                    );
                }
                else
                {
                    // Without the high-pass, the source is drawn at this surface's pixel size, for
                    // example 0..199 by 0..149 in the 200 by 150 case.
                    Core.Screen.Draw_Texture(
                        SourceTexture,
                        0.0f, 0.0f, (int)viewportSize.x - 1, (int)viewportSize.y - 1
                    );
                }
                Temp.EndRender();

                // texelSize is one texel of the reduced surface, Core.TexelSize times the factor.
                BloomShader.gaussianBlur.SetEffectParamVector2("texelSize", halfTexelSize * 2);
                // Only pass 0 runs for the first draw, from Temp into Blurred.
                BloomShader.gaussianBlur.SetPassEnable(0, true);
                BloomShader.gaussianBlur.SetPassEnable(1, false);
                Blurred.StartRender();
                Core.Screen.Draw_FullscreenQuadWithShader(
                    BloomShader.gaussianBlur,
                    halfTexelSize.x, halfTexelSize.y, 1 + halfTexelSize.x, 1 + halfTexelSize.y,
                    Temp.GetTexture()
                );
                Blurred.EndRender();

                // Copying pass 0's result back into Temp lets pass 1 read it while writing
                // Blurred; without the copy, pass 1 would read the original source again.
                Temp.BltFromRenderSurface(Blurred);
                // The flags are swapped so that only pass 1 runs; the next Update sets both flags
                // again before its first blur.
                BloomShader.gaussianBlur.SetPassEnable(0, false);
                BloomShader.gaussianBlur.SetPassEnable(1, true);
                Blurred.StartRender();
                Core.Screen.Draw_FullscreenQuadWithShader(
                    BloomShader.gaussianBlur,
                    halfTexelSize.x, halfTexelSize.y, 1 + halfTexelSize.x, 1 + halfTexelSize.y,
                    Temp.GetTexture()
                );
                Blurred.EndRender();
            }

            /// <summary>
            /// Draws Blurred at its reduced size starting at x = hOffset, then returns that width
            /// in pixels so the caller can place the next set to the right.
            /// </summary>
            public int DrawDebug(int hOffset)
            {
                TV_2DVECTOR viewportSize = Core.ViewportSize / DownscalingFactor;
                Core.Screen.Draw_Texture(
                    Blurred.GetTexture(),
                    hOffset, 0.0f, hOffset + viewportSize.x - 1, viewportSize.y - 1
                );
                return (int)(viewportSize.x);
            }
        }
    }
}
