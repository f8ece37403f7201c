// A plain stand-in for the MTV3D65 engine library, which no registry serves: it is not the
// engine. Its 2D drawing puts text and the outlines of textured rectangles on the frame.
using System.Drawing;

namespace MTV3D65
{
    public class TVScreen2DImmediate
    {
        public void Settings_SetTextureFilter(CONST_TV_TEXTUREFILTER filter)
        {
        }

        public void Settings_SetAlphaBlending(bool enable, CONST_TV_BLENDINGMODE mode)
        {
        }

        public void Action_Begin2D()
        {
        }

        public void Action_End2D()
        {
        }

        /// <summary>
        /// Draws the outline of the rectangle the texture would fill, unless a render surface is
        /// the target.
        /// </summary>
        public void Draw_Texture(int texture, float x1, float y1, float x2, float y2)
        {
            if (EngineState.RenderingToSurface)
            {
                return;
            }
            using (Graphics g = EngineState.BeginDrawing())
            {
                g.DrawRectangle(Pens.White, x1, y1, x2 - x1, y2 - y1);
            }
        }

        public void Draw_FullscreenQuadWithShader(TVShader shader, float u1, float v1, float u2, float v2, int texture = 0)
        {
        }
    }

    public class TVScreen2DText
    {
        public int TextureFont_Create(string name, string family, int size, bool bold, bool underline, bool italic, bool international)
        {
            FontStyle style = (bold ? FontStyle.Bold : FontStyle.Regular)
                | (underline ? FontStyle.Underline : FontStyle.Regular)
                | (italic ? FontStyle.Italic : FontStyle.Regular);
            EngineState.Font = new Font(family, size, style);
            return ++EngineState.LastId;
        }

        public void Action_BeginText()
        {
        }

        public void Action_EndText()
        {
        }

        /// <summary>
        /// Draws the text with the font last created, in the colour given.
        /// </summary>
        public void TextureFont_DrawText(string text, float x, float y, int color)
        {
            using (Graphics g = EngineState.BeginDrawing())
            using (Brush brush = new SolidBrush(Color.FromArgb(color)))
            {
                g.DrawString(text, EngineState.Font, brush, x, y);
            }
        }
    }
}
