//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of the painting brushes (effect brush, eraser). The host starts a stroke with Start,
	/// puts the dab rectangle (top-left corner and tip size) in FillSize at each mouse position
	/// and calls Apply(src, org), which paints one dab into src in place.
	/// </summary>
	public abstract class BasicBrush : Filter
	{
		protected Rectangle size;
		protected BrushTipType brushTip;
		protected int hardness;
		protected int tolerance;
		protected Color color;
		/// <summary>
		/// The custom tip: a weight 0..255 per pixel.
		/// </summary>
		protected int[,] brushFactors;
		protected bool start;
		/// <summary>
		/// The weight of each tip pixel, worked out by the first dab and kept until the
		/// hardness or the size changes.
		/// </summary>
		protected double[,] factors;
		/// <summary>
		/// The displacement map of the liquify strokes: [x, y, 0] and [x, y, 1] are the point of
		/// the unedited picture shown at x, y.
		/// </summary>
		protected double[,,] defmap;
		/// <summary>
		/// The last dab of the stroke; -1 before the first.
		/// </summary>
		protected int prevX = -1, prevY = -1;

		//===========================================================================================
		public BasicBrush(BrushTipType brushTip, int hardness, int tolerance, Color color, int[,] brushFactors)
		{
			this.brushTip = brushTip;
			this.hardness = hardness;
			this.tolerance = tolerance;
			this.color = color;
			this.brushFactors = brushFactors;
		}
		//===========================================================================================
		/// <summary>
		/// Starts (true) or ends a stroke; a new stroke has no previous dab.
		/// </summary>
		public bool Start
		{
			get { return start; }
			set
			{
				start = value;
				prevX = -1;
				prevY = -1;
			}
		}
		//===========================================================================================
		public BrushTipType BrushTip
		{
			get { return brushTip; }
		}
		//===========================================================================================
		/// <summary>
		/// 0..100: how much of the tip paints at full strength.
		/// </summary>
		public int Hardness
		{
			get { return hardness; }
			set
			{
				if (hardness != value) factors = null;
				hardness = value;
			}
		}
		//===========================================================================================
		/// <summary>
		/// How far (per channel) a pixel's colour may lie from StartColor to be painted.
		/// </summary>
		public int Tolerance
		{
			get { return tolerance; }
		}
		//===========================================================================================
		public Color StartColor
		{
			get { return color; }
		}
		//===========================================================================================
		public Rectangle FillSize
		{
			get { return size; }
			set
			{
				if (value.Width != size.Width || value.Height != size.Height) factors = null;
				size = value;
			}
		}
		//===========================================================================================
		/// <summary>
		/// Paints one dab at FillSize into srcImg; orgImg is the unedited picture.
		/// </summary>
		public abstract override void Apply(Bitmap srcImg, Bitmap orgImg);
	}
}
