using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace CoverResizer
{
	/// <summary>
	/// Summary description for PrintOriginal.
	/// </summary>
	class PrintOriginal
	{
		protected string[] _imagesToPrint;
		private CheckBox[] _chk;
		private Bitmap bm;
		private int nrPicsToPrint;
		private int _width;
		private int _height;
		private int nrOfPrints;
		
		public PrintOriginal(string[] imagesToPrint, CheckBox[] chk)
		{
			nrPicsToPrint = imagesToPrint.Length;
			_imagesToPrint = imagesToPrint;
			_chk = chk;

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
			}
		} // publicPrintOriginal

		/// <summary>
		/// Prints pictures at their pixel size, stacking them down the page until the next one
		/// would pass 1050 units.
		/// </summary>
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
			
			// Create Bitmap of image and check if it is too big for specified papersize
			Image loaded = System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]);
			bm = new Bitmap(loaded);
			loaded.Dispose();
			_width = bm.Width;
			_height = bm.Height;

			// Rejects pictures over 1050 tall, or over 700 in both directions; the exception is
			// thrown while the page is being printed.
			if ((_width > 700 && _height > 700) || (_height > 1050))
			{
				throw new Exception("Some image is to big and dont fit paper-size.");
			}
			else
			{
				// Create a DPI specific Bitmap from original image to fit paperformat
				bm.SetResolution(300, 300);

				//Create hiresbitmap for print
				Bitmap hiResBitmap = new Bitmap(bm, _width*4, _height*4);
				hiResBitmap.SetResolution(384, 384);

				nrOfPrints++;

				ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin);
				hiResBitmap.Dispose();
				float secondRow = topMargin + _height + 20;

				// The next picture fits only if its top plus its own height stays within 1050.
				// Each picture is followed by a gap of 20. One too big for the paper is left for
				// the next page, where the size check above rejects it.
				while (nrOfPrints < nrPicsToPrint)
				{
					bm.Dispose();
					loaded = System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]);
					bm = new Bitmap(loaded);
					loaded.Dispose();
					_width = bm.Width;
					_height = bm.Height;
					if (secondRow > 1050-_height || (_width > 700 && _height > 700)) break;

					// Create a DPI specific Bitmap from original image to fit paperformat
					bm.SetResolution(300, 300);

					//Create hiresbitmap for print
					hiResBitmap = new Bitmap(bm, _width*4, _height*4);
					hiResBitmap.SetResolution(384, 384);

					nrOfPrints++;
					ppe.Graphics.DrawImage(hiResBitmap, leftMargin, secondRow);
					hiResBitmap.Dispose();

					secondRow = secondRow + _height + 20;
				}
				bm.Dispose();
				if(nrOfPrints == 0) { _width = _width + 57; _height = _height + 80; }
				ppe.HasMorePages = true;
			}
			if(nrOfPrints == nrPicsToPrint) ppe.HasMorePages = false;
		} // PrintImage
	} // class
} // namespace
