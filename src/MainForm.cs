using System;
using System.Drawing;
using System.Windows.Forms;

namespace CoverResizer
{
	/// <summary>
	/// The main window: a menu for every job, the ImagePanel under it and the print size under
	/// the panel.
	/// </summary>
	public class MainForm : Form
	{
		// A CD front cover (120 x 120 mm) and back inlay (151 x 118 mm) in 1/96 inch, the unit
		// that the print classes take.
		private const int CDFrontWidth = 454;
		private const int CDFrontHeight = 454;
		private const int CDBackWidth = 571;
		private const int CDBackHeight = 446;

		private ImagePanel panel;
		private ToolStripMenuItem editMenu;
		private ToolStripMenuItem printMenu;
		private NumericUpDown widthInput;
		private NumericUpDown heightInput;

		public MainForm()
		{
			this.Text = "CoverResizer";
			this.ClientSize = new Size(622, 520);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem fileMenu = new ToolStripMenuItem("File");
			fileMenu.DropDownItems.Add("Open pictures...", null, new EventHandler(this.Open_Click));
			this.editMenu = new ToolStripMenuItem("Edit");
			this.editMenu.DropDownItems.Add("Select all", null, new EventHandler(this.SelectAll_Click));
			this.editMenu.DropDownItems.Add("Unselect all", null, new EventHandler(this.UnselectAll_Click));
			this.editMenu.DropDownItems.Add("Rotate", null, new EventHandler(this.Rotate_Click));
			this.printMenu = new ToolStripMenuItem("Print");
			this.printMenu.DropDownItems.Add("Original size...", null, new EventHandler(this.PrintOriginal_Click));
			this.printMenu.DropDownItems.Add("Specified size...", null, new EventHandler(this.PrintSpecified_Click));
			this.printMenu.DropDownItems.Add("Turned...", null, new EventHandler(this.PrintTurned_Click));
			this.printMenu.DropDownItems.Add("CD cover...", null, new EventHandler(this.PrintCD_Click));
			// Nothing to work on until pictures are opened.
			this.editMenu.Enabled = false;
			this.printMenu.Enabled = false;
			menu.Items.AddRange(new ToolStripItem[] {fileMenu, this.editMenu, this.printMenu});
			this.MainMenuStrip = menu;
			this.Controls.Add(menu);

			// Width and height for the specified and turned prints, in 1/96 inch.
			this.widthInput = this.AddSizeInput("Width", 11, 300);
			this.heightInput = this.AddSizeInput("Height", 191, 400);
		}

		private NumericUpDown AddSizeInput(string name, int x, int value)
		{
			Label label = new Label();
			label.Text = name;
			label.Location = new Point(x, 492);
			label.Width = 50;
			this.Controls.Add(label);

			NumericUpDown input = new NumericUpDown();
			input.Location = new Point(x + 55, 490);
			input.Width = 100;
			input.Minimum = 1;
			input.Maximum = 1050;
			input.Value = value;
			this.Controls.Add(input);
			return input;
		}

		/// <summary>
		/// The first call creates the panel; later calls add the files to the shown panel.
		/// </summary>
		internal void OpenPictures(string[] files)
		{
			if (this.panel == null)
			{
				this.panel = new ImagePanel(files, this.Location);
				this.Controls.Add(this.panel);
				this.editMenu.Enabled = true;
				this.printMenu.Enabled = true;
			}
			else
			{
				this.panel.SetPictureItems(files);
				this.panel.DrawPictures(this.panel.SelectedPics);
			}
		}

		private void Open_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Multiselect = true;
			dialog.Filter = "Image files|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff";
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				this.OpenPictures(dialog.FileNames);
			}
		}

		private void SelectAll_Click(object sender, EventArgs e)
		{
			this.panel.SelectAll();
		}

		private void UnselectAll_Click(object sender, EventArgs e)
		{
			this.panel.UnselectAll();
		}

		private void Rotate_Click(object sender, EventArgs e)
		{
			this.panel.RotateChecked();
		}

		private void PrintOriginal_Click(object sender, EventArgs e)
		{
			this.RunJob(delegate { new PrintOriginal(this.panel.GetCheckedImages(), this.panel.Chk); });
		}

		private void PrintSpecified_Click(object sender, EventArgs e)
		{
			this.RunJob(delegate { new PrintSpecified(this.panel.GetCheckedImages(), this.panel.Chk, (int)this.widthInput.Value, (int)this.heightInput.Value); });
		}

		private void PrintTurned_Click(object sender, EventArgs e)
		{
			this.RunJob(delegate { new Print(this.panel.GetCheckedImages(), this.panel.Chk, (int)this.widthInput.Value, (int)this.heightInput.Value); });
		}

		private void PrintCD_Click(object sender, EventArgs e)
		{
			this.RunJob(delegate { new PrintCD(this.panel.GetCheckedImages(), this.panel.Chk, CDFrontWidth, CDFrontHeight, CDBackWidth, CDBackHeight); });
		}

		/// <summary>
		/// Shows the message of what a job throws, such as "No items selected", instead of ending
		/// the program.
		/// </summary>
		private void RunJob(MethodInvoker job)
		{
			try
			{
				job();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, this.Text);
			}
		}
	}
}
