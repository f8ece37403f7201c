// A plain stand-in for the MTV3D65 engine library, which no registry serves: it is not the
// engine. Its input listens to the render window's key and mouse events.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MTV3D65
{
    public class TVInputEngine
    {
        private List<Keys> heldKeys = new List<Keys>();
        private Point lastMouse;
        private bool mouseSeen;
        private int mouseX, mouseY, mouseZ;
        private MouseButtons buttons;

        public void Initialize(bool keyboard, bool mouse)
        {
            Control window = EngineState.Window;
            if (keyboard)
            {
                window.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (!heldKeys.Contains(e.KeyCode))
                    {
                        heldKeys.Add(e.KeyCode);
                    }
                };
                window.KeyUp += delegate(object sender, KeyEventArgs e)
                {
                    heldKeys.Remove(e.KeyCode);
                };
            }
            if (mouse)
            {
                window.MouseMove += delegate(object sender, MouseEventArgs e)
                {
                    if (mouseSeen)
                    {
                        mouseX += e.X - lastMouse.X;
                        mouseY += e.Y - lastMouse.Y;
                    }
                    lastMouse = e.Location;
                    mouseSeen = true;
                };
                window.MouseWheel += delegate(object sender, MouseEventArgs e)
                {
                    mouseZ += e.Delta;
                };
                window.MouseDown += delegate(object sender, MouseEventArgs e)
                {
                    buttons |= e.Button;
                };
                window.MouseUp += delegate(object sender, MouseEventArgs e)
                {
                    buttons &= ~e.Button;
                };
            }
        }

        /// <summary>
        /// True while the key is held down in the render window.
        /// </summary>
        public bool IsKeyPressed(CONST_TV_KEY key)
        {
            return heldKeys.Contains((Keys)key);
        }

        /// <summary>
        /// Gives the movement and wheel turn since the last call, and the buttons held.
        /// </summary>
        public void GetMouseState(ref int x, ref int y, ref bool button1, ref bool button2, ref bool button3, ref bool button4, ref int z)
        {
            x = mouseX;
            y = mouseY;
            z = mouseZ;
            mouseX = mouseY = mouseZ = 0;
            button1 = (buttons & MouseButtons.Left) != 0;
            button2 = (buttons & MouseButtons.Right) != 0;
            button3 = (buttons & MouseButtons.Middle) != 0;
            button4 = (buttons & MouseButtons.XButton1) != 0;
        }
    }
}
