// A plain stand-in for the MTV3D65 engine library, which no registry serves: it is not the
// engine. Its scene objects load their files and keep what they are given, but draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace MTV3D65
{
    public class TVScene
    {
        private TVCamera camera = new TVCamera();

        public TVCamera GetCamera()
        {
            return camera;
        }

        public TVLandscape CreateLandscape(string name)
        {
            return new TVLandscape();
        }

        public TVMesh CreateMeshBuilder()
        {
            return new TVMesh();
        }

        public TVActor CreateActor()
        {
            return new TVActor();
        }

        public TVRenderSurface CreateRenderSurface(int width, int height, bool depthBuffer)
        {
            // The depth buffer flag is ignored here and the scale is 1, whereas the engine creates
            // the surface with or without depth as asked.
            return new TVRenderSurface(width, height, 1.0f);
        }

        /// <summary>
        /// A width and height of -1 take the viewport's size times the scale.
        /// </summary>
        public TVRenderSurface CreateRenderSurfaceEx(int width, int height, CONST_TV_RENDERSURFACEFORMAT format, bool depthBuffer, bool alpha, float scale = 1.0f)
        {
            return new TVRenderSurface(width, height, scale);
        }

        public TVShader CreateShader(string name)
        {
            EngineState.Log("Created shader {0}", name);
            return new TVShader(name);
        }

        /// <summary>
        /// These shadow and texture settings do nothing here, while the engine applies them to
        /// later rendering.
        /// </summary>
        public void FinalizeShadows()
        {
        }

        public void SetShadowParameters(int color, bool useAlpha)
        {
        }

        public void SetAutoTransColor(int color)
        {
        }

        public void SetTextureFilter(CONST_TV_TEXTUREFILTER filter)
        {
        }
    }

    public class TVCamera
    {
        /// <summary>
        /// The camera keeps nothing here, so no view follows from these calls, unlike the engine's
        /// camera.
        /// </summary>
        public void SetViewFrustum(float fieldOfView, float farPlane, float nearPlane)
        {
        }

        public void SetPosition(float x, float y, float z)
        {
        }

        public void SetLookAt(float x, float y, float z)
        {
        }
    }

    /// <summary>
    /// What meshes and actors share: a placed, turned and lit node that can hang on another.
    /// </summary>
    public abstract class TVNode
    {
        protected TV_3DVECTOR position, rotation;
        protected int material;
        protected CONST_TV_LIGHTINGMODE lightingMode;
        protected bool castsShadow;

        public void SetPosition(float x, float y, float z)
        {
            position = new TV_3DVECTOR(x, y, z);
        }

        public TV_3DVECTOR GetPosition()
        {
            return position;
        }

        public void SetRotation(float x, float y, float z)
        {
            rotation = new TV_3DVECTOR(x, y, z);
        }

        public void SetMaterial(int material)
        {
            this.material = material;
        }

        public void SetLightingMode(CONST_TV_LIGHTINGMODE mode)
        {
            lightingMode = mode;
        }

        public void SetShadowCast(bool enable, bool additive)
        {
            castsShadow = enable;
        }
    }

    public class TVMesh : TVNode
    {
        private CONST_TV_NODETYPE attachedAs;
        private int attachedToObject = -1, attachedToSub = -1;

        public void LoadTVM(string path, bool loadTextures, bool loadMaterials)
        {
            EngineState.Load("mesh", path);
        }

        public void AddFloor(int texture, float x1, float z1, float x2, float z2, float altitude, float tileU, float tileV)
        {
        }

        /// <summary>
        /// Only the attachment is recorded; the mesh does not follow the bone here as it does in
        /// the engine.
        /// </summary>
        public void AttachTo(CONST_TV_NODETYPE type, int objectIndex, int subIndex, bool keepMatrix, bool removeScale = false)
        {
            attachedAs = type;
            attachedToObject = objectIndex;
            attachedToSub = subIndex;
        }

        public void Render()
        {
        }
    }

    public class TVActor : TVNode
    {
        private int index = ++EngineState.LastId;
        private List<string> bones = new List<string>();
        private int animationStart, animationEnd;
        private float animationSpeed;

        public void LoadTVA(string path, bool loadTextures, bool loadMaterials)
        {
            EngineState.Load("actor", path);
        }

        public int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// Any name gets an id here, with unknown names added, whereas the engine looks the name up
        /// in the actor's skeleton.
        /// </summary>
        public int GetBoneID(string name)
        {
            if (!bones.Contains(name))
            {
                bones.Add(name);
            }
            return bones.IndexOf(name);
        }

        public void SetCustomAnimation(int startFrame, int endFrame)
        {
            animationStart = startFrame;
            animationEnd = endFrame;
        }

        public void PlayAnimation(float speed)
        {
            animationSpeed = speed;
        }

        /// <summary>
        /// Moves along the heading that the rotation about y gives: front along it, right across it.
        /// </summary>
        public void MoveRelative(float front, float up, float right)
        {
            double heading = EngineState.ToRadians(rotation.y);
            float sin = (float)Math.Sin(heading), cos = (float)Math.Cos(heading);
            position = new TV_3DVECTOR(
                position.x + front * sin + right * cos,
                position.y + up,
                position.z + front * cos - right * sin);
        }

        public void Render(bool updateAnimation)
        {
        }
    }

    public class TVLandscape
    {
        public void GenerateTerrain(string heightMap, CONST_TV_LANDSCAPE_PRECISION precision, int width, int height, float x, float y, float z, bool smooth)
        {
            EngineState.Load("height map", heightMap);
        }

        public void ExpandTexture(int texture, int x, int y, int width, int height)
        {
        }

        public void SetDetailTexture(int texture)
        {
        }

        public void SetDetailTextureScale(float u, float v)
        {
        }

        public void SetCustomLightmap(int texture)
        {
        }

        public void EnableLOD(bool enable, float distance, CONST_TV_LANDSCAPE_PRECISION precision, float step)
        {
        }

        /// <summary>
        /// A flat island, as the blank height map gives.
        /// </summary>
        public float GetHeight(float x, float z)
        {
            // Always 0 here, whereas the engine gives the terrain's height at that point.
            return 0.0f;
        }

        public void Render()
        {
        }
    }

    public class TVRenderSurface
    {
        private int texture;

        internal TVRenderSurface(int width, int height, float scale)
        {
            if (width < 0 || height < 0)
            {
                width = (int)(EngineState.Window.ClientSize.Width * scale);
                height = (int)(EngineState.Window.ClientSize.Height * scale);
            }
            texture = EngineState.CreateTexture(null, width, height);
        }

        public int GetTexture()
        {
            return texture;
        }

        /// <summary>
        /// While a surface is the target, 2D drawing goes to it and not to the screen.
        /// </summary>
        public void StartRender(bool clear = true)
        {
            // The clear flag is ignored and nothing is cleared, unlike the engine.
            EngineState.RenderingToSurface = true;
        }

        public void EndRender()
        {
            EngineState.RenderingToSurface = false;
        }

        public void BltFromMainBuffer()
        {
        }

        public void BltFromRenderSurface(TVRenderSurface source)
        {
        }
    }

    /// <summary>
    /// Keeps its effect text; a parameter set by a name that the text does not declare is logged
    /// as an error, as an effect framework reports an unknown parameter.
    /// </summary>
    public class TVShader
    {
        private string name;
        private string code = "";

        internal TVShader(string name)
        {
            this.name = name;
        }

        public void CreateFromEffectFile(string path)
        {
            string fullPath = EngineState.Load("effect", path);
            if (fullPath != null)
            {
                CreateFromEffectString(File.ReadAllText(fullPath));
            }
        }

        public void CreateFromEffectString(string code)
        {
            this.code = code;
            EngineState.Log("Loaded effect text of shader {0}", name);
        }

        private void CheckDeclared(string parameter)
        {
            // A global declaration: a type, the name, then an array size, a value, a semantic or
            // annotations.
            string declaration = @"(?m)^\s*(\w+\s+)+" + Regex.Escape(parameter) + @"\s*(\[[^\]]*\])?\s*[=;:<]";
            if (!Regex.IsMatch(code, declaration))
            {
                EngineState.Log("Error: shader {0} declares no parameter {1}", name, parameter);
            }
        }

        public void SetEffectParamFloat(string parameter, float value)
        {
            // The value is dropped here; the engine hands it to the effect.
            CheckDeclared(parameter);
        }

        public void SetEffectParamVector2(string parameter, TV_2DVECTOR value)
        {
            CheckDeclared(parameter);
        }

        public void SetEffectParamVector3(string parameter, TV_3DVECTOR value)
        {
            CheckDeclared(parameter);
        }

        public void SetEffectParamVector4(string parameter, TV_4DVECTOR value)
        {
            CheckDeclared(parameter);
        }

        public void SetEffectParamVectorArray2(string parameter, TV_2DVECTOR[] values, int count)
        {
            CheckDeclared(parameter);
        }

        public void SetEffectParamTexture(string parameter, int texture)
        {
            CheckDeclared(parameter);
        }

        public void SetPassEnable(int pass, bool enable)
        {
        }
    }

    public class TVGraphicEffect
    {
        public void SetWaterReflection(TVMesh water, TVRenderSurface reflection, TVRenderSurface refraction, int mode, TV_PLANE plane)
        {
        }
    }
}
