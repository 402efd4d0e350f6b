using System.Drawing;
using System.Windows.Forms;

namespace CoverResizer
{
	/// <summary>
	/// Small window that ImagePanel shows at the given location while its pictures load.
	/// </summary>
	public class ProgressForm : Form
	{
		public ProgressForm(Point location)
		{
			this.StartPosition = FormStartPosition.Manual;
			this.Location = location;
			this.ClientSize = new Size(240, 60);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.Text = "CoverResizer";

			Label message = new Label();
			message.Text = "Loading pictures...";
			message.TextAlign = ContentAlignment.MiddleCenter;
			message.Dock = DockStyle.Fill;
			this.Controls.Add(message);
		}
	}
}
