//===========================================================================================
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The GIF dialog: the image as it looks with the chosen transparency threshold and
	/// dithering, 1:1.
	/// </summary>
	public class PreviewForm2 : Form
	{
		readonly Panel panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
		/// <summary>
		/// Pixels of the preview that come out transparent show this silver background.
		/// </summary>
		readonly PictureBox picture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, BackColor = Color.Silver };
		/// <summary>
		/// Clamped to 0..255 in Init; the value goes to GIFImage as the threshold.
		/// </summary>
		readonly TrackBar trackThreshold = new TrackBar { Minimum = 0, Maximum = 255, TickFrequency = 16, Dock = DockStyle.Fill };
		/// <summary>
		/// Clamped to 0..10 in Init; the value goes to GIFImage as the dithering level.
		/// </summary>
		readonly TrackBar trackDithering = new TrackBar { Minimum = 0, Maximum = 10, Dock = DockStyle.Fill };
		readonly Label lblThreshold = new Label { Dock = DockStyle.Left, Width = 160, TextAlign = ContentAlignment.MiddleLeft };
		readonly Label lblDithering = new Label { Dock = DockStyle.Left, Width = 160, TextAlign = ContentAlignment.MiddleLeft };
		/// <summary>
		/// Same debounce as the JPG dialog: the GIF conversion runs 200 ms after the last change of
		/// either slider.
		/// </summary>
		readonly Timer timer = new Timer { Interval = 200 };
		Bitmap image;

		//===========================================================================================
		public PreviewForm2()
		{
			Text = "GIF Options";
			Size = new Size(700, 600);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Panel row1 = new Panel { Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(6, 2, 6, 2) };
			Panel row2 = new Panel { Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(6, 2, 6, 2) };
			// OK sits at the right of the threshold row, Cancel at the right of the dithering row.
			row1.Controls.AddRange(new Control[] { trackThreshold, lblThreshold, btnOK });
			row2.Controls.AddRange(new Control[] { trackDithering, lblDithering, btnCancel });
			panel.Controls.Add(picture);
			Controls.Add(panel);
			Controls.Add(row1);
			Controls.Add(row2);
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			// One handler for both sliders: the labels change at once, while the costly conversion
			// waits for the timer.
			EventHandler changed = (s, e) => { UpdateLabels(); timer.Stop(); timer.Start(); };
			trackThreshold.ValueChanged += changed;
			trackDithering.ValueChanged += changed;
			timer.Tick += (s, e) => { timer.Stop(); UpdatePreview(); };
		}
		//===========================================================================================
		internal void Init(StaticVariables sv, Bitmap image, int threshold, int dithering)
		{
			this.image = image;
			// Clamped because TrackBar.Value throws outside its range; a stored value out of range
			// is pulled to the nearest end.
			trackThreshold.Value = Math.Max(0, Math.Min(255, threshold));
			trackDithering.Value = Math.Max(0, Math.Min(10, dithering));
			UpdateLabels();
			// Draws the first preview at once instead of waiting for a timer tick.
			UpdatePreview();
		}
		//===========================================================================================
		internal int Threshold
		{
			get { return trackThreshold.Value; }
		}
		//===========================================================================================
		internal int Dithering
		{
			get { return trackDithering.Value; }
		}
		//===========================================================================================
		void UpdateLabels()
		{
			lblThreshold.Text = "Transparency threshold: " + trackThreshold.Value;
			lblDithering.Text = "Dithering: " + trackDithering.Value;
		}
		//===========================================================================================
		void UpdatePreview()
		{
			if (image == null) return;

			Image old = picture.Image;
			// GIFImage gives a new image each time; only the old preview is disposed, never the
			// source image the caller passed in.
			picture.Image = MyImage.GIFImage(image, trackThreshold.Value, trackDithering.Value);
			if (old != null) old.Dispose();
		}
		//===========================================================================================
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Keeps a pending tick from converting after the form has closed.
			timer.Stop();
			base.OnFormClosed(e);
		}
	}
}
