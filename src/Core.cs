/*
 * Holds one shared instance of each TV3D engine object in static fields and sets them up from a
 * Settings value. Initialize constructs every object through Instanciate, then configures the
 * debug log, the 3D device (fullscreen at the resolution from Settings, or windowed into the given
 * handle), the media search path, vsync, antialiasing, texture and lighting modes, input and the
 * 2D screen. All fields stay null until Initialize has run, so it must be called before other code
 * reads them or the two viewport properties.
 */
using System;
using MTV3D65;
using System.IO;

namespace Bloom {
    internal static class Core {
        public static TVEngine Engine;
        public static TVScene Scene;
        public static TVGlobals Globals;
        public static TVMaterialFactory MaterialFactory;
        public static TVTextureFactory TextureFactory;
        public static TVInputEngine Input;
        public static TVLightEngine Light;
        public static TVAtmosphere Atmosphere;
        public static TVScreen2DImmediate Screen;
        public static TVScreen2DText Text;
        public static TVMathLibrary Maths;

        /// <summary>
        /// Passes a zero handle on to the windowed overload, so with IsFullscreen false
        /// Init3DWindowed receives IntPtr.Zero as its window.
        /// </summary>
        public static void Initialize(Settings settings) {
            Initialize(settings, IntPtr.Zero);
        }

        public static void Initialize(Settings settings, IntPtr handle) {
            Instanciate();

            Engine.SetBetaKey(settings.BetaUser, settings.BetaKey);
            Engine.SetDebugMode(true);

            // Removes the previous run's log before the engine is pointed at the same path.
            if (File.Exists(Path.Combine(Program.BASE_PATH, "debugfile.txt")))
                File.Delete(Path.Combine(Program.BASE_PATH, "debugfile.txt"));

            Engine.SetDebugFile(Path.Combine(Program.BASE_PATH, "debugfile.txt"));

            // Fullscreen uses a 32-bit display mode and treats vsync as on only for Enabled;
            // Disabled and DriverDefault both pass false here.
            if (settings.IsFullscreen)
                Engine.Init3DFullscreen(settings.FullscreenWidth, settings.FullscreenHeight, 32, true, settings.UsesVSync == ThreeState.Enabled, CONST_TV_DEPTHBUFFERFORMAT.TV_DEPTHBUFFER_BESTBUFFER, 1f);
            else
                Engine.Init3DWindowed(handle, true);

            // Default settings
            Engine.SetAngleSystem(CONST_TV_ANGLE.TV_ANGLE_DEGREE);
            Engine.SetSearchDirectory(Path.Combine(Program.BASE_PATH, @"Media\"));
            Engine.DisplayFPS(true);

            // DriverDefault leaves the driver's choice alone; only Enabled or Disabled is applied,
            // and this call sets vsync again after the value passed to Init3DFullscreen.
            if (settings.UsesVSync != ThreeState.DriverDefault)
                Engine.SetVSync(settings.UsesVSync == ThreeState.Enabled);

            // MultisampleType is read only when FSAA is set explicitly; for Disabled it is still
            // passed, but together with false.
            if (settings.UsesFSAA != ThreeState.DriverDefault)
                Engine.SetAntialiasing(settings.UsesFSAA == ThreeState.Enabled, settings.MultisampleType);

            Engine.SetFPUPrecision(true);

            TextureFactory.SetTextureMode(CONST_TV_TEXTUREMODE.TV_TEXTUREMODE_BETTER);

            // Disable color keying, but enable texture filtering
            Scene.SetAutoTransColor(-327764);
            Scene.SetTextureFilter(CONST_TV_TEXTUREFILTER.TV_FILTER_ANISOTROPIC);

            // Enable specular lighting
            Light.SetSpecularLighting(true);

            // Automatically resize viewport on window resize
            Engine.GetViewport().SetAutoResize(true);

            Input.Initialize(true, true);

            // Default settings for the 2D screens
            Screen.Settings_SetTextureFilter(CONST_TV_TEXTUREFILTER.TV_FILTER_BILINEAR);
            Screen.Settings_SetAlphaBlending(false, CONST_TV_BLENDINGMODE.TV_BLEND_NO);
        }

        /// <summary>
        /// Creates every engine object; Initialize calls this first because all of its
        /// configuration goes through these fields.
        /// </summary>
        private static void Instanciate() {
            Engine = new TVEngine();
            Scene = new TVScene();
            TextureFactory = new TVTextureFactory();
            Input = new TVInputEngine();
            Light = new TVLightEngine();
            Atmosphere = new TVAtmosphere();
            Text = new TVScreen2DText();
            Globals = new TVGlobals();
            MaterialFactory = new TVMaterialFactory();
            Maths = new TVMathLibrary();
            Screen = new TVScreen2DImmediate();
        }

        // Convenience shortcuts

        /// <summary>Returns the size of one viewport pixel in texture coordinates.</summary>
        public static TV_2DVECTOR TexelSize {
            // Example: an 800x600 viewport gives (0.00125, about 0.00167), the step between
            // neighbouring pixels in 0..1 texture space.
            get { return new TV_2DVECTOR(1.0f / Engine.GetViewport().GetWidth(), 1.0f / Engine.GetViewport().GetHeight()); }
        }

        /// <summary>Returns the current size of the viewport in pixels.</summary>
        public static TV_2DVECTOR ViewportSize {
            // Width and height are read from the viewport on each access, so the result follows
            // the auto-resize set in Initialize.
            get { return new TV_2DVECTOR(Engine.GetViewport().GetWidth(), Engine.GetViewport().GetHeight()); }
        }
    }
}
