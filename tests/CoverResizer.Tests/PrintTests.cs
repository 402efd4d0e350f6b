using System;
using System.Drawing;
using Xunit;

namespace CoverResizer.Tests
{
	/// <summary>
	/// Each print goes through the main window's Print menu to the CUPS PDF printer; the pages of
	/// the PDF tell how the pictures were laid out.
	/// </summary>
	public class PrintTests
	{
		private static int PrintAll(string item, params string[] pictures)
		{
			using (MainForm form = new MainForm())
			{
				ImagePanel panel = TestHelper.Open(form, pictures);
				panel.SelectAll();
				return TestHelper.PrintedPages(() => TestHelper.ClickMenu(form, "Print", item));
			}
		}

		[Fact]
		public void PrintTurned_PrintsOnePicturePerPage()
		{
			Assert.Equal(2, PrintAll("Turned...",
				TestHelper.Picture(300, 200, Color.Red, Color.Blue),
				TestHelper.Picture(300, 200, Color.Green, Color.Green)));
		}

		[Fact]
		public void PrintCD_PrintsTwoCoversPerPage()
		{
			Assert.Equal(2, PrintAll("CD cover...",
				TestHelper.Picture(200, 200, Color.Red, Color.Blue),
				TestHelper.Picture(300, 200, Color.Green, Color.Green),
				TestHelper.Picture(200, 200, Color.Yellow, Color.Yellow)));
		}

		[Fact]
		public void PrintSpecified_PutsPicturesOnAPageWhileTheyFit()
		{
			// At the window's 300 x 400, two pictures fit on a page and the third goes on.
			Assert.Equal(2, PrintAll("Specified size...",
				TestHelper.Picture(100, 100, Color.Red, Color.Blue),
				TestHelper.Picture(100, 100, Color.Green, Color.Green),
				TestHelper.Picture(100, 100, Color.Yellow, Color.Yellow)));
		}

		[Fact]
		public void PrintOriginal_FitsEachPictureByItsOwnHeight()
		{
			// The two small pictures share page one; the tall one does not fit under them.
			Assert.Equal(2, PrintAll("Original size...",
				TestHelper.Picture(400, 300, Color.Red, Color.Blue),
				TestHelper.Picture(400, 300, Color.Green, Color.Green),
				TestHelper.Picture(600, 800, Color.Yellow, Color.Yellow)));
		}

		[Fact]
		public void PrintOriginal_RejectsTooBigPicture()
		{
			// A picture too big for the paper is rejected whether it comes first or after one that fits.
			string small = TestHelper.Picture(400, 100, Color.Green, Color.Green);
			string big = TestHelper.Picture(800, 800, Color.Red, Color.Blue);
			foreach (string[] pictures in new string[][] {new string[] {big}, new string[] {small, big}})
			{
				using (TestHelper.DialogAnswerer answerer = new TestHelper.DialogAnswerer())
				{
					Exception error = Assert.ThrowsAny<Exception>(() => new PrintOriginal(pictures, null));
					Assert.Equal("Some image is to big and dont fit paper-size.", error.Message);
				}
			}
		}
	}
}
