/*
 * Prints the chosen picture files all scaled to one given width and height, under a blue line of
 * text. It stacks as many as fit down each page, with a gap of 20 and a blue frame around each.
 * The constructor opens the print dialog and prints on OK. PrintImage fills one page per call,
 * carrying nrOfPrints over to the next page until every file is printed.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace CoverResizer
{
	/// <summary>
	/// Summary description for PrintSpecified.
	/// </summary>
	class PrintSpecified
	{
		protected string[] _imagesToPrint;
		private CheckBox[] _chk;
		private Bitmap bm;
		private int nrPicsToPrint;
		private int _width;
		private int _height;
		private int nrOfPrints;
		
		/// <summary>
		/// An empty list shows a message and prints nothing.
		/// </summary>
		public PrintSpecified(string[] imagesToPrint, CheckBox[] chk, int width, int height)
		{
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
			
			// Create Bitmap of image and set resolution
			Image loaded = System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]);
			bm = new Bitmap(loaded, new Size(_width, _height));
			loaded.Dispose();
			bm.SetResolution(300, 300);
			
			// Hires bitmap
			Bitmap hiResBitmap = new Bitmap(bm, _width*4, _height*4);
			hiResBitmap.SetResolution(384, 384);

			nrOfPrints++;
			
			Brush myBrush2 = new SolidBrush(Color.Blue);
			Pen myPen =new Pen(myBrush2);
			// create border - larger it gets move it downwards
			float lastRow = (float)(topMargin+_height/24.5);
			float lastColumn = leftMargin+_width/23;

			ppe.Graphics.DrawLine(myPen,
				new PointF(leftMargin, topMargin ),
				new PointF(_width+lastColumn, topMargin));
			ppe.Graphics.DrawLine(myPen,
				new PointF(_width+lastColumn, topMargin ),
				new PointF(_width+lastColumn,_height+lastRow));
			ppe.Graphics.DrawLine(myPen,
				new PointF(_width+lastColumn,_height+lastRow),
				new PointF(leftMargin,_height+lastRow));
			ppe.Graphics.DrawLine(myPen,
				new PointF(leftMargin,_height+lastRow),
				new PointF(leftMargin,topMargin));

			ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin);
			hiResBitmap.Dispose();
			bm.Dispose();

			// Each later picture starts 20 below the bottom of the previous one.
			float secondRow = topMargin + _height + 20;
			
			// A picture is added only while its top is at most 1050 less its height. With
			// topMargin 10 and height 300 the rows start at 10, 330 and 650; the next start, 970,
			// is past 750, so three fit and the rest go to the next page.
			while (nrOfPrints < nrPicsToPrint && secondRow <= 1050-_height)
			{
				loaded = System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]);
				bm = new Bitmap(loaded, new Size(_width, _height));
				loaded.Dispose();
				bm.SetResolution(300, 300);
				
				// Hires bitmap
				hiResBitmap = new Bitmap(bm, _width*4, _height*4);
				hiResBitmap.SetResolution(384, 384);

				nrOfPrints++;

				myBrush2 = new SolidBrush(Color.Blue);
				myPen =new Pen(myBrush2);
				// create border - larger it gets move it downwards
				lastRow = (float)(_height/24.8);
				lastColumn = leftMargin+_width/23;

				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin, secondRow ),
					new PointF(_width+lastColumn, secondRow));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_width+lastColumn, secondRow),
					new PointF(_width+lastColumn, secondRow+_height+lastRow));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_width+lastColumn, secondRow+_height+lastRow),
					new PointF(leftMargin,secondRow+_height+lastRow));
				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin,secondRow+_height+lastRow),
					new PointF(leftMargin,secondRow));
	
				ppe.Graphics.DrawImage(hiResBitmap, leftMargin, secondRow);
				hiResBitmap.Dispose();
				bm.Dispose();
				
				secondRow = secondRow + _height + 20;
			}
			if(nrOfPrints == 0) { _width = _width + 57; _height = _height + 80; }
			ppe.HasMorePages = true;
			// Another page is requested until every file has been drawn.
			if(nrOfPrints == nrPicsToPrint) ppe.HasMorePages = false;

		} // PrintImage
	} // class
} // namespace
