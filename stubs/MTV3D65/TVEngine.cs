// A plain stand-in for the MTV3D65 engine library, which no registry serves: it is not the
// engine. It draws no 3D and compiles no effect; it keeps a log, loads files from the search
// directory, counts texture memory and puts a black frame with text and outlines in the window.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MTV3D65
{
    /// <summary>
    /// The state that the stand-in's objects share, as the engine's objects share one device.
    /// </summary>
    internal static class EngineState
    {
        public const long TextureMemoryBudget = 256L * 1024 * 1024;

        public static string LogPath;
        public static List<string> PendingLog = new List<string>();
        public static string SearchDirectory = "";
        public static CONST_TV_ANGLE AngleSystem = CONST_TV_ANGLE.TV_ANGLE_DEGREE;
        public static Control Window;
        public static Bitmap Frame;
        public static bool RenderingToSurface;
        public static Font Font;
        public static bool ShowFps;
        public static int FramesThisSecond, FramesPerSecond;
        public static Stopwatch FpsClock = Stopwatch.StartNew();
        public static Dictionary<string, int> Textures = new Dictionary<string, int>();
        public static Dictionary<string, int> Materials = new Dictionary<string, int>();
        public static int LastId;
        public static long UsedTextureMemory;

        public static void Reset()
        {
            LogPath = null;
            PendingLog.Clear();
            Textures.Clear();
            Materials.Clear();
            UsedTextureMemory = 0;
            RenderingToSurface = false;
        }

        /// <summary>
        /// Writes a line to the debug file; lines written before the file is set wait for it.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            string line = string.Format(format, args);
            if (LogPath == null)
            {
                PendingLog.Add(line);
            }
            else
            {
                File.AppendAllText(LogPath, line + Environment.NewLine);
            }
        }

        /// <summary>
        /// Resolves a media path against the search directory and logs whether it is there.
        /// </summary>
        /// <returns>The full path, or null when the file is not found.</returns>
        public static string Load(string kind, string path)
        {
            string fullPath = Path.IsPathRooted(path) ? path : SearchDirectory + path;
            if (!File.Exists(fullPath))
            {
                Log("Not found: {0} {1}", kind, fullPath);
                return null;
            }
            Log("Loaded {0} {1}", kind, fullPath);
            return fullPath;
        }

        public static int CreateTexture(string name, int width, int height)
        {
            LastId++;
            UsedTextureMemory += (long)width * height * 4;
            if (name != null)
            {
                Textures[name] = LastId;
            }
            return LastId;
        }

        public static float ToRadians(float angle)
        {
            return AngleSystem == CONST_TV_ANGLE.TV_ANGLE_DEGREE ? angle * (float)Math.PI / 180.0f : angle;
        }

        /// <summary>
        /// The frame being drawn, as large as the window's client area.
        /// </summary>
        public static Graphics BeginDrawing()
        {
            Size size = Window.ClientSize;
            if (Frame == null || Frame.Size != size)
            {
                Frame = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            }
            return Graphics.FromImage(Frame);
        }
    }

    public class TVEngine
    {
        public TVEngine()
        {
            EngineState.Reset();
        }

        /// <summary>
        /// The engine's licence check. No licence server can be reached, so every key is refused.
        /// </summary>
        public void SetBetaKey(string user, string key)
        {
            EngineState.Log("Licence: the key of user '{0}' is refused; frames show 'Unlicensed'", user);
        }

        public void SetDebugMode(bool enable)
        {
        }

        public void SetDebugFile(string path)
        {
            EngineState.LogPath = path;
            File.WriteAllLines(path, EngineState.PendingLog.ToArray());
            EngineState.PendingLog.Clear();
        }

        public void Init3DWindowed(IntPtr handle, bool useTnL)
        {
            Start(Control.FromHandle(handle), "windowed");
        }

        /// <summary>
        /// Here bpp, useTnL, vsync, depthBuffer and gamma are ignored, and a borderless window of
        /// that client size is opened at the screen's top left. The engine instead switches the
        /// display to a fullscreen mode.
        /// </summary>
        public void Init3DFullscreen(int width, int height, int bpp, bool useTnL, bool vsync, CONST_TV_DEPTHBUFFERFORMAT depthBuffer, float gamma)
        {
            Form window = new Form();
            window.Text = "Bloom";
            window.FormBorderStyle = FormBorderStyle.None;
            window.StartPosition = FormStartPosition.Manual;
            window.Location = new Point(0, 0);
            window.ClientSize = new Size(width, height);
            window.Show();
            Start(window, "fullscreen");
        }

        private void Start(Control window, string mode)
        {
            EngineState.Window = window;
            EngineState.Log("Engine started ({0}, {1}x{2}): a plain stand-in, no 3D drawing",
                mode, window.ClientSize.Width, window.ClientSize.Height);
        }

        public void SetAngleSystem(CONST_TV_ANGLE angleSystem)
        {
            EngineState.AngleSystem = angleSystem;
        }

        public void SetSearchDirectory(string path)
        {
            EngineState.SearchDirectory = path;
        }

        public void DisplayFPS(bool enable)
        {
            EngineState.ShowFps = enable;
        }

        /// <summary>
        /// Has no effect in this stub, whereas the engine applies vsync to its device.
        /// </summary>
        public void SetVSync(bool enable)
        {
        }

        /// <summary>
        /// Antialiasing is ignored here, unlike the engine.
        /// </summary>
        public void SetAntialiasing(bool enable, CONST_TV_MULTISAMPLE_TYPE type)
        {
        }

        public void SetFPUPrecision(bool enable)
        {
        }

        public TVViewport GetViewport()
        {
            return new TVViewport();
        }

        /// <summary>
        /// Only fills the stub's bitmap with black. No 3D render target is cleared.
        /// </summary>
        public void Clear()
        {
            using (Graphics g = EngineState.BeginDrawing())
            {
                g.Clear(Color.Black);
            }
        }

        /// <summary>
        /// Puts the frame in the window, with the frame rate top left and the licence state in the
        /// bottom right corner.
        /// </summary>
        public void RenderToScreen()
        {
            EngineState.FramesThisSecond++;
            if (EngineState.FpsClock.ElapsedMilliseconds >= 1000)
            {
                EngineState.FramesPerSecond = EngineState.FramesThisSecond;
                EngineState.FramesThisSecond = 0;
                EngineState.FpsClock.Reset();
                EngineState.FpsClock.Start();
            }
            if (EngineState.Window.IsDisposed)
            {
                return;
            }
            using (Graphics g = EngineState.BeginDrawing())
            {
                if (EngineState.ShowFps)
                {
                    g.DrawString("FPS: " + EngineState.FramesPerSecond, SystemFonts.DefaultFont, Brushes.Yellow, 8, 8);
                }
                SizeF size = g.MeasureString("Unlicensed", SystemFonts.DefaultFont);
                g.DrawString("Unlicensed", SystemFonts.DefaultFont, Brushes.Red,
                    EngineState.Frame.Width - size.Width - 4, EngineState.Frame.Height - size.Height - 4);
            }
            using (Graphics g = EngineState.Window.CreateGraphics())
            {
                g.DrawImageUnscaled(EngineState.Frame, 0, 0);
            }
        }
    }

    public class TVViewport
    {
        public void SetAutoResize(bool enable)
        {
        }

        public int GetWidth()
        {
            return EngineState.Window.ClientSize.Width;
        }

        public int GetHeight()
        {
            return EngineState.Window.ClientSize.Height;
        }
    }

    public class TVGlobals
    {
        /// <summary>
        /// The texture of that name, or 0 when none was loaded under it.
        /// </summary>
        public int GetTex(string name)
        {
            int texture;
            EngineState.Textures.TryGetValue(name, out texture);
            return texture;
        }

        public int GetMat(string name)
        {
            return EngineState.Materials[name];
        }

        public int RGBA(float r, float g, float b, float a)
        {
            return Color.FromArgb((int)(a * 255), (int)(r * 255), (int)(g * 255), (int)(b * 255)).ToArgb();
        }
    }

    public class TVMaterialFactory
    {
        public int CreateMaterial(string name)
        {
            EngineState.LastId++;
            EngineState.Materials[name] = EngineState.LastId;
            return EngineState.LastId;
        }

        public void SetAmbient(int material, float r, float g, float b, float a)
        {
        }

        public void SetDiffuse(int material, float r, float g, float b, float a)
        {
        }

        public void SetSpecular(int material, float r, float g, float b, float a)
        {
        }

        public void SetEmissive(int material, float r, float g, float b, float a)
        {
        }

        public void SetOpacity(int material, float opacity)
        {
        }

        public void SetPower(int material, float power)
        {
        }
    }

    public class TVTextureFactory
    {
        public void SetTextureMode(CONST_TV_TEXTUREMODE mode)
        {
        }

        public int LoadTexture(string path, string name)
        {
            return LoadDUDVTexture(path, name, -1, -1, 0.0f, false);
        }

        /// <summary>
        /// Loads a DDS texture; a width or height of -1 takes the one in the file's header.
        /// </summary>
        public int LoadDUDVTexture(string path, string name, int width, int height, float scale, bool alpha)
        {
            string fullPath = EngineState.Load("texture", path);
            if (fullPath == null)
            {
                return 0;
            }
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fullPath)))
            {
                // Only the DDS header is read. The magic and two header fields take 12 bytes, then
                // come the height and the width. No pixel data is loaded, unlike the engine.
                reader.ReadBytes(12);
                int fileHeight = reader.ReadInt32();
                int fileWidth = reader.ReadInt32();
                return EngineState.CreateTexture(name, width < 0 ? fileWidth : width, height < 0 ? fileHeight : height);
            }
        }

        public int GetUsedTextureMemory()
        {
            return (int)EngineState.UsedTextureMemory;
        }

        /// <summary>
        /// Computed from a fixed 256 MiB budget instead of the device. Each texture costs width ×
        /// height × 4 bytes, so a 512×512 texture takes 1,048,576 of it.
        /// </summary>
        public int GetFreeTextureMemory()
        {
            return (int)(EngineState.TextureMemoryBudget - EngineState.UsedTextureMemory);
        }
    }

    public class TVLightEngine
    {
        /// <summary>
        /// Lights are only numbered here; none affects any drawing.
        /// </summary>
        public int CreateLight(ref TV_LIGHT light, string name)
        {
            return ++EngineState.LastId;
        }

        public void EnableLight(int light, bool enable)
        {
        }

        public void SetLightProperties(int light, bool specular, bool shadows, bool managed)
        {
        }

        public void SetGlobalAmbient(float r, float g, float b)
        {
        }

        public void SetSpecularLighting(bool enable)
        {
        }
    }

    public class TVAtmosphere
    {
        public void SkySphere_Enable(bool enable)
        {
        }

        public void SkySphere_SetTexture(int texture)
        {
        }

        public void SkySphere_SetRadius(float radius)
        {
        }

        public void SkySphere_SetRotation(float x, float y, float z)
        {
        }

        public void SkySphere_Render()
        {
        }
    }

    public class TVMathLibrary
    {
        /// <summary>
        /// The point at that distance from the centre, turned by angleY about the vertical axis and
        /// pitched by angleX; angle 0 looks along +z.
        /// </summary>
        public TV_3DVECTOR MoveAroundPoint(TV_3DVECTOR center, float distance, float angleY, float angleX)
        {
            double yaw = EngineState.ToRadians(angleY), pitch = EngineState.ToRadians(angleX);
            return new TV_3DVECTOR(
                center.x + (float)(distance * Math.Cos(pitch) * Math.Sin(yaw)),
                center.y + (float)(distance * Math.Sin(pitch)),
                center.z + (float)(distance * Math.Cos(pitch) * Math.Cos(yaw)));
        }
    }
}
