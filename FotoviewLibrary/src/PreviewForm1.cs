//===========================================================================================
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The JPG quality dialog: the image as it looks compressed at the chosen quality, 1:1, with
	/// the file size.
	/// </summary>
	public class PreviewForm1 : Form
	{
		/// <summary>
		/// AutoScroll around an AutoSize picture shows the image at 1:1 and adds scroll bars when
		/// it is bigger than the panel.
		/// </summary>
		readonly Panel panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
		readonly PictureBox picture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
		readonly TrackBar trackQuality = new TrackBar { Minimum = 1, Maximum = 100, TickFrequency = 10, Dock = DockStyle.Fill };
		readonly Label lblQuality = new Label { Dock = DockStyle.Left, Width = 200, TextAlign = ContentAlignment.MiddleLeft };
		/// <summary>
		/// Debounce: every slider move restarts the 200 ms wait, so the JPG encoding runs only once
		/// the slider rests.
		/// </summary>
		readonly Timer timer = new Timer { Interval = 200 };
		/// <summary>
		/// Held but not disposed here; the caller keeps ownership of the bitmap.
		/// </summary>
		Bitmap image;

		//===========================================================================================
		public PreviewForm1()
		{
			Text = "JPG Quality";
			Size = new Size(700, 560);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 44, Padding = new Padding(6) };
			bottom.Controls.AddRange(new Control[] { trackQuality, lblQuality, btnOK, btnCancel });
			panel.Controls.Add(picture);
			Controls.Add(panel);
			Controls.Add(bottom);
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			// The label changes at once, without the size in KB, until the timer fires and
			// UpdatePreview rewrites it.
			trackQuality.ValueChanged += (s, e) => { lblQuality.Text = "Quality: " + trackQuality.Value; timer.Stop(); timer.Start(); };
			// Stopping first makes each pause produce a single encoding.
			timer.Tick += (s, e) => { timer.Stop(); UpdatePreview(); };
		}
		//===========================================================================================
		internal void Init(StaticVariables sv, Bitmap image, int quality)
		{
			this.image = image;
			// Clamped because TrackBar.Value throws outside 1..100. The assignment may raise
			// ValueChanged and start the timer, which leads to one more encoding after the direct
			// call below.
			trackQuality.Value = Math.Max(1, Math.Min(100, quality));
			lblQuality.Text = "Quality: " + trackQuality.Value;
			UpdatePreview();
		}
		//===========================================================================================
		internal int Quality
		{
			get { return trackQuality.Value; }
		}
		//===========================================================================================
		void UpdatePreview()
		{
			if (image == null) return;

			using (MemoryStream stream = new MemoryStream())
			{
				MyImage.SaveJPG(image, stream, trackQuality.Value);
				// Size in KB rounded up: 1500 bytes give (1500+1023)/1024 = 2 KB, and 1 byte gives
				// 1 KB.
				lblQuality.Text = "Quality: " + trackQuality.Value + "   (" + (stream.Length + 1023) / 1024 + " KB)";
				// Writing left the stream at its end; decoding must start from the beginning.
				stream.Position = 0;
				Image old = picture.Image;
				// Image.FromStream needs its stream for the image's whole life, so a copy is made
				// and both the stream and the decoded image can go at once.
				using (Image jpg = Image.FromStream(stream)) picture.Image = new Bitmap(jpg);
				// The old bitmap is disposed only after the new one is in place, so the PictureBox
				// never paints a disposed image.
				if (old != null) old.Dispose();
			}
		}
		//===========================================================================================
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Stops a pending tick from running UpdatePreview after the form has closed.
			timer.Stop();
			base.OnFormClosed(e);
		}
	}
}
