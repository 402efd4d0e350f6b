/*
 * Prints the chosen picture files two to a page. Each file is sorted into a front or back cover by
 * its height over width ratio and scaled to the matching size given to the constructor. PrintImage
 * draws one page per call: a blue line of text, the first picture at the top inside a blue frame,
 * and then, if any file remains, the next picture 40 below the front height. nrOfPrints carries
 * across pages and returns to zero after the last file, so three files print as files 0 and 1,
 * then file 2.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;


namespace CoverResizer
{
	/// <summary>
	/// Summary description for PrintCD.
	/// </summary>
	 class PrintCD
	{
		protected string[] _imagesToPrint;
		private CheckBox[] _chk;
		private Bitmap bm;
		private int nrPicsToPrint;
		private int _frontWidth;
		private int _frontHeight;
		private int _backHeight;
		private int _backWidth;
		private int nrOfPrints;
		
		/// <summary>
		/// An empty list shows a message and prints nothing; otherwise the print dialog opens and
		/// printing starts only on OK.
		/// </summary>
		public PrintCD(string[] imagesToPrint, CheckBox[] chk, int frontWidth, int frontHeight, int backWidth, int backHeight)
		{
			_imagesToPrint = imagesToPrint;
			_chk = chk;
			_frontWidth = frontWidth;
			_frontHeight = frontHeight;
			_backWidth = backWidth;
			_backHeight = backHeight;
			nrPicsToPrint = imagesToPrint.Length;
			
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
			bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]));
			bm.SetResolution(300, 300);
			//compare height and width of image to decide if it is front or back
			double aspectRatio = (double)bm.Height/bm.Width;
			
			// Ratios of at least 1.2 or at most 0.85 count as a back and everything between as a
			// front: a 1000 by 1000 image (1.0) is a front, while one 1500 wide and 1200 tall
			// (0.8) is a back.
			if (aspectRatio >= 1.2 || aspectRatio <= 0.85) // back
			{
				// Create a scaled Bitmap from original image to fit paperformat
				bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]), new Size(_backWidth, _backHeight));
				// Four times the pixels at 384 dpi, which is four times 96, prints the picture at
				// the size of the scaled image at 96 dpi.
				Bitmap hiResBitmap = new Bitmap(bm, _backWidth*4, _backHeight*4);
				hiResBitmap.SetResolution(384, 384);
				nrOfPrints++;
				
				Brush myBrush2 = new SolidBrush(Color.Blue);
				Pen myPen =new Pen(myBrush2);
				
				// The frame's right edge lies widthAdj past the scaled width and its bottom lies
				// downto past the scaled height, both measured from the page origin rather than
				// from the margins.
				int downto = 31;
				int widthAdj = 74;

				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin, topMargin),
					new PointF(_backWidth + widthAdj, topMargin));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_backWidth + widthAdj, topMargin),
					new PointF(_backWidth + widthAdj, _backHeight+downto));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_backWidth + widthAdj, _backHeight+downto),
					new PointF(leftMargin, _backHeight + downto));
				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin, _backHeight+downto),
					new PointF(leftMargin, topMargin ));


				ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin);
			}
			else // front
			{
				// Create a scaled Bitmap from original image to fit paperformat
				bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]), new Size(_frontWidth, _frontHeight));
				Bitmap hiResBitmap = new Bitmap(bm, _frontWidth*4, _frontHeight*4);
				hiResBitmap.SetResolution(384, 384);
				nrOfPrints++;
				
				Brush myBrush2 = new SolidBrush(Color.Blue);
				Pen myPen =new Pen(myBrush2);
				
				int downto = 32;
				int widthAdj = 69;

				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin, topMargin),
					new PointF(_frontWidth + widthAdj, topMargin));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_frontWidth + widthAdj, topMargin),
					new PointF(_frontWidth + widthAdj, _frontHeight+downto));
				ppe.Graphics.DrawLine(myPen,
					new PointF(_frontWidth + widthAdj, _frontHeight+downto),
					new PointF(leftMargin, _frontHeight + downto));
				ppe.Graphics.DrawLine(myPen,
					new PointF(leftMargin, _frontHeight + downto),
					new PointF(leftMargin, topMargin ));

				ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin);
			}
			
			
			// A second picture goes on the same page if a file is left.
			if(nrOfPrints < nrPicsToPrint)
			{
				bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]));
				aspectRatio = (double)bm.Height/bm.Width;
				
				if (aspectRatio >= 1.2 || aspectRatio <= 0.85) // back
				{
					// Create a scaled Bitmap from original image to fit paperformat
					bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]), new Size(_backWidth, _backHeight));
					Bitmap hiResBitmap = new Bitmap(bm, _backWidth*4, _backHeight*4);
					hiResBitmap.SetResolution(384, 384);

					nrOfPrints++;
					Brush myBrush2 = new SolidBrush(Color.Blue);
					Pen myPen =new Pen(myBrush2);
				
					// Here downto is added to picturesecondrow, so the frame's bottom is measured
					// from the second row.
					int downto = 19; //height - picture
					int widthAdj =74; //width - picture
					// The second row starts 40 below the front height whether the first picture
					// was a front or a back.
					float picturesecondrow = topMargin + _frontHeight + 40;

					ppe.Graphics.DrawLine(myPen,
						new PointF(leftMargin, picturesecondrow),
						new PointF(_backWidth + widthAdj, picturesecondrow));
					ppe.Graphics.DrawLine(myPen,
						new PointF(_backWidth + widthAdj, picturesecondrow),
						new PointF(_backWidth + widthAdj, picturesecondrow+_backHeight+downto));
					ppe.Graphics.DrawLine(myPen,
						new PointF(_backWidth + widthAdj, picturesecondrow+_backHeight+downto),
						new PointF(leftMargin, picturesecondrow + _backHeight + downto));
					ppe.Graphics.DrawLine(myPen,
						new PointF(leftMargin, picturesecondrow + _backHeight + downto),
						new PointF(leftMargin, picturesecondrow ));


					ppe.Graphics.DrawImage(hiResBitmap, leftMargin, picturesecondrow);
				}
				else // front
				{
					// Create a scaled Bitmap from original image to fit paperformat
					bm = new Bitmap(System.Drawing.Image.FromFile(_imagesToPrint[nrOfPrints]), new Size(_frontWidth, _frontHeight));
					Bitmap hiResBitmap = new Bitmap(bm, _frontWidth*4, _frontHeight*4);
					hiResBitmap.SetResolution(384, 384);
					nrOfPrints++;
					// In this branch the picture is drawn before its frame, at the same y as
					// picturesecondrow.
					ppe.Graphics.DrawImage(hiResBitmap, leftMargin, topMargin+_frontHeight+40);

					Brush myBrush2 = new SolidBrush(Color.Blue);
					Pen myPen =new Pen(myBrush2);
					float picturesecondrow = topMargin + _frontHeight + 40;
				
					int downto = 19; //height
					int widthAdj = 69; //width

					ppe.Graphics.DrawLine(myPen,
						new PointF(leftMargin, picturesecondrow),
						new PointF(_frontWidth + widthAdj, picturesecondrow));
					ppe.Graphics.DrawLine(myPen,
						new PointF(_frontWidth + widthAdj, picturesecondrow),
						new PointF(_frontWidth + widthAdj, _frontHeight+downto+picturesecondrow));
					ppe.Graphics.DrawLine(myPen,
						new PointF(_frontWidth + widthAdj, picturesecondrow+_frontHeight+downto),
						new PointF(leftMargin, _frontHeight + downto + picturesecondrow));
					ppe.Graphics.DrawLine(myPen,
						new PointF(leftMargin, _frontHeight + downto + picturesecondrow),
						new PointF(leftMargin, picturesecondrow ));
				}
			}
			
			// nrOfPrints returns to zero after the last page.
			if(nrOfPrints == nrPicsToPrint)
			{
				ppe.HasMorePages = false;
				nrOfPrints = 0;
			}
			else ppe.HasMorePages = true;
		} // PrintImage
	} // class
} // namespace
