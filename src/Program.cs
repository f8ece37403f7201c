/*
 * Runs the bloom demo: a dialog collects Settings, the engine starts in a Viewport window or
 * fullscreen, the scene is built, and a loop renders until Escape or window close. Initialize
 * builds in a needed order: materials and textures before objects that look them up by name,
 * terrain before the player placed on it, and settings before BloomShader.Initialize reads them.
 * Each frame polls input, renders the water surfaces, updates the bloom, draws the scene,
 * composites the bloom when enabled, writes status text and presents. Static fields hold all
 * shared state.
 */
using System;
using System.Windows.Forms;
using MTV3D65;

namespace Bloom
{
    static class Program
    {
        private static Settings settings;

        /// <summary>
        /// Assigned from the dialog in Initialize and read by BloomShader.Initialize; it stays null
        /// until the dialog returns OK.
        /// </summary>
        public static Settings Settings
        {
            get { return Program.settings; }
        }

        private static Viewport viewport;
        /// <summary>
        /// Bound to bones of player in AttachPlayerAssets; each must also be drawn in UpdateWater
        /// to appear in the water.
        /// </summary>
        private static TVMesh weapon, shield, cuirass;
        private static TVActor player;
        private enum AnimationStates
        {
            Idle,
            Walking,
            Running
        }
        /// <summary>
        /// Nullable so that the first assignment of AnimationState (Idle, from InitPlayer) counts
        /// as a change and starts the idle clip, since null != Idle is true.
        /// </summary>
        private static AnimationStates? currentState;
        private static TVLandscape terrain;
        private static TVMesh house;
        private static TVMesh water;
        private static TV_PLANE waterPlane;
        private static TVGraphicEffect waterEffect;
        private static TVRenderSurface reflectRS, refractRS;
        private static int textureFontId;
        /// <summary>
        /// Cleared by the window's FormClosing handler or by Escape in CheckInput; MainLoop tests
        /// it only at the top, so the current frame still finishes.
        /// </summary>
        private static bool doLoop = true;
        private static float cameraAngleX = -25.0f;
        private static float cameraAngleY = 0.0f;
        /// <summary>
        /// Starts at -10, and the mouse wheel adds mouseZ / 50 each frame.
        /// </summary>
        private static float cameraDistance = -10.0f;

        /// <summary>
        /// The folder above the "bin" folder that the executable runs from, found with the
        /// platform's directory separator; the executable's own folder when its path has no "bin".
        /// </summary>
        public static string BASE_PATH = !System.Windows.Forms.Application.StartupPath.Contains(System.IO.Path.DirectorySeparatorChar + "bin" + System.IO.Path.DirectorySeparatorChar)
            ? System.Windows.Forms.Application.StartupPath
            : System.Windows.Forms.Application.StartupPath.Substring(
            0, System.Windows.Forms.Application.StartupPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar + "bin" + System.IO.Path.DirectorySeparatorChar)
        );

        /// <summary>
        /// Set by the B and E keys, not toggled: the key alone sets true, and with Shift held it
        /// sets false.
        /// </summary>
        private static bool DebugMode = false;
        private static bool BloomEnabled = true;

        [STAThread]
        static void Main()
        {
            // A cancelled dialog ends the program before the engine is initialized or any resource
            // is created.
            if (!Initialize())
            {
                return;
            }
            MainLoop();
        }


        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private static bool Initialize()
        {
            Application.EnableVisualStyles();
            // grab infos from user
            InfoGetter infoGetter = new InfoGetter();
            infoGetter.ShowDialog();
            if (infoGetter.DialogResult != DialogResult.OK)
            {
                return false;
            }
            settings = infoGetter.Settings;
            // Windowed mode gets a Viewport form whose handle is passed to the engine; fullscreen
            // passes only the settings.
            if (!settings.IsFullscreen)
            {
                // init viewport
                viewport = new Viewport();
                // init core
                Core.Initialize(settings, viewport.Handle);
                // attach to viewport
                viewport.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    // Only stops the loop; MainLoop returns after finishing the current frame.
                    doLoop = false;
                };
            }
            else
            {
                // init core
                Core.Initialize(settings);
            }

