/*
 * Tests check how ImagePanel inside MainForm lays out pictures, scrolls them, tracks their check
 * boxes and rotates them. Each test opens generated two-colour pictures through TestHelper.Open,
 * then checks box sizes, positions, checked file names or pixels. The rotation tests read the
 * first colour as the top half of a picture.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CoverResizer.Tests
{
	public class PanelTests
	{
		[Fact]
		public void OpenPictures_ShowsWidePictureAtPanelWidth()
		{
			using (MainForm form = new MainForm())
			{
				ImagePanel panel = TestHelper.Open(form, TestHelper.Picture(1080, 1600, Color.Red, Color.Blue));

				// Scaling to the panel width halves the 1080x1600 picture, so 1080*0.5=540 and
				// 1600*0.5=800.
				Assert.Equal(new Size(540, 800), TestHelper.Boxes(panel)[0].Size);
				Assert.Single(panel.Chk);
				// The ProgressForm is closed once the pictures are drawn.
				Assert.Empty(Application.OpenForms.OfType<ProgressForm>());
			}
		}

		[Fact]
		public void ScrollBar_MovesPicturesAndCheckboxes()
		{
			using (MainForm form = new MainForm())
			{
				ImagePanel panel = TestHelper.Open(form,
					TestHelper.Picture(200, 300, Color.Red, Color.Blue),
					TestHelper.Picture(200, 300, Color.Green, Color.Green));

				// The boxes stack at 0 and 300, so a scroll value of 100 moves them to -100 and
				// 200.
				panel.Controls.OfType<VScrollBar>().Single().Value = 100;

				Assert.Equal(-100, TestHelper.Boxes(panel)[0].Top);
				Assert.Equal(200, TestHelper.Boxes(panel)[1].Top);
				// The check box must move with its picture, so it ends at the same Top as the
				// second box.
				Assert.Equal(200, panel.Chk[1].Top);
			}
		}

		[Fact]
		public void SelectAllAndUnselectAll_GiveCheckedImages()
		{
			using (MainForm form = new MainForm())
			{
				string first = TestHelper.Picture(100, 100, Color.Red, Color.Blue);
				string second = TestHelper.Picture(100, 100, Color.Green, Color.Green);
				ImagePanel panel = TestHelper.Open(form, first, second);

				panel.SelectAll();
				Assert.Equal(new string[] {first, second}, panel.GetCheckedImages());

				panel.UnselectAll();
				// With nothing checked, GetCheckedImages throws instead of returning an empty
				// array.
				Assert.Equal("No items selected", Assert.ThrowsAny<System.Exception>(() => panel.GetCheckedImages()).Message);
			}
		}

		[Fact]
		public void RotateChecked_TurnsOnlyWhenOnePictureIsChecked()
		{
			using (MainForm form = new MainForm())
			{
				ImagePanel panel = TestHelper.Open(form,
					TestHelper.Picture(200, 100, Color.Red, Color.Blue),
					TestHelper.Picture(200, 100, Color.Green, Color.Green));
				PictureBox box = TestHelper.Boxes(panel)[0];

				// Two checked: a message, and nothing turns.
				panel.SelectAll();
				using (TestHelper.DialogAnswerer answerer = new TestHelper.DialogAnswerer())
				{
					panel.RotateChecked();
					// Answered being 1 means exactly one dialog was shown and dismissed when two
					// pictures were checked.
					Assert.Equal(1, answerer.Answered);
				}
				Assert.Equal(new Size(200, 100), box.Image.Size);

				// One checked: a quarter turn clockwise, so the top half ends on the right.
				panel.Chk[1].Checked = false;
				panel.RotateChecked();
				Bitmap image = (Bitmap)box.Image;
				Assert.Equal(new Size(100, 200), image.Size);
				Assert.Equal(new Size(100, 200), box.Size);
				// After a clockwise turn, the red top half sits at the right (x=90) and the blue
				// bottom half at the left (x=10).
				Assert.Equal(Color.Red.ToArgb(), image.GetPixel(90, 100).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(10, 100).ToArgb());
			}
		}

		[Fact]
		public void RotateChecked_TurnsAgainThePicturesOwnImage()
		{
			using (MainForm form = new MainForm())
			{
				ImagePanel panel = TestHelper.Open(form,
					TestHelper.Picture(200, 100, Color.Red, Color.Blue),
					TestHelper.Picture(200, 100, Color.Green, Color.Green),
					TestHelper.Picture(200, 100, Color.Yellow, Color.Yellow));

				// Picture 1 is turned between the two turns of picture 0, so a second turn must
				// start from picture 0's already turned image.
				foreach (int picture in new int[] {0, 1, 0})
				{
					panel.UnselectAll();
					panel.Chk[picture].Checked = true;
					panel.RotateChecked();
				}

				// Turned twice: the first picture upside down.
				Bitmap image = (Bitmap)TestHelper.Boxes(panel)[0].Image;
				Assert.Equal(new Size(200, 100), image.Size);
				// Two quarter turns make half a turn, so blue is now at the top (y=10) and red at
				// the bottom (y=90).
				Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(100, 10).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), image.GetPixel(100, 90).ToArgb());
			}
		}

		[Fact]
		public void OpenPictures_AddsPicturesToTheShownPanel()
		{
			using (MainForm form = new MainForm())
			{
				string[] pictures = new string[]
				{
					TestHelper.Picture(200, 300, Color.Red, Color.Blue),
					TestHelper.Picture(200, 300, Color.Green, Color.Green),
					TestHelper.Picture(200, 300, Color.Yellow, Color.Yellow),
					TestHelper.Picture(200, 100, Color.Red, Color.Blue),
				};
				ImagePanel panel = TestHelper.Open(form, pictures[0], pictures[1]);

				form.OpenPictures(new string[] {pictures[2], pictures[3]});
				// Processes pending window messages so the added pictures are in place before the
				// boxes are read.
				Application.DoEvents();

				PictureBox[] boxes = TestHelper.Boxes(panel);
				Assert.Equal(4, boxes.Length);
				Assert.All(boxes, b => Assert.NotNull(b.Image));
				// The heights 300, 300, 300 and 100 stack the boxes at 0, 300, 600 and 900.
				Assert.Equal(new int[] {0, 300, 600, 900}, boxes.Select(b => b.Top));

				panel.SelectAll();
				Assert.Equal(pictures, panel.GetCheckedImages());

				// The one scroll bar that shows moves all pictures, down to the added ones.
				VScrollBar bar = panel.Controls.OfType<VScrollBar>().Single();
				// The maximum is the total height of all four pictures: 900+100=1000.
				Assert.Equal(1000, bar.Maximum);
				bar.Value = 500;
				Assert.Equal(-500, boxes[0].Top);
				// At a scroll value of 500, the added box moves from 900 to 900-500=400, and its
				// check box follows.
				Assert.Equal(400, boxes[3].Top);
				Assert.Equal(400, panel.Chk[3].Top);

				// An added picture turns.
				panel.UnselectAll();
				panel.Chk[3].Checked = true;
				panel.RotateChecked();
				Assert.Equal(new Size(100, 200), boxes[3].Image.Size);
			}
		}
	}
}
