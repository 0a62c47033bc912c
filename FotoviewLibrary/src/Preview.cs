//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	public delegate void RefreshControlsEventHandler(object sender, RefreshControlsEventArgs e);

	//===========================================================================================
	/// <summary>
	/// Tells a filter dialog that the preview changed the filter's values, so the dialog loads
	/// its controls again.
	/// </summary>
	public class RefreshControlsEventArgs : EventArgs
	{
	}

	//===========================================================================================
	/// <summary>
	/// The preview of a filter dialog: the filter applied to a reduced copy of the picture,
	/// renewed whenever a parameter changes (FilterInfo.Set*Parameter). Its Random button gives
	/// the filter random values (RefreshControls), its help button raises Help; RefreshForm
	/// follows every new preview.
	/// </summary>
	public class Preview : Control
	{
		/// <summary>
		/// The reduced copy fits in this size; while a slider is dragged half of it is used.
		/// </summary>
		static readonly Size PREVIEW_SIZE = new Size(640, 480);

		IFilter filter;
		Bitmap image, result;
		readonly Button btnRandom, btnHelp;

		public event EventHandler Help;
		public event EventHandler RefreshForm;
		public event RefreshControlsEventHandler RefreshControls;

		//===========================================================================================
		public Preview()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = SystemColors.ControlDark;

			btnRandom = new Button { Location = new Point(4, 4), Size = new Size(80, 23), Text = "Random", BackColor = SystemColors.Control };
			btnRandom.Click += new EventHandler(btnRandom_Click);
			btnHelp = new Button { Location = new Point(88, 4), Size = new Size(23, 23), Text = "?", BackColor = SystemColors.Control };
			btnHelp.Click += new EventHandler(btnHelp_Click);
			Controls.Add(btnRandom);
			Controls.Add(btnHelp);
		}
		//===========================================================================================
		public void Init(StaticVariables sv)
		{
			btnRandom.Text = LP.Text(sv.language, LanguageItem.RANDOM);
		}
		//===========================================================================================
		/// <summary>
		/// A new filter is previewed at once; setting the same filter again (a dialog reloading
		/// its controls) keeps the preview.
		/// </summary>
		public IFilter Filter
		{
			get { return filter; }
			set
			{
				if (value == filter) return;
				filter = value;
				UpdatePreview(false);
			}
		}
		//===========================================================================================
		/// <summary>
		/// The picture the filter is previewed on; the preview keeps a reduced copy.
		/// </summary>
		public Bitmap Image
		{
			set
			{
				Utility.DisposeImage(ref image);
				if (value != null)
				{
					float scale = Math.Min(1f, Math.Min((float)PREVIEW_SIZE.Width / value.Width, (float)PREVIEW_SIZE.Height / value.Height));
					image = Scaled(value, Math.Max(1, (int)(value.Width * scale)), Math.Max(1, (int)(value.Height * scale)));
				}
				UpdatePreview(false);
			}
		}
		//===========================================================================================
		/// <summary>
		/// Applies the filter to the reduced copy (to half of it when quick) and shows the result.
		/// </summary>
		internal void UpdatePreview(bool quick)
		{
			Utility.DisposeImage(ref result);
			if (filter != null && image != null)
			{
				Bitmap src = quick ? Scaled(image, Math.Max(1, image.Width / 2), Math.Max(1, image.Height / 2)) : image;
				try
				{
					filter.IsPreview(true);
					result = filter.Apply(src);
				}
				catch (Exception ex)
				{
					MyMsgBox.ErrorBoxDev(this, ex);
				}
				finally
				{
					filter.IsPreview(false);
					if (src != image) src.Dispose();
				}
			}
			Invalidate();
			Utility.RaiseEvent(this, RefreshForm);
		}
		//===========================================================================================
		static Bitmap Scaled(Bitmap src, int width, int height)
		{
			Bitmap dst = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(dst))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBilinear;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.DrawImage(src, new Rectangle(0, 0, width, height), 0, 0, src.Width, src.Height, GraphicsUnit.Pixel);
			}
			return dst;
		}
		//===========================================================================================
		/// <summary>
		/// The preview, fitted below the buttons and centred.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			Bitmap bm = result ?? image;
			if (bm == null) return;

			Rectangle area = new Rectangle(4, btnRandom.Bottom + 4, Width - 8, Height - btnRandom.Bottom - 8);
			if (area.Width <= 0 || area.Height <= 0) return;
			float scale = Math.Min((float)area.Width / bm.Width, (float)area.Height / bm.Height);
			int w = (int)(bm.Width * scale), h = (int)(bm.Height * scale);
			g.InterpolationMode = InterpolationMode.HighQualityBilinear;
			g.DrawImage(bm, new Rectangle(area.X + (area.Width - w) / 2, area.Y + (area.Height - h) / 2, w, h), 0, 0, bm.Width, bm.Height, GraphicsUnit.Pixel);
		}
		//===========================================================================================
		void btnRandom_Click(object sender, EventArgs e)
		{
			Filter f = filter as Filter;
			if (f == null) return;
			f.RandomValues();
			if (RefreshControls != null) RefreshControls(this, new RefreshControlsEventArgs());
			UpdatePreview(false);
		}
		//===========================================================================================
		void btnHelp_Click(object sender, EventArgs e)
		{
			Utility.RaiseEvent(this, Help);
		}
		//===========================================================================================
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Utility.DisposeImage(ref image);
				Utility.DisposeImage(ref result);
			}
			base.Dispose(disposing);
		}
	}
}
