// A plain stand-in for the MTV3D65 engine library, which no registry serves: it is not the
// engine. This file holds the vectors, structs and enums that the program uses.
using System.Windows.Forms;

namespace MTV3D65
{
    public struct TV_2DVECTOR
    {
        public float x, y;

        public TV_2DVECTOR(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static TV_2DVECTOR operator *(TV_2DVECTOR v, float f)
        {
            return new TV_2DVECTOR(v.x * f, v.y * f);
        }

        public static TV_2DVECTOR operator /(TV_2DVECTOR v, float f)
        {
            return new TV_2DVECTOR(v.x / f, v.y / f);
        }
    }

    public struct TV_3DVECTOR
    {
        public float x, y, z;

        public TV_3DVECTOR(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct TV_4DVECTOR
    {
        public float x, y, z, w;

        public TV_4DVECTOR(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct TV_COLOR
    {
        public float r, g, b, a;

        public TV_COLOR(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct TV_PLANE
    {
        public TV_3DVECTOR Normal;
        public float Dist;
    }

    public struct TV_LIGHT
    {
        public CONST_TV_LIGHTTYPE type;
        public TV_3DVECTOR direction;
        public TV_COLOR diffuse;
        public float range;
        public TV_3DVECTOR attenuation;
    }

    public enum CONST_TV_ANGLE { TV_ANGLE_RADIAN, TV_ANGLE_DEGREE }

    /// <summary>
    /// Each enum defines only the members the program uses; the engine's lists are longer.
    /// </summary>
    public enum CONST_TV_BLENDINGMODE { TV_BLEND_NO }

    public enum CONST_TV_DEPTHBUFFERFORMAT { TV_DEPTHBUFFER_BESTBUFFER }

    /// <summary>
    /// The stand-in numbers its keys as Windows Forms does, so the window's key events map to them.
    /// </summary>
    public enum CONST_TV_KEY
    {
        TV_KEY_ESCAPE = Keys.Escape,
        TV_KEY_LSHIFT = Keys.ShiftKey,
        TV_KEY_A = Keys.A,
        TV_KEY_B = Keys.B,
        TV_KEY_D = Keys.D,
        TV_KEY_E = Keys.E,
        TV_KEY_F = Keys.F,
        TV_KEY_H = Keys.H,
        TV_KEY_I = Keys.I,
        TV_KEY_S = Keys.S,
        TV_KEY_T = Keys.T,
        TV_KEY_W = Keys.W
    }

    public enum CONST_TV_LANDSCAPE_PRECISION { TV_PRECISION_NORMAL, TV_PRECISION_ULTRA }

    public enum CONST_TV_LIGHTINGMODE { TV_LIGHTMAP, TV_AMBIENTANDDYNAMIC }

    public enum CONST_TV_LIGHTTYPE { TV_LIGHT_DIRECTIONAL }

    public enum CONST_TV_MULTISAMPLE_TYPE
    {
        TV_MULTISAMPLE_2_SAMPLES = 2,
        TV_MULTISAMPLE_4_SAMPLES = 4,
        TV_MULTISAMPLE_6_SAMPLES = 6,
        TV_MULTISAMPLE_8_SAMPLES = 8
    }

    public enum CONST_TV_NODETYPE { TV_BONE_ATTACHEMENT }

    public enum CONST_TV_RENDERSURFACEFORMAT { TV_RENDERSURFACE_A8R8G8B8 }

    public enum CONST_TV_TEXTUREFILTER { TV_FILTER_BILINEAR, TV_FILTER_ANISOTROPIC }

    public enum CONST_TV_TEXTUREMODE { TV_TEXTUREMODE_BETTER }
}
