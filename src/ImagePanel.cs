/*
 * Shows picture files as a vertical strip inside a grey panel. Each picture is at most 540 pixels
 * wide in its own PictureBox, with a checkbox at x 540 beside it and a scroll bar on the right
 * that moves the whole strip. DrawPictures starts the loading, and DrawPictureBoxes stacks the
 * boxes by growing totPicsHeight. The fields index and indexOfPB remember how far earlier calls
 * got, so a later call only handles files past those. RotateChecked gives one checked picture a
 * quarter turn and UpdatePBLocation restacks the strip; pb, chk, rotation and selectedPics are
 * parallel arrays indexed by picture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace CoverResizer
{
	/// <summary>
	/// Description of ImagePanel.
	/// </summary>
	public class ImagePanel : Panel
	{
		/// <summary>
		/// One PictureBox per entry of selectedPics, at the same index; SetPictureItems copies
		/// existing boxes into a larger array, so earlier boxes keep their images.
		/// </summary>
		private PictureBox[] pb;
		private Image img;
		private VScrollBar vBar;
		private CheckBox[] chk;
		/// <summary>
		/// Scratch bitmap that SetPictureBoxSize hands to DrawPictureBoxes, and that RotateChecked
		/// uses for the image it turns.
		/// </summary>
		private Bitmap bm;
		private ProgressForm pForm;
		private Point formLocation;
		/// <summary>
		/// Sum of the heights of the boxes stacked so far, serving both as the y of the next box
		/// and as the scroll bar's Maximum; UpdatePBLocation rebuilds it from zero.
		/// </summary>
		private int totPicsHeight;
		private string[] selectedPics;
		private Thread t;
		/// <summary>
		/// Quarter turns applied to each picture, parallel to selectedPics.
		/// </summary>
		private rotate[] rotation;
		#region properties
		public CheckBox[] Chk
		{
			get { return chk; }
		}

		public string[] SelectedPics
		{
			get{return selectedPics;}
		}
		#endregion

		/// <summary>
		/// Returns the paths of the checked pictures in strip order and throws when none is
		/// checked; with three pictures and boxes 0 and 2 checked, the result holds the first and
		/// third paths.
		/// </summary>
		public string[] GetCheckedImages()
		{
			int numberOfImages = CountCheckedItems();
			if (numberOfImages == 0) throw new Exception("No items selected");
			
			int index = 0;
			string[] images = new string[numberOfImages];

			for (int i = 0; i < selectedPics.Length; i++)
			{
				if (chk[i].Checked)
				{
					images[index] = selectedPics[i];
					index++;
				}
			}
			return images;
		}

		/// <summary>
		/// Appends the new paths after the current ones and grows pb to match, keeping the existing
		/// boxes. SetPictureBoxes then creates boxes only from indexOfPB onward, so with 2 old and
		/// 3 new paths it fills slots 2 to 4.
		/// </summary>
		public void SetPictureItems(string[] items)
		{ 
			string[] imagelist = new string[selectedPics.Length+items.Length];
			PictureBox[] tempPic = new PictureBox[selectedPics.Length+items.Length];
			int a = 0;

			for(; a < selectedPics.Length; a++)
			{
				imagelist[a] = selectedPics[a];
				tempPic[a] = pb[a];
			}
			int i = 0;
			for(; a < selectedPics.Length+items.Length; i++, a++)
			{
				imagelist[a] = items[i];
			}			
			//update old array with new. 
			pb = tempPic;

			// add pictureboxes for the new pictures
			SetPictureBoxes(pb.Length);

			selectedPics = imagelist;
		}
			
		
		/// <summary>
		/// Widest a picture may be shown, and also the x of every checkbox, so pictures sit to its
		/// left.
		/// </summary>
		private int pbWidth = 540;
		private int nrOfCheckedBoxes = 0;
		/// <summary>
		/// Next picture that DrawPictureBoxes draws; it persists across calls so earlier pictures
		/// are not loaded again, and indexOfPB plays the same part for SetPictureBoxes.
		/// </summary>
		private int index = 0;
		private int indexOfPB = 0;

		private enum rotate
		{
			rotated0 = 0,
			rotated90 = 1,
			rotated180 = 2,
			rotated270 = 3,
		};
		
		public ImagePanel(string[] items, Point p)
		{
			//constructor
			formLocation = p;

			this.Size = new Size(600, 450);
			this.Location = new Point(11,30);
			
			BorderStyle = BorderStyle.FixedSingle;
			this.BackColor = Color.White;
			BorderStyle = BorderStyle.Fixed3D;
			this.BackColor = Color.FromArgb(183, 183, 183);

			pb = new PictureBox[items.Length];
			
			SetPictureBoxes(items.Length);
			
			this.Refresh();
			this.Invalidate();
			this.Update();
			
			DrawPictures(items);

			// Every picture starts unturned; the array is sized from selectedPics, which
			// DrawPictures has already set to items.
			rotation = new rotate[selectedPics.Length];
			
			for(int i = 0; i< selectedPics.Length; i++)
			{ rotation[i] = rotate.rotated0; }
			
			selectedPics = items;
		}
		
		private void SetPictureBoxes(int items)
		{
			for(; indexOfPB < items; indexOfPB++)
			{
				pb[indexOfPB] = new PictureBox();
				this.Controls.Add(pb[indexOfPB]);
			}
		}
		
		private void CreateVScrollBar()
		{
			// One scroll bar serves all pictures; DrawPictureBoxes lets its Maximum follow them.
			if (vBar != null) return;
			// Add a vertical scroll bar to the panel.
			vBar = new VScrollBar();
			vBar.BringToFront();
			vBar.Parent = this;
			// Place the scroll bar at the inside right of the control.
			vBar.Location = new Point(this.Width-25, 0);
			vBar.Size = new Size(25, this.Height);

			vBar.Minimum = 0;
			vBar.Maximum = totPicsHeight;
			// Each arrow click or page click moves the strip by 100 pixels.
			vBar.SmallChange = 100;
			vBar.LargeChange = 100;
			
			vBar.Value = 0;
			// Add the event handler.
			vBar.ValueChanged += new EventHandler(this.vBar_OnValueChanged);
		}

		private delegate void AddPictureBoxesDelegate(PictureBox p);
		
		/// <summary>
		/// p serves only to ask which thread owns the controls; the drawing itself covers every
		/// picture from index onward.
		/// </summary>
		private void AddPictureBoxes(PictureBox p)
		{
			if (p.InvokeRequired)
			{
				AddPictureBoxesDelegate apbd = new AddPictureBoxesDelegate(this.AddPictureBoxes);
				BeginInvoke(apbd, new object[] {p});
			}
			else
			{
				DrawPictureBoxes();
			}
		}

		/// <summary>
		/// Both branches swap the checked box's width and height, because each call follows one
		/// quarter turn of the single checked picture, so a 540 by 405 box becomes 405 by 540. All
		/// boxes are then restacked from y 0 and totPicsHeight is rebuilt.
		/// </summary>
		private void UpdatePBLocation()
		{
			totPicsHeight = 0;
			for (int i=0; i < selectedPics.Length; i++)
			{
				if(chk[i].Checked)
				{
					if(rotation[i] == rotate.rotated90 || rotation[i] == rotate.rotated270)
					{
						int tempHeight = pb[i].Height;
						pb[i].Height = pb[i].Width;
						pb[i].Width = tempHeight;
						// A turned box can now be wider than 540 and reach over the checkbox at x
						// 540, so the checkbox is brought on top to stay in view.
						chk[i].BringToFront();
					}
					else if(rotation[i] == rotate.rotated180 || rotation[i] == rotate.rotated0)
					{
						int tempWidth = pb[i].Width;
						pb[i].Width = pb[i].Height;
						pb[i].Height = tempWidth;
					}
				}
				pb[i].Location = new Point(0, totPicsHeight);
				
				totPicsHeight += pb[i].Height;
			} // for
			vBar.BringToFront();
			// Moving the scroll value by one raises ValueChanged, whose handler moves every box
			// and checkbox to its scrolled position; the layout above ignored the scroll offset
			// and did not move the checkboxes.
			vBar.Value += 1;			
		}

		/// <summary>
		/// Also leaves the count in nrOfCheckedBoxes, which RotateChecked reads.
		/// </summary>
		private int CountCheckedItems()
		{
			nrOfCheckedBoxes = 0;
			for(int i =0; i < selectedPics.Length; i++)
			{
				if(chk[i].Checked) nrOfCheckedBoxes++;
			}
			return nrOfCheckedBoxes;
		}
		
		public void RotateChecked()
		{
			CountCheckedItems();
				// Rotation works on exactly one checked picture; zero or several checked show a
				// message instead.
				if(nrOfCheckedBoxes == 1)
				{
			for (int i=0; i< chk.Length; i++)
			{
				if(chk[i].Checked)
				{
					// Later turns rotate the image that this picture's box shows; the first turn
					// loads it anew from file.
					bm = (Bitmap)pb[i].Image;
					switch(rotation[i])
					{
						case rotate.rotated0:
							Image loaded = System.Drawing.Image.FromFile(selectedPics[i]);
							// Keeps the turned image at most 540 wide: a 540 by 720 box gives
							// ratio 0.75 and a 405 by 540 bitmap, which is 540 by 405 after the
							// turn.
							if(pb[i].Height > pbWidth) // == 540
							{
								float ratio = (float)pbWidth / pb[i].Height;
								int width = Convert.ToInt32(ratio * pb[i].Width);
								bm = new Bitmap(loaded, new Size(width, pbWidth));
							}
							else
							{
								bm = new Bitmap(loaded, pb[i].Size);
							}
							loaded.Dispose();
							
							bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
							// The bitmap that the box showed until now is no longer used.
							pb[i].Image.Dispose();
							pb[i].Image = bm;
							
							rotation[i] = rotate.rotated90;
							UpdatePBLocation();
							this.Refresh();
						break;
						case rotate.rotated90:
							bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
							pb[i].Image = bm;

							rotation[i] = rotate.rotated180;
							UpdatePBLocation();
						break;
						case rotate.rotated180:
							bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
							pb[i].Image = bm;
							
							rotation[i] = rotate.rotated270;
							UpdatePBLocation();
						break;
						case rotate.rotated270:
							bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
							pb[i].Image = bm;
							
							rotation[i] = rotate.rotated0;
							UpdatePBLocation();
						break;
					} //switch
				} //if
			} // for

			nrOfCheckedBoxes = 0;
				}
				else
				{
					MessageBox.Show("Rotate one image at the time.");
					nrOfCheckedBoxes = 0;
				} //else
		} // rotatechecked
		
		/// <summary>
		/// Sizes box index from img, which the caller loaded, and leaves the picture in bm. An
		/// image 1080 by 720 gets ratio 0.5 and a 540 by 360 box and bitmap, while one narrower
		/// than 540 keeps its own size.
		/// </summary>
		private void SetPictureBoxSize(int index)
		{ // set size of pb
			if (img.Width >= pbWidth) 
			{ // shrink image
				double ratio = (double)pbWidth / img.Width;
				bm = new Bitmap(System.Drawing.Image.FromFile(selectedPics[index]));
				int shrinkWithRatio = Convert.ToInt32(bm.Height * ratio);

				bm = new Bitmap(bm, pbWidth, shrinkWithRatio);
				pb[index].Width	= pbWidth;
				pb[index].Height = shrinkWithRatio;
			} // if
			else // original
			{
				bm = new Bitmap(System.Drawing.Image.FromFile(selectedPics[index]));
				pb[index].Size = new Size(img.Width, img.Height);
				Refresh();
				Update();
			} // else
		}

		private void DrawPictureBoxes()
		{
			for (; index < selectedPics.Length; index++)
			{
				Invalidate();
				img = System.Drawing.Image.FromFile(selectedPics[index]);
				
				SetPictureBoxSize(index);

				pb[index].Image = bm;
				pb[index].Location	= new Point(0, totPicsHeight);
						
				chk[index] = new CheckBox();
				chk[index].Location = new Point(pbWidth, totPicsHeight);
				chk[index].Width = 15;
				Controls.Add(chk[index]);
			
				totPicsHeight += pb[index].Height;
				
				Refresh();
				Update();
				pb[index].Refresh();
				pb[index].Update();
			} // for
			if (vBar != null) vBar.Maximum = totPicsHeight;
		}
		
		private void DrawPics()
		{
			AddPictureBoxes(pb[index]);
		}

		private void DrawProgressForm()
		{
			pForm = new ProgressForm(formLocation);
			pForm.Show();
		}
		
		public void DrawPictures(string[] s)
		{
			selectedPics = s;
			DrawProgressForm();
			
			// Earlier pictures keep their checkboxes and turns; the new ones get empty slots.
			Array.Resize(ref chk, selectedPics.Length);
			Array.Resize(ref rotation, selectedPics.Length);

			// The worker thread is joined at once. Before the panel has a handle it draws the
			// pictures itself; after that the drawing is posted back through BeginInvoke and runs
			// once this call returns.
			t = new Thread(new ThreadStart(this.DrawPics));
			t.Start();		
			t.Join();
			
			CreateVScrollBar();
			pForm.Close();
		}
		
		/// <summary>
		/// Maximum is set to totPicsHeight, so in integer arithmetic the first term is exactly
		/// minus Value, and each box goes to its stacked offset less the scroll value. At Value 300
		/// with a first picture 400 high, the boxes start at -300 and 100.
		/// </summary>
		private void vBar_OnValueChanged(object sender, EventArgs e)
		{
			int tempHeight = 0;		
			int y = 0;

			for(int i = 0; i < selectedPics.Length; i++)
			{
				if(selectedPics.Length == 1)
					y = ((this.Height - img.Size.Height) * vBar.Value/ (vBar.Maximum/selectedPics.Length)) + tempHeight;
				
				vBar.Maximum = totPicsHeight;
				y = (totPicsHeight * -(vBar.Value) / vBar.Maximum) + tempHeight;

				// Slots that hold no box yet are skipped without advancing tempHeight.
				if(pb[i] != null)
				{
					chk[i].Location = new Point(pbWidth, y);
					pb[i].Location = new Point(0,y);
					tempHeight = tempHeight + pb[i].Height;
				}
			}
		}

		/// <summary>
		/// An exception from any entry, such as a null slot left by Array.Resize before that
		/// picture is drawn, is swallowed and ends the loop there.
		/// </summary>
		public void SelectAll()
		{
			try
			{
			foreach (CheckBox c in chk)
			{
				c.Checked = true;
			} //foreach
			}
			catch(Exception){}
		}
		
		public void UnselectAll()	
		{
			try
			{
				foreach(CheckBox c in chk)
				{
					c.Checked = false;
				} //foreach
			}
			catch(Exception){}
		}
	}
}
