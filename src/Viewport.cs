using System.Windows.Forms;

namespace Bloom
{
    /// <summary>
    /// The window that the engine renders into in windowed mode.
    /// </summary>
    public partial class Viewport : Form
    {
        public Viewport()
        {
            InitializeComponent();
        }
    }
}
