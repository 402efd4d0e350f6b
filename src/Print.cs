/*
 * Prints the chosen picture files one per page, under a small line of blue text and inside a blue
 * frame. Each picture is scaled to width by height pixels and given a quarter turn. The
 * constructor runs the print dialog and, on OK, the print job; PrintImage then handles one page
 * per call, advancing nrOfPrints until every file is printed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace CoverResizer
{
	/// <summary>
	/// Summary description for Print.
	/// </summary>
	class Print
	{
		protected string[] _imagesToPrint;
		private CheckBox[] _chk;
		private Bitmap bm;
		private int nrPicsToPrint;
		private int _width;
		private int _height;
		private int nrOfPrints;
		
		public Print(string[] imagesToPrint, CheckBox[] chk, int width, int height)
		{
			// A null list throws, while an empty one only shows a message and prints nothing.
			if(imagesToPrint == null)
				throw new Exception("No items selected.");

			nrPicsToPrint = imagesToPrint.Length;
			_imagesToPrint = imagesToPrint;
			_chk = chk;
			_width = width;
			_height = height;

			if(nrPicsToPrint == 0) MessageBox.Show("Select something to print.");
			else
			{
				// create new document to print
				PrintDocument pd = new PrintDocument();

				// attach event handler to document
				pd.PrintPage += new PrintPageEventHandler(this.PrintImage);

				// assign PrintDocument to PrintDialog
				PrintDialog pDialog = new PrintDialog();
				pDialog.Document = pd;
				
				// open PrintDialog
				if(pDialog.ShowDialog() == DialogResult.OK)
				{
					pd.Print();
				}
			} //else
		} // constructor

		private void PrintImage(object o, PrintPageEventArgs ppe)
		{
			// set margin of image in document
			float leftMargin = ppe.MarginBounds.Left - 50;
			float topMargin = ppe.MarginBounds.Top - 100;

			Font printFont = new Font(new FontFamily("arial"), 8);
			Brush myBrush = new SolidBrush(Color.Blue);

			ppe.Graphics.DrawString("www.labelshop.example", printFont, 
				myBrush, new PointF(leftMargin, topMargin));

			float lineHeight = printFont.GetHeight(ppe.Graphics);
			topMargin = topMargin+lineHeight;

			Pen myPen =new Pen(myBrush);
			
			// Create scaled Bitmap of image
			Image loaded = System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]);
			bm = new Bitmap(loaded, new Size(_width, _height));
			loaded.Dispose();
			
			// Hires bitmap
			Bitmap hiResBitmap = new Bitmap(bm, _width*4, _height*4);
			hiResBitmap.SetResolution(384, 384);

			nrOfPrints++;
			// After the quarter turn the image is _height wide and _width tall, which is why the
			// frame's right edge uses _height and its bottom uses _width.
			hiResBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
			ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin);
			
			// create border			
			ppe.Graphics.DrawLine(myPen,
				new PointF(leftMargin, topMargin ),
				new PointF(_height+80, topMargin));
			ppe.Graphics.DrawLine(myPen,
				new PointF(leftMargin, topMargin ),
				new PointF(leftMargin,_width+57));
			ppe.Graphics.DrawLine(myPen,
				new PointF(leftMargin,_width+57),
				new PointF(_height+80,_width+57));
			ppe.Graphics.DrawLine(myPen,
				new PointF(_height+80,topMargin),
				new PointF(_height+80,_width+57));

			hiResBitmap.Dispose();
			bm.Dispose();
			myPen.Dispose();
			myBrush.Dispose();
			printFont.Dispose();
			// Another page is requested until nrOfPrints reaches the count, so three files give
			// three pages.
			ppe.HasMorePages = true;
			if(nrOfPrints == nrPicsToPrint) ppe.HasMorePages = false;

		} // PrintImage
	} // class
} // namespace