            Core.Scene.GetCamera().SetViewFrustum(70.0f, 10000.0f, 1.0f);

            textureFontId = Core.Text.TextureFont_Create("TextureFont", "Tahoma", 10, true, false, false, false);

            // init materials
            InitMaterials();

            // load textures
            LoadTextures();

            // init landscape
            InitLandscape();

            // init meshes
            InitMeshes();

            // init atmosphere
            InitAtmosphere();

            // init water
            InitWater();

            // init bloom
            BloomShader.Initialize();

            // init player
            InitPlayer();

            // show
            if (!settings.IsFullscreen)
            {
                // The window appears only after every resource has been loaded.
                viewport.Show();
            }

            // Reached only after every init step has run; Main starts the loop only on true.
            return true;
        }

        /// <summary>
        /// The main loop of the program.
        /// </summary>
        private static void MainLoop()
        {
            while (doLoop)
            {
                // Pumps window messages, which lets the FormClosing handler run inside this loop.
                Application.DoEvents();

                // process input
                CheckInput();

                // update underwater settings
                UpdateWater();

                // update bloom
                BloomShader.Update();

                // render
                Core.Engine.Clear();
                // Sky first, then terrain, house, water and the actor. UpdateWater and
                // BloomShader.Update ran before Clear, so the water surfaces are from this frame
                // and the bloom is from the last.
                Core.Atmosphere.SkySphere_Render();
                terrain.Render();
                Core.Scene.FinalizeShadows();
                house.Render();
                water.Render();
                // The actor does not draw what hangs on its bones, so each attached mesh is
                // rendered after it.
                player.Render(true);
                weapon.Render();
                shield.Render();
                cuirass.Render();

                // bloom
                if (BloomEnabled)
                {
                    // While bloom is disabled, BloomShader.Update still runs each frame but
                    // nothing refreshes its frame copy, so re-enabling first shows bloom of the
                    // last frame copied before disabling.
                    BloomShader.Render();
                    if (DebugMode)
                    {
                        // Drawn after the composite, so the reduced blurred surfaces sit on top,
                        // side by side along the top edge.
                        BloomShader.Debug();
                    }
                }

                // show info text
                RenderText();

                // flip
                Core.Engine.RenderToScreen();
            }
        }


        /// <summary>
        /// Initializes the materials.
        /// </summary>
        private static void InitMaterials()
        {
            // Matte has no specular color and power 0; Shiny has white specular with power 25.
            // Meshes look them up by name through Core.Globals.GetMat, so the names must match.
            int matte_id = Core.MaterialFactory.CreateMaterial("Matte");
            Core.MaterialFactory.SetAmbient(matte_id, 0.25f, 0.25f, 0.25f, 1.0f);
            Core.MaterialFactory.SetDiffuse(matte_id, 1.0f, 1.0f, 1.0f, 1.0f);
            Core.MaterialFactory.SetSpecular(matte_id, 0.0f, 0.0f, 0.0f, 1.0f);
            Core.MaterialFactory.SetEmissive(matte_id, 0.0f, 0.0f, 0.0f, 1.0f);
            Core.MaterialFactory.SetOpacity(matte_id, 1.0f);
            Core.MaterialFactory.SetPower(matte_id, 0.0f);

            int shiny_id = Core.MaterialFactory.CreateMaterial("Shiny");
            Core.MaterialFactory.SetAmbient(shiny_id, 0.25f, 0.25f, 0.25f, 1.0f);
            Core.MaterialFactory.SetDiffuse(shiny_id, 0.9f, 0.9f, 0.9f, 1.0f);
            Core.MaterialFactory.SetSpecular(shiny_id, 1.0f, 1.0f, 1.0f, 1.0f);
            Core.MaterialFactory.SetEmissive(shiny_id, 0.0f, 0.0f, 0.0f, 1.0f);
            Core.MaterialFactory.SetOpacity(shiny_id, 1.0f);
            Core.MaterialFactory.SetPower(shiny_id, 25.0f);
        }

        /// <summary>
        /// Loads the textures.
        /// </summary>
        private static void LoadTextures()
        {
            // Each texture is registered under the name given last; InitLandscape, InitAtmosphere
            // and InitWater pass that name to Core.Globals.GetTex.
            Core.TextureFactory.LoadTexture("Maps\\Isle1\\isle1_Detail.dds", "TerrainDetail");
            Core.TextureFactory.LoadTexture("Maps\\Isle1\\isle1_Tex.dds", "TerrainDiffuse");
            Core.TextureFactory.LoadTexture("Maps\\Isle1\\isle1_Lmap.dds", "TerrainLightmap");
            Core.TextureFactory.LoadTexture("Maps\\Sky\\Sky1.dds", "Sky");
            Core.TextureFactory.LoadDUDVTexture("Maps\\Isle1\\Water_DUV.dds", "WaterDUDV", -1, -1, 50.0f, false);
        }

        /// <summary>
        /// Initializes the landscape.
        /// </summary>
        private static void InitLandscape()
        {
            terrain = Core.Scene.CreateLandscape("Terrain");
            // InitPlayer and CheckInput query this terrain's GetHeight, so it must exist before
            // either runs.
            terrain.GenerateTerrain(
                "Maps\\Isle1\\isle1_Height.bmp",
                CONST_TV_LANDSCAPE_PRECISION.TV_PRECISION_NORMAL,
                10, 10, 0, 0, 0, true
            );
            // The same 10, 10 figures passed to GenerateTerrain are used here for the diffuse
            // texture.
            terrain.ExpandTexture(Core.Globals.GetTex("TerrainDiffuse"), 0, 0, 10, 10);
            terrain.SetDetailTexture(Core.Globals.GetTex("TerrainDetail"));
            terrain.SetDetailTextureScale(15, 15);
            terrain.SetCustomLightmap(Core.Globals.GetTex("TerrainLightmap"));
            terrain.EnableLOD(true, 500.0f, CONST_TV_LANDSCAPE_PRECISION.TV_PRECISION_ULTRA, 500.0f);
        }

        /// <summary>
        /// Initializes the meshes.
        /// </summary>
        private static void InitMeshes()
        {
            house = Core.Scene.CreateMeshBuilder();
            house.LoadTVM("Models\\Buildings\\Human_building_2st.TVM", true, true);
            house.SetMaterial(Core.Globals.GetMat("Matte"));
            house.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTMAP);
            house.SetPosition(1120.0f, 35.2f, 1607.0f);
            house.SetShadowCast(true, true);
        }

        /// <summary>
        /// Creates the textured sky sphere and one directional light named Sunlight with zero
        /// global ambient, then sets the shadow color to black at half alpha.
        /// </summary>
        private static void InitAtmosphere()
        {
            Core.Atmosphere.SkySphere_Enable(true);
            Core.Atmosphere.SkySphere_SetTexture(Core.Globals.GetTex("Sky"));
            Core.Atmosphere.SkySphere_SetRadius(5000.0f);
            Core.Atmosphere.SkySphere_SetRotation(180.0f, 0.0f, 0.0f);
            TV_LIGHT light = new TV_LIGHT();
            light.type = CONST_TV_LIGHTTYPE.TV_LIGHT_DIRECTIONAL;
            light.direction = new TV_3DVECTOR(0.5f, -0.5f, 0.8f);
            light.diffuse = new TV_COLOR(0.8f, 0.8f, 0.8f, 1);
            light.range = 2500.0f;
            light.attenuation = new TV_3DVECTOR(0, 0, 0);
            int lightId = Core.Light.CreateLight(ref light, "Sunlight");
            Core.Light.EnableLight(lightId, true);
            Core.Light.SetLightProperties(lightId, true, true, false);
            Core.Light.SetGlobalAmbient(0, 0, 0);
            Core.Scene.SetShadowParameters(Core.Globals.RGBA(0, 0, 0, 0.5f), true);
        }

        /// <summary>
        /// Builds the water floor at height 30 and ties it to the two surfaces that UpdateWater
        /// fills each frame; reflection is 512 square and refraction 256 square.
        /// </summary>
        private static void InitWater()
        {
            waterEffect = new TVGraphicEffect();
            water = Core.Scene.CreateMeshBuilder();
            reflectRS = Core.Scene.CreateRenderSurface(512, 512, true);
            refractRS = Core.Scene.CreateRenderSurface(256, 256, false);
            water.AddFloor(Core.Globals.GetTex("WaterDUDV"), -5000, -5000, 5000, 5000, 30.0f, -50, -50);
            // Water plane is at height 30 facing up; this plane is passed to the reflection and
            // must match the floor height given above.
            waterPlane.Dist = -30;
            waterPlane.Normal = new TV_3DVECTOR(0, 1, 0);
            waterEffect.SetWaterReflection(water, reflectRS, refractRS, 0, waterPlane);
            water.SetPosition(2000, 0, 2000);
        }

        /// <summary>
        /// Loads the three equipment meshes and the actor, places the actor on the terrain at x and
        /// z 1024, starts the idle clip, then binds the meshes to bones; the terrain must already
        /// exist.
        /// </summary>
        private static void InitPlayer()
        {
            weapon = Core.Scene.CreateMeshBuilder();
            weapon.LoadTVM("Models\\w_a\\Guardians_Claymore.TVM", true, true);
            weapon.SetMaterial(Core.Globals.GetMat("Shiny"));
            weapon.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTMAP);

            shield = Core.Scene.CreateMeshBuilder();
            shield.LoadTVM("Models\\w_a\\Guardians_Shield.TVM", true, true);
            shield.SetMaterial(Core.Globals.GetMat("Shiny"));
            shield.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTMAP);
            shield.SetShadowCast(true, true);

            cuirass = Core.Scene.CreateMeshBuilder();
            cuirass.LoadTVM("Models\\w_a\\Iron_Cuirass.TVM", true, true);
            cuirass.SetMaterial(Core.Globals.GetMat("Shiny"));
            cuirass.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTMAP);
            cuirass.SetShadowCast(true, true);

            player = Core.Scene.CreateActor();
            player.LoadTVA("Actors\\Hmale\\hmale.tva", true, false);
            player.SetMaterial(Core.Globals.GetMat("Matte"));
            player.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_AMBIENTANDDYNAMIC);
            player.SetShadowCast(true, true);
            player.SetPosition(1024, terrain.GetHeight(1024, 1024), 1024);
            AnimationState = AnimationStates.Idle;

            // Bone ids come from the loaded actor, so attaching must follow LoadTVA.
            AttachPlayerAssets();
        }

        private static void AttachPlayerAssets()
        {
            // The weapon and cuirass share the upper_torso bone; the shield goes on left_elbow.
            int upperTorso_Id = player.GetBoneID("upper_torso");
            weapon.AttachTo(CONST_TV_NODETYPE.TV_BONE_ATTACHEMENT, player.GetIndex(), upperTorso_Id, false);
            weapon.SetRotation(0, -100, 0);
            weapon.SetPosition(1.0f, -0.65f, 0);

            cuirass.AttachTo(CONST_TV_NODETYPE.TV_BONE_ATTACHEMENT, player.GetIndex(), upperTorso_Id, false, false);
            cuirass.SetRotation(-90, 0, -90);
            cuirass.SetPosition(-1.5f, 0.25f, 0);

            shield.AttachTo(CONST_TV_NODETYPE.TV_BONE_ATTACHEMENT, player.GetIndex(), player.GetBoneID("left_elbow"), false);
            shield.SetRotation(0, 0, 0);
            shield.SetPosition(0.5f, 0, 0.2f);
        }

        /// <summary>
        /// Checks the input.
        /// </summary>
        private static void CheckInput()
        {
            // Keys are polled every frame, so holding a key repeats its action each frame; holding
            // F for 50 frames adds 0.5 to BloomFactor.
            bool shiftPressed = Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_LSHIFT);
            float xChange = 0.0f, zChange = 0.0f;

            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_F))
            {
                // Shift reverses the step for F, H and I; for T it is the other way round, with
                // the plain key lowering the threshold and Shift raising it.
                BloomShader.BloomFactor += (shiftPressed ? -1 : 1) * 0.01f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_T))
            {
                BloomShader.HighPassThreshold += (shiftPressed ? 1 : -1) * 0.01f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_H))
            {
                BloomShader.BloomWidth += (shiftPressed ? -1 : 1) * 0.01f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_I))
            {
                BloomShader.SceneIntensity += (shiftPressed ? -1 : 1) * 0.01f;
            }

            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_B))
            {
                DebugMode = !shiftPressed;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_E))
            {
                BloomEnabled = !shiftPressed;
            }

            // W and S both write zChange, as A and D both write xChange, so when both keys of a
            // pair are held the later check (S or D) wins. Shift doubles the step from 0.5 to 1.0.
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_W))
            {
                zChange = shiftPressed ? 1.0f : 0.5f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_S))
            {
                zChange = shiftPressed ? -1.0f : -0.5f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_A))
            {
                xChange = shiftPressed ? -1.0f : -0.5f;
            }
            if (Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_D))
            {
                xChange = shiftPressed ? 1.0f : 0.5f;
            }
            int mouseX = 0;
            int mouseY = 0;
            int mouseZ = 0;
            bool isButton1Down = false, isButton2Down = false,
                isButton3Down = false, isButton4Down = false;
            Core.Input.GetMouseState(
                ref mouseX, ref mouseY,
                ref isButton1Down, ref isButton2Down, ref isButton3Down,
                ref isButton4Down, ref mouseZ
            );

            // A mouseZ of 100 changes the distance by 2, and a mouseY of 10 adds 5 to the vertical
            // angle.
            cameraDistance += mouseZ / 50.0f;
            cameraAngleX += mouseY / 2.0f;
            cameraAngleY -= mouseX / 2.0f;

            // the animation
            if (xChange != 0.0f || zChange != 0.0f)
            {
                // Any movement with Shift picks Running; the setter restarts a clip only when the
                // state changes.
                AnimationState = (shiftPressed ? AnimationStates.Running : AnimationStates.Walking);
            }
            else
            {
                AnimationState = AnimationStates.Idle;
            }

            // rotate to camera angle
            player.SetRotation(0, cameraAngleY, 0);

            // move
            player.MoveRelative(zChange, 0, xChange);

            // keep the player on the terrain
            TV_3DVECTOR pos = player.GetPosition();
            // After the move, the actor's height is reset to the terrain height at its new x and
            // z.
            player.SetPosition(pos.x, terrain.GetHeight(pos.x, pos.z), pos.z);


            TV_3DVECTOR camPos = Core.Maths.MoveAroundPoint(pos, cameraDistance, cameraAngleY, cameraAngleX);
            // The camera is kept no lower than the terrain under it.
            float camHeight = terrain.GetHeight(camPos.x, camPos.z);

            // Both the camera and the look-at point are raised 4 units above their base heights.
            Core.Scene.GetCamera().SetPosition(camPos.x, Math.Max(camPos.y, camHeight) + 4f, camPos.z);
            Core.Scene.GetCamera().SetLookAt(pos.x, pos.y + 4f, pos.z);


            // Runs every frame: Escape ends the loop, and a close of the window stays in force.
            doLoop = doLoop && !Core.Input.IsKeyPressed(CONST_TV_KEY.TV_KEY_ESCAPE);
        }

        /// <summary>
        /// Sets the state of the animation.
        /// </summary>
        /// <value>The state of the animation.</value>
        private static AnimationStates AnimationState
        {
            // Assigning the state already held does nothing, so CheckInput can assign it every
            // frame without restarting the clip. The frame ranges are 0–100 for idle, 110–149 for
            // walking and 181–215 for running.
            set
            {
                switch (value)
                {
                    case AnimationStates.Idle:
                        if (currentState != AnimationStates.Idle)
                        {
                            player.SetCustomAnimation(000, 100);
                            player.PlayAnimation(0.15f);
                        }
                        break;
                    case AnimationStates.Walking:
                        if (currentState != AnimationStates.Walking)
                        {
                            player.SetCustomAnimation(110, 149);
                            player.PlayAnimation(0.3f);
                        }
                        break;
                    case AnimationStates.Running:
                        if (currentState != AnimationStates.Running)
                        {
                            player.SetCustomAnimation(181, 215);
                            player.PlayAnimation(0.4f);
                        }
                        break;
                }
                // Stored after the switch, so the comparisons above see the previous state.
                currentState = value;
            }
        }

        /// <summary>
        /// Updates the water.
        /// </summary>
        public static void UpdateWater()
        {
            // Both surfaces draw the same objects as the main pass except the water itself, so any
            // object added to MainLoop must also be added here to appear in reflection and
            // refraction.
            reflectRS.StartRender(false);
            Core.Atmosphere.SkySphere_Render();
            terrain.Render();
            house.Render();
            player.Render(true);
            weapon.Render();
            shield.Render();
            cuirass.Render();
            reflectRS.EndRender();

            refractRS.StartRender(false);
            Core.Atmosphere.SkySphere_Render();
            terrain.Render();
            house.Render();
            player.Render(true);
            weapon.Render();
            shield.Render();
            cuirass.Render();
            refractRS.EndRender();
        }

        /// <summary>
        /// Renders some info text on top of everything.
        /// </summary>
        public static void RenderText()
        {
            Core.Text.Action_BeginText();

            // Rows start at y 30 and step down by 16 pixels.
            Core.Text.TextureFont_DrawText(string.Format("Bloom Enabled : {0} (e/E To Change)", BloomEnabled), 8.0f, 30.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            // The R format prints the float's round-trip digits, so values reached by repeated
            // 0.01 steps can show long fractions.
            Core.Text.TextureFont_DrawText(string.Format("Bloom Factor : {0:R} (f/F To Change)", BloomShader.BloomFactor), 8.0f, 46.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            Core.Text.TextureFont_DrawText(string.Format("High-pass Threshold : {0:R} (t/T To Change)", BloomShader.HighPassThreshold), 8.0f, 62.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            Core.Text.TextureFont_DrawText(string.Format("Scene Intensity : {0:R} (i/I To Change)", BloomShader.SceneIntensity), 8.0f, 78.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            Core.Text.TextureFont_DrawText(string.Format("Bloom Width : {0:R} (h/H To Change)", BloomShader.BloomWidth), 8.0f, 94.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            Core.Text.TextureFont_DrawText(string.Format("Debug Mode : {0} (b/B To Change)", DebugMode), 8.0f, 110.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));
            // Fraction of texture memory in use: used 64 and free 192 give 64 / 256 = 0.25, which
            // the P format shows as 25 percent; the float cast keeps the fraction.
            Core.Text.TextureFont_DrawText(string.Format("Memory Consumption : {0:P}", ((float)Core.TextureFactory.GetUsedTextureMemory() / (Core.TextureFactory.GetUsedTextureMemory() + Core.TextureFactory.GetFreeTextureMemory()))), 8.0f, 126.0f, Core.Globals.RGBA(0.8f, 0.8f, 1.0f, 1.0f));

            Core.Text.Action_EndText();
        }
    }
}
