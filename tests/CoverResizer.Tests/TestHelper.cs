using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one display, one printer and the PDF folder: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoverResizer.Tests
{
	/// <summary>
	/// Makes the pictures the tests need, opens them in a shown main window, answers modal
	/// dialogs and counts the pages of what the printer writes.
	/// </summary>
	static class TestHelper
	{
		private static readonly string pictureFolder = Path.Combine(Path.GetTempPath(), "CoverResizer.Tests");

		/// <summary>
		/// A PNG whose top half is one colour and bottom half another, so a turn can be seen.
		/// </summary>
		public static string Picture(int width, int height, Color top, Color bottom)
		{
			Directory.CreateDirectory(pictureFolder);
			string path = Path.Combine(pictureFolder, Guid.NewGuid().ToString("N") + ".png");
			using (Bitmap bitmap = new Bitmap(width, height))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.FillRectangle(new SolidBrush(top), 0, 0, width, height / 2);
				graphics.FillRectangle(new SolidBrush(bottom), 0, height / 2, width, height - height / 2);
				bitmap.Save(path, ImageFormat.Png);
			}
			return path;
		}

		/// <summary>
		/// Shows the main window and opens the pictures in it, as its Open menu does.
		/// </summary>
		public static ImagePanel Open(MainForm form, params string[] pictures)
		{
			form.Show();
			form.OpenPictures(pictures);
			Application.DoEvents();
			return form.Controls.OfType<ImagePanel>().Single();
		}

		public static PictureBox[] Boxes(ImagePanel panel)
		{
			return panel.Controls.OfType<PictureBox>().ToArray();
		}

		public static void ClickMenu(MainForm form, string menu, string item)
		{
			ToolStripMenuItem top = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menu);
			top.DropDownItems.OfType<ToolStripMenuItem>().Single(m => m.Text == item).PerformClick();
		}

		/// <summary>
		/// Clicks the AcceptButton of each modal dialog that opens (PrintDialog, MessageBox) and
		/// counts them, until it is disposed.
		/// </summary>
		public sealed class DialogAnswerer : IDisposable
		{
			private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			public int Answered;

			public DialogAnswerer()
			{
				this.timer.Interval = 200;
				this.timer.Tick += new EventHandler(this.Timer_Tick);
				this.timer.Start();
			}

			private void Timer_Tick(object sender, EventArgs e)
			{
				foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
				{
					if (form.Modal && form.AcceptButton != null)
					{
						this.Answered++;
						form.AcceptButton.PerformClick();
					}
				}
			}

			public void Dispose()
			{
				this.timer.Dispose();
			}
		}

		/// <summary>
		/// Runs a print, answers its PrintDialog and returns the page count of the PDF that the
		/// CUPS PDF printer writes for it.
		/// </summary>
		public static int PrintedPages(Action print)
		{
			// CUPS may give a job the name of an older PDF again, so a PDF counts as new by its time.
			string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			DateTime start = DateTime.UtcNow;
			using (DialogAnswerer answerer = new DialogAnswerer())
			{
				print();
				Assert.Equal(1, answerer.Answered);
			}
			DateTime end = DateTime.Now.AddSeconds(90);
			while (DateTime.Now < end)
			{
				if (Directory.Exists(pdfFolder))
				{
					foreach (string file in Directory.GetFiles(pdfFolder).Where(f => File.GetLastWriteTimeUtc(f) > start))
					{
						string text = File.ReadAllText(file, Encoding.GetEncoding("ISO-8859-1"));
						if (text.TrimEnd().EndsWith("%%EOF"))
						{
							return Regex.Matches(text, @"/Type\s*/Page(?!s)").Count;
						}
					}
				}
				Thread.Sleep(500);
			}
			throw new TimeoutException("The printer wrote no PDF.");
		}
	}
}
