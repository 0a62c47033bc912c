/*
 * Five image filters sharing the Filter base: Init declares each filter's parameters through
 * info.Initialize, Apply reads them back as info.IntN, BoolN and ColorN, and Apply always returns
 * a new bitmap. Stripes pads the image with a pattern drawn by Shape and redraws the source in the
 * middle. FrameParty puts the source in a coloured frame and scatters shapes along each edge,
 * using per-edge position arrays to keep them from overlapping. TimeWarp builds a displacement
 * matrix from each pixel's distance to the centre. InsideOut remaps the inscribed circle radially.
 * BrokenGlass cuts the image into jittered tiles or exports them as layers. Random choices come
 * from the base's rand field, so repeated calls differ.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
	/// <summary>
	/// Pads the source by Int1 px on the left and right and Int2 px on the top and bottom, fills
	/// the padding with a pattern drawn by Shape, and keeps the source unchanged in the middle.
	/// </summary>
	public class Stripes : Filter
	{
		public override void Init()
		{
            // Int1 and Int2 are the padding widths, Int3 is the stripe count, Int4 is the angle
            // and Color1/Color2 are the two stripe colours. The nulls fill unused positional
            // slots, so the order of the arguments matters.
            info.Initialize(base.effectType, true, true, true,
				new IntParameter(LanguageItem.HORIZONTAL, 50, 0, 1000, LanguageItem.WIDTH, "px"),
				new IntParameter(LanguageItem.VERTICAL, 50, 0, 1000, LanguageItem.HEIGHT, "px"),
				new IntParameter(LanguageItem.NUMBER, 20, 1, 200, LanguageItem.COUNT, ""),
				new IntParameter(LanguageItem.ANGLE, 45, 0, 360, LanguageItem.DEGREES, ""),
				new BoolParameter(LanguageItem.SHAPE, false, LanguageItem.ALPHA),
				null, null,
				new ColorParameter(Color.Black, LanguageItem.FIRST_COLOR),
				new ColorParameter(Color.White, LanguageItem.SECOND_COLOR), null, null, null);
		}

		public override void RandomValues()
		{
			// Both paddings get the same random value, so a random border has equal width on every
			// side.
			info.Int1 = info.Int2 = Utility.Rand(rand, 5, 95);
			info.Int3 = Utility.Rand(rand, 1, 20);
			info.Int4 = Utility.Rand(rand, 360);
			info.Color1 = PMS.RandomColor(rand, false);
			info.Color2 = PMS.GetLightColor(rand);
		}

		public override IFilter Clone()
		{
			return Clone(new Stripes(base.effectType));
		}

		#region Additional filter values

		public override int GetParamCount()
		{
			return 20;
		}

		public override void SetParam(int index)
		{
			// Maps a preset index to a stripe count: index 0 gives 5 and index 19, the last of
			// GetParamCount's 20, gives 100. The colours are randomised again on every call.
			info.Int3 = 5 + 5 * index;
			info.Color1 = PMS.RandomColor(rand, false);
			info.Color2 = PMS.GetLightColor(rand);
		}

		public override string GetParamName(int language, int index)
		{
			// Naming a preset also applies it, because the label is formatted from the info values
			// that SetParam has just changed.
			SetParam(index);
			return info.TextInt1(language, 3);
		}
		#endregion

		#region Constructors

		public Stripes(EffectType effectType)
		{
			base.effectType = effectType;
			// Bool1 is set after Init, so it overrides the default from Init: only COLOR_STRIPES
			// skips the rotated GRID setup in Apply.
			Init();
			if (effectType == EffectType.COLOR_STRIPES)
				info.Bool1 = true;
			else
				info.Bool1 = false;
		}
		#endregion

		public override Bitmap Apply(Bitmap srcImg)
		{
			// With no padding there is nothing to fill, so an unchanged copy of the source is
			// returned.
			if (info.Int1 == 0 && info.Int2 == 0)
				return (Bitmap) srcImg.Clone();

			// Example: a 400x300 source with Int1 = Int2 = 50 gives a 500x400 canvas.
			Bitmap tmp = MyImage.NewImage(srcImg, srcImg.Width + 2 * info.Int1, srcImg.Height + 2 * info.Int2);
			Shape shape = new Shape();
			// OpenCSV(40) runs first, and the assignments after it override the count and the
			// colours it set.
			shape.OpenCSV(40);
			shape.Count = info.Int3;
			shape.Color1 = info.Color1;
			shape.Color2 = shape.Color3 = info.Color2;
			// Without Bool1 the pattern becomes a GRID rotated by Int4; with Bool1 the shape type
			// stays as OpenCSV left it.
			if (!info.Bool1)
			{
                shape.shapeType = ShapeType.GRID;
				shape.Angle = info.Int4;
			}
			Bitmap dstImg = shape.Apply(tmp);
			shape.Dispose();
			// Nechani okraje
			MyImage.Clear(dstImg, new Rectangle(info.Int1, info.Int2, srcImg.Width, srcImg.Height));
			Graphics g = Graphics.FromImage(dstImg);
			g.DrawImage(srcImg, info.Int1, info.Int2, srcImg.Width, srcImg.Height);
			g.Dispose();
			g = null;

			Utility.DisposeImage(ref tmp);
			return dstImg;
		}
	}


	/// <summary>
	/// Frames the source with a band of frameWidth x frameHeight filled with Color1, then scatters
	/// up to MAX rotated shapes along each of the four edges.
	/// </summary>
	public class FrameParty : Filter
	{
		/// <summary>
		/// MAX limits the shapes per edge and sets the length of the pos and width arrays.
		/// </summary>
		private const int MAX = 25;

		#region Init
		public override void Init()
		{
            // Int1 indexes ShapeType for the scattered shapes, and Int2 divides the shape size for
            // outline width and allowed overlap. Frame size and frame shape are fields set here
            // and in OpenCSV, not parameters.
            info.Initialize(base.effectType, false, true, true, 
				new IntParameter(LanguageItem.SHAPE, 67, 0, Enum.GetNames(typeof(ShapeType)).Length - 1, LanguageItem.TYPE, ""),
				new IntParameter(LanguageItem.SHAPE, 15, 1, 1000, LanguageItem.SIZE, ""),
				new ColorParameter(LanguageItem.FRAME, Color.White, LanguageItem.FIRST_COLOR, true),
				new ColorParameter(LanguageItem.PARTY, Color.Blue, LanguageItem.SECOND_COLOR, true));
			frameWidth = 50;
			frameHeight = 50;
            frameShapeType = ShapeType.RECTANGLE;
		}

		public override IFilter Clone()
		{
			return Clone(new FrameParty(base.effectType));
		}

		#region Open, save CSV

		/// <summary>
		/// Reads, in order: Int2, frameWidth, frameHeight, Color1 and Color2. Int1 and
		/// frameShapeType are not read. If a parse fails, a developer error box is shown, and
		/// fields already assigned keep their new values.
		/// </summary>
		public override void OpenCSV(string file)
		{
			try
			{
				if (!Utility.ValidString(file))
					return;
				string[] values = filterIO.Split(file);
				int i = 0;
				info.Int2 = int.Parse(values[i++]);
				frameWidth = int.Parse(values[i++]);
				frameHeight = int.Parse(values[i++]);
				info.Color1 = FilterIO.StringToColor(values[i++]);
				info.Color2 = FilterIO.StringToColor(values[i++]);
			}
			catch (Exception e)
			{
				MyMsgBox.ErrorBoxDev(e);
				return;
			}
		}
		#endregion
		#endregion

		#region Constructors

		public FrameParty(EffectType effectType)
		{
			base.effectType = effectType;
			Init();
		}
		#endregion

		#region Border width
		public int BorderWidth
		{
			// Inverts Int2: Int2 = 51 reads as 0 and Int2 = 1 reads as 50. The setter ignores
			// values of 51 and above.
			get {return 51 - info.Int2;}
			set {if (value < 51) info.Int2 = 51 - value;}
		}
		#endregion

		/// <summary>
		/// For shapes already placed on the current edge, pos holds each shape's start coordinate
		/// along the edge and width holds its size. ClearPos resets them, using -1000 to mark an
		/// empty slot.
		/// </summary>
		int[] pos = new int[MAX];
		int[] width = new int[MAX];
		int frameWidth, frameHeight;
		ShapeType frameShapeType;

		/// <summary>
		/// Draws the source unscaled inside the frame of dstImg, cut to the frame shape.
		/// </summary>
		private void DrawOrgImage(Graphics g, Bitmap srcImg, Bitmap dstImg)
		{
			// The inner area is the canvas minus the frame on every side. The source is taken 1:1
			// from its top-left corner, so any part larger than the inner area is cut off.
			Rectangle rect = new Rectangle(frameWidth, frameHeight, dstImg.Width - 2 * frameWidth, dstImg.Height - 2 * frameHeight);
			if (frameShapeType == ShapeType.RECTANGLE)
			{
				g.DrawImage(srcImg, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel);
				return;
			}
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (TextureBrush br = new TextureBrush(srcImg))
			{
				// Shifts the texture origin so the source's top-left corner lands at the frame's
				// inner corner instead of the canvas origin.
				br.TranslateTransform(frameWidth, frameHeight);
				if (frameShapeType == ShapeType.CIRCLE) g.FillEllipse(br, rect);
				else g.FillPolygon(br, ShapeProvider.GetShape(frameShapeType, rect, 0, false), FillMode.Winding);
			}
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			int dX, dY;
			Bitmap tmp;
			// Okraj v Partymoni je ten z efektu Kolaz, teda pri Partymonoch nemoze byt kruhovy
			if (base.effectType == EffectType.PARTYMONE)
			{
				// For PARTYMONE the canvas only grows by the amount the frame exceeds a quarter of
				// the source. Example: a 400 px wide source with frameWidth 50 gives max(0,
				// 50-100) = 0, so the frame covers the source's edges.
				dX = Math.Max(0, frameWidth - srcImg.Width / 4);
				dY = Math.Max(0, frameHeight - srcImg.Height / 4);
				tmp = MyImage.NewImage(srcImg, srcImg.Width + 2 * dX, srcImg.Height + 2 * dY);
			}
			else
			{
				dX = 0;
				dY = 0;
				tmp = MyImage.NewImage(srcImg, srcImg.Width + 2 * frameWidth, srcImg.Height + 2 * frameHeight);
			}
            
			Graphics g = Graphics.FromImage(tmp);
			//	Podklad podla vybraneho efektu
            g.Clear(      info.Color1);

            Rectangle srcRect = new Rectangle(frameWidth, frameHeight, tmp.Width - 2*frameWidth, tmp.Height - 2*frameHeight);

            if (base.effectType == EffectType.PARTYMONE)
			{
                if(frameShapeType == ShapeType.RECTANGLE)
                {	
                    // The source rectangle starts at frameWidth - dX, so each source pixel lands
                    // dX further right on the canvas, the same offset as the enlarged canvas.
                    g.DrawImage(   srcImg, 
                                        srcRect, 
                                        frameWidth - dX, 
                                        frameHeight - dY,
                                        srcRect.Width,
                                        srcRect.Height,
                                        GraphicsUnit.Pixel);
                }
                else
                {
				    g.SmoothingMode = SmoothingMode.AntiAlias;
					Bitmap tmp2 = null;
				    TextureBrush br;
					// With no frame, dX and dY are 0 and canvas coordinates equal source
					// coordinates, so the source itself can serve as the texture.
					if (frameWidth == 0 && frameHeight == 0)
					{
						br = new TextureBrush(srcImg);
					}
					else
					{
                        //  Textura je z obrazka oSIZE x SIZE posunieho o frameW x frameH
						tmp2 = (Bitmap) tmp.Clone();
						Graphics g2 = Graphics.FromImage(tmp2);
						//	Kvoli tmu celemu zdrziavaniu sa vykreslujem na bitmapu s okrajom a tu vykreslujem originalny obrazok
						//	Teda je to presne podla ocakavania
						g2.DrawImage(   srcImg, 
											srcRect, 
											frameWidth - dX, 
											frameHeight - dY,
											srcRect.Width,
											srcRect.Height,
											GraphicsUnit.Pixel);
						// The texture is a full canvas-sized copy, so its pixels line up with
						// canvas coordinates without any brush transform.
						br = new TextureBrush(tmp2);
						g2.Dispose();
						g2 = null;
						Utility.DisposeImage(ref tmp2);
					}
					// Pri eliptickom okrajovi obrazok nie je vypnuty, teda prekryva to, co sa vykresli dolu
					if (frameShapeType == ShapeType.CIRCLE)
					{
						g.FillEllipse(br, srcRect);
					}
					else
					{
                        PointF[] points = ShapeProvider.GetShape(frameShapeType, srcRect, 0, false);						
						g.FillPolygon(br, points, FillMode.Winding);
					}
					br.Dispose();
					br = null;
				}
			}
			else
				DrawOrgImage(g, srcImg, tmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			SolidBrush brush = new SolidBrush(Color.White);
			TextureBrush picbrush = new TextureBrush(srcImg);
			Pen pen = new Pen(info.Color1, 1);
            // V Partymoni je okraj ovela mensi
			int partyM = frameShapeType == ShapeType.RECTANGLE ? frameWidth / 2 : 2 * frameWidth / 3;
			// Cleared before each edge, so overlap is checked only between shapes on the same
			// edge.
			ClearPos();
			// vlavo
			for (int i = 0; i < MAX; i++)
			{
				// Size is partyM plus a random part of up to about frameWidth, capped at a quarter
				// of the canvas width. x falls between -size and roughly 1.5 * partyM, so shapes
				// straddle the left edge.
				int size = Math.Min(tmp.Width / 4, partyM + Utility.Rand(rand, frameWidth));
				int x = -size + Utility.Rand(rand, 3 * partyM /2+ size);
				int y = -size + Utility.Rand(rand, tmp.Height);
				int angle = Utility.Rand(rand, 360);
				// GetY returns -1000 after 100 colliding tries, which ends this edge early with
				// fewer than MAX shapes.
				y = GetY(y, size, tmp.Height, rand);
				if (y == -1000) break;
				pos[i] = y;
				width[i] = size;
                // PARTYMONE fills shapes with the untranslated source texture. The other types use
                // a solid colour: a random colour per shape for COLLAGE_MONGLES, otherwise Color2.
                if (base.effectType == EffectType.PARTYMONE)
                {
                    DrawShape(g, picbrush, pen, i, x, y, size, angle);
                }
                else
                {
                    brush.Color = base.effectType == EffectType.COLLAGE_MONGLES ? PMS.RandomColor(rand, false) : info.Color2;
                    DrawShape(g, brush, pen, i, x, y, size, angle);
                }
			}
			ClearPos();
			// vpravo
			for (int i = 0; i < MAX; i++)
			{
				int size = Math.Min(tmp.Width / 4, partyM + Utility.Rand(rand, frameWidth));
				// Same as the left edge, but the band starts at the canvas width minus frameWidth
				// minus size.
				int x = tmp.Width - frameWidth - size + Utility.Rand(rand, 3 * partyM / 2 + size);
				int y = -size + Utility.Rand(rand, tmp.Height);
				int angle = Utility.Rand(rand, 360);
				y = GetY(y, size, tmp.Height, rand);
				if (y == -1000) break;
				pos[i] = y;
				width[i] = size;
                if (base.effectType == EffectType.PARTYMONE)
                {
                    DrawShape(g, picbrush, pen, i, x, y, size, angle);
                }
                else
                {
                    brush.Color = base.effectType == EffectType.COLLAGE_MONGLES ? PMS.RandomColor(rand, false) : info.Color2;
                    DrawShape(g, brush, pen, i, x, y, size, angle);
                }
			}
			ClearPos();
			// hore
			for (int i = 0; i < MAX; i++)
			{
				// The top and bottom edges size shapes by frameHeight and the canvas height, and
				// search along x for a free spot, reusing GetY with the canvas width.
				int size = Math.Min(tmp.Height / 4, partyM + Utility.Rand(rand, frameHeight));
				int x = frameWidth + Utility.Rand(rand, tmp.Width - frameWidth);
				int y = -size + Utility.Rand(rand, 3 * partyM / 2 + size);
				int angle = Utility.Rand(rand, 360);
				x = GetY(x, size, tmp.Width, rand);
				if (x == -1000) break;
				pos[i] = x;
				width[i] = size;
                if (base.effectType == EffectType.PARTYMONE)
                {
                    DrawShape(g, picbrush, pen, i, x, y, size, angle);
                }
                else
                {
                    brush.Color = base.effectType == EffectType.COLLAGE_MONGLES ? PMS.RandomColor(rand, false) : info.Color2;
                    DrawShape(g, brush, pen, i, x, y, size, angle);
                }
			}
			ClearPos();
			// dole
			for (int i = 0; i < MAX; i++)
			{
				int size = Math.Min(tmp.Height / 4, partyM + Utility.Rand(rand, frameHeight));
				int x = frameWidth + Utility.Rand(rand, tmp.Width - frameWidth);
				// The band starts at the canvas height minus frameHeight minus size, so shapes
				// straddle the bottom edge.
				int y = tmp.Height - frameHeight - size + Utility.Rand(rand, 3 * partyM / 2 + size);
				int angle = Utility.Rand(rand, 360);
                x = GetY(x, size, tmp.Width, rand);
				if (x == -1000) break;
				pos[i] = x;
				width[i] = size;
                if (base.effectType == EffectType.PARTYMONE)
                {
                    DrawShape(g, picbrush, pen, i, x, y, size, angle);
                }
                else
                {
                    brush.Color = base.effectType == EffectType.COLLAGE_MONGLES ? PMS.RandomColor(rand, false) : info.Color2;
                    DrawShape(g, brush, pen, i, x, y, size, angle);
                }
			}

			picbrush.Dispose();
			g.Dispose();
			g = null;
            return ApplyBrush(srcImg, tmp);
		}

		/// <summary>
		/// Fills a ShapeType Int1 polygon of size w at (x, y), rotated by a. The outline pen width
		/// is w / Int2, at least 1: w = 40 with Int2 = 10 gives 4 px.
		/// </summary>
		private void DrawShape(Graphics g, Brush brush, Pen pen, int i, int x, int y, int w, int a)
		{
			// Pokreslenie tvarom
			PointF[] points = ShapeProvider.GetShape((ShapeType) info.Int1, x, y, w, w, a, true);
			g.FillPolygon(brush, points, FillMode.Winding);	
			// OKRAJ
			if (info.Int2 == 51)	// 51 = bez okraja
				return;
			else if (info.Int2 == 0)	// 0 = je vypalena poloha
				return;
			else 
			{
				pen.Width = Math.Max(1, w / info.Int2);
				g.DrawPolygon(pen, points);
			}
		}

		/// <summary>
		/// Draws a new coordinate along the edge until it is clear of the stored shapes, trying at
		/// most 100 times. It serves x as well as y.
		/// </summary>
		private int GetY(int y, int w, int h, Random rand)
		{
			// atomuj, kym sa nenajde take y, ktore nebude kolidovat s ostatnymi vykreslenymi tvarmi
			int count = 0;
			while (InPos(y, w) && count < 100)
			{
				y = -w + Utility.Rand(rand, h);
				count++;
			}
			if (count == 100)
				return -1000;
			return y;
		}

		private void ClearPos()
		{
			#region FOR
			for (int i = 0; i < pos.Length; i++)
			{
				pos[i] = -1000;
				width[i] = 0;
			}
			#endregion
		}

		private bool InPos(int y, int w)
		{
			#region FOR
			for (int i = 0; i < pos.Length; i++)
			{
				// Tests whether two intervals overlap. Each interval is shortened by size / Int2,
				// so neighbours may overlap by about their outline width. Example: a stored shape
				// at 100 of width 40 with Int2 = 10 occupies 100..136, so y = 130 collides.
				if ((y <= pos[i] && y + w - w / info.Int2 >= pos[i]) ||	// A|B
					(pos[i] <= y && pos[i] + width[i] - width[i] / info.Int2 >= y))	// B|A
					return true;
			}
			#endregion
			return false;
		}
	}
	/// <summary>
	/// Each output pixel samples the source along the same angle from the centre, at radius
	/// sqrt(distance) * Int1.
	/// </summary>
	public class TimeWarp : Filter
	{
		public override void Init()
		{
			base.effectType = EffectType.TIME_WARP;
			info.Initialize(base.effectType, false, false, true, 
				new IntParameter(LanguageItem.STRENGTH, 10, 0, 100, LanguageItem.PERCENTS, ""));
		}
		public override IFilter Clone()
		{
			return Clone(new TimeWarp());
		}

		#region Additional filter values

		public override int GetParamCount()
		{
			return 20;
		}

		public override int GetParamMainIndex()
		{
			return 10;
		}

		public override void SetParam(int index)
		{
			// Maps a preset index to strength: 0 gives 2, 19 gives 40, and the main index 10 gives
			// 22.
			info.Int1 = 2 + 2 * index;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}
		#endregion

		#region Constructors

		public TimeWarp()
		{
			Init();
		}
		#endregion

		public override Bitmap Apply(Bitmap srcImg)
		{
			int amount = info.Int1;
			int width = srcImg.Width;
			int height = srcImg.Height;

			double[,,] matrix = new double[width, height, 2];
			Point centre = new Point(width / 2, height / 2);
            int x, y;
            double theta, dist, R, dX, dY;
			// Despite the names, row walks x across the width and col walks y down the height,
			// matching the [width, height, 2] matrix.
			for (int row = 0; row < width; row++)
			{
				for (int col = 0; col < height; col++)
				{
					x = row - centre.X;
					y = col - centre.Y;

					theta = Math.Atan2(y, x);
					dist = MyMath.Pythagoras(x, y);
					// With amount 10: a pixel 100 px from the centre samples 100 px out
					// (unchanged), one 25 px out samples 50 px, and one 400 px out samples 200 px.
					R = Math.Sqrt(dist) * amount;

					dX = centre.X + R * Math.Cos(theta);

					// A sample outside the image is replaced by 0 on that axis, so it reads from
					// the left column or the top row.
					if (dX >= 0 && dX < width)
						matrix[row, col, 0] = dX;
					else
						matrix[row, col, 0] = 0;

					dY = centre.Y + R * Math.Sin(theta);

					if (dY >= 0 && dY < height)
						matrix[row, col, 1] = dY;
					else
						matrix[row, col, 1] = 0;
				}
			}
			// finalize
            return ApplyBrush(srcImg, Deform.OffsetFilterAntiAlias(srcImg, matrix, false));
		}
	}

    /// <summary>
    /// Inside the largest centred circle, a pixel at distance r from the centre takes the source at
    /// distance radius - r along the same angle, turning the centre and the rim inside out. Bool1
    /// crops the result to a square, and Bool2 keeps the background transparent instead of using
    /// Color1.
    /// </summary>
    public class InsideOut : Filter
    {
        public override void Init()
        {
            base.effectType = EffectType.INSIDE_OUT;
            info.Initialize(base.effectType, false, false, true, null, null, null, null,
				new BoolParameter(LanguageItem.CROP, true, LanguageItem.ROUND),
                new BoolParameter(LanguageItem.TRANSPARENT, false, LanguageItem.ENABLED),
                null,
                new ColorParameter(LanguageItem.BACKGROUND, Color.White, LanguageItem.COLOR),
                null, null, null, null);
        }

        public override IFilter Clone()
        {
            return Clone(new InsideOut());
        }

        public InsideOut()
        {
            Init();
        }

        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // center
            double xCentre = width / 2.0;
            double yCentre = height / 2.0;

            // This is the radius of the inscribed circle: a 400x300 image gives 150.
            double radius = Math.Min(xCentre, yCentre);

            Bitmap tmp = MyImage.NewImage(srcImg);

            BitmapData dstData = Utility.LockBits(tmp, width, height);
            BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
            // Bytes of row padding after width four-byte pixels; they are skipped at the end of
            // each row.
            int offset = srcData.Stride - width * 4;
            byte* src = (byte*)srcData.Scan0.ToPointer();
            byte* _src = src;
            byte* dst = (byte*)dstData.Scan0.ToPointer();

            double x, y;
            for (int row = 0; row < height; row++)
            {
                y = row - yCentre;
                for (int col = 0; col < width; col++, _src += 4, dst += 4)
                {
                    x = col - xCentre;
                    double r = MyMath.Pythagoras(x, y);
                    // Pixels outside the circle are skipped and keep whatever NewImage put into
                    // tmp.
                    if (r > radius)
                        continue;

                    double a = Math.Atan2(y, x);

                    // With radius 150, the centre pixel samples the rim, 150 px out, and a pixel
                    // at r = 150 samples the centre.
                    double delta = radius - r;
                    double newR = yCentre + delta * Math.Sin(a);
                    double newC = xCentre + delta * Math.Cos(a);

                    // Writes an interpolated sample of the source at (newC, newR) into the current
                    // dst pixel, using the source stride to address rows.
                    ClampBicubic(width, height, newC, newR, dst, src, srcData.Stride);
                    // On the outermost one-pixel ring, alpha is scaled by radius - r, which lies
                    // in 0..1, to soften the rim: r = 149.5 halves alpha.
                    if (r >= radius - 1)
                    {
                        double f = radius - r;
                        *(dst + 3) = (byte)(f * *(dst + 3));
                    }
                }
                _src += offset;
                dst += offset;
            }
            Utility.UnlockBits(tmp, dstData);
            Utility.UnlockBits(srcImg, srcData);
            int w = width, h = height;
            // Runs when cropping or when an opaque background is needed. The image is centred, so
            // negative offsets crop it: 400x300 cropped to 300x300 is drawn at (-50, 0).
            if (info.Bool1 || !info.Bool2)
            {
                if (info.Bool1)
                {
                    w = Math.Min(width, height);
                    h = w;
                }
                Bitmap dstImg;
                if (info.Bool2)
                    dstImg = MyImage.NewImage(tmp, w, h);
                else
                    dstImg = MyImage.NewImage(tmp, w, h, info.Color1);
                Graphics g = Graphics.FromImage(dstImg);
                g.SmoothingMode = SmoothingMode.None;
                g.DrawImage(tmp, (w - width) / 2, (h - height) / 2);
                g.Dispose();
                g = null;
                Utility.DisposeImage(ref tmp);
                tmp = dstImg;
            }

            return ApplyBrush(srcImg, tmp);
        }
    }

    /// <summary>
    /// Splits the image into an Int1 x Int1 grid and redraws each cell as a tile with jittered
    /// size, position and rotation. When layers are exported, each tile becomes a separate layer
    /// instead.
    /// </summary>
    public class BrokenGlass : Filter
    {
        public override void Init()
        {
            base.effectType = EffectType.BROKEN_GLASS;
            info.Initialize(base.effectType, false, false, true,
                new IntParameter(LanguageItem.NUMBER, 16, 2, 50, LanguageItem.COUNT, ""),
                new IntParameter(LanguageItem.SPACE, 60, 0, 100, LanguageItem.CRACKS, "px"),
                null, null,
                new BoolParameter(LanguageItem.ROTATE, true, LanguageItem.SPLINTERED),
                new BoolParameter(LanguageItem.SHADOW, true, LanguageItem.AMOUNT),
                new BoolParameter(LanguageItem.TRANSPARENT, false, LanguageItem.ENABLED),
                new ColorParameter(LanguageItem.BACKGROUND, Color.White, LanguageItem.COLOR),
                new ColorParameter(LanguageItem.LINE, Color.White, LanguageItem.BORDER),
                null, null, null);
            info.HasLayers = true;
        }

        public override void RandomValues()
        {
            base.RandomValues();
            // Int1 is the tile count per side and Int2 is the spacing, which controls tile size
            // relative to its cell.
            info.Int1 = Utility.Rand(rand, 5, 21);
            info.Int2 = Utility.Rand(rand, 20, 81);
            // rand.Next(100) > 75 holds for 24 of the 100 values, so about a quarter of the time
            // the crack line matches the background colour.
            if (rand.Next(100) > 75)
                info.Color2 = info.Color1;
        }

        public override IFilter Clone()
        {
            return Clone(new BrokenGlass());
        }

        #region Additional filter values

        public override int GetParamCount()
        {
            return 16;
        }

        public override void SetParam(int index)
        {
            // Maps a preset index to tiles per side: 0 gives 5 and 15 gives 20.
            info.Int1 = 5 + index;
        }

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1(language);
        }
        #endregion

        #region Constructors

        public BrokenGlass()
        {
            Init();
        }
        #endregion

        public override Bitmap Apply(Bitmap srcImg)
        {
            return Apply(srcImg, LanguageType.ENGLISH);
        }

        public override unsafe Bitmap Apply(Bitmap srcImg, LanguageType language)
        {
            // Cleared first so that layers from an earlier run are not kept.
            layerInfo.Clear();

            int w = info.Int1;
            int space = info.Int2;

            // velkost jedneho kvadratu
            float sW = (float)srcImg.Width / w;
            float sH = (float)srcImg.Height / w;

            // A tile covers (20 + space) / 120 of its cell. With space 60 that is two thirds: a
            // 400 px image with 16 tiles has 25 px cells and tiles about 16.7 px wide.
            float stepW = sW * (20 + space) / 120;
            float stepH = sH * (20 + space) / 120;

            // b is the shadow offset and also sets the outline width b / 3. It is at least 4.
            int b = (int)Math.Max(4, Math.Min(stepW, stepH) / 10);

            Bitmap dstImg;
            if (info.Bool3)
                dstImg = MyImage.NewImage(srcImg);
            else
                dstImg = MyImage.NewImage(srcImg, info.Color1);

            Graphics g = Graphics.FromImage(dstImg);
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            float x = 0;
            float y = 0;

            float dX = 0, dY = 0;
            // These offsets centre a tile of step size inside its cell.
            float offsetX = (sW - stepW) / 2;
            float offsetY = (sH - stepH) / 2;
            SolidBrush brush = new SolidBrush(Color.FromArgb(50, Color.Black));
            Pen pen = new Pen(info.Color2, Math.Max(1, b / 3));
            Matrix m = new Matrix();
            for (int col = 0; col < w; col++)
            {
                x = col * sW;
                dX = col * sW + offsetX;
                for (int row = 0; row < w; row++)
                {
                    try
                    {
                        y = row * sH;
                        dY = row * sH + offsetY;
                        // vyzdvihnutie priesecniku
                        float _col = Math.Abs(w / 2 - col);
                        float _row = Math.Abs(w / 2 - row);
                        // Tiles grow with their squared distance from the grid centre. With w =
                        // 16, a corner tile has _col = _row = 8, and 8^4 / (16^4 / 16) = 1, so its
                        // size doubles before the random part is added. Tiles on the centre row or
                        // column get no growth.
                        float koef = (float)w * w * w * w / 16;

                        float sol = stepW + stepW * _col * _col * _row * _row / koef + Utility.Rand(rand, (int)stepW);
                        // Keeps the tile's height-to-width ratio equal to stepH / stepW.
                        float srw = sol * stepH / stepW;

                        int destX = (int)(dX - sol / 4 + Utility.Rand(rand, (int)(sol / 2)));
                        int destY = (int)(dY - srw / 2 + Utility.Rand(rand, (int)(srw / 2)));

                        // The random angle lies roughly within ±_col * _row degrees, so tiles
                        // farther from the centre can tilt more.
                        float angle = -_col * _row + Utility.Rand(rand, (int)(2 * _col * _row));

                        // ak zapnute vrstvy, nezapinam hranu, pretoze je pridana kvoli hrane
                        if (info.HasLayers && exportLayers && !isPreview)
                        {
                            Bitmap tmp = null;
                            // The extra b leaves room for the shadow. The Color2 rectangle then
                            // covers all but a b-wide strip of the translucent black on the right
                            // and bottom.
                            if (info.Bool2)
                                tmp = MyImage.NewImage(srcImg, (int)(sol + 2 * pen.Width + b), (int)(srw + 2 * pen.Width + b));
                            else
                                tmp = MyImage.NewImage(srcImg, (int)(sol + 2 * pen.Width), (int)(srw + 2 * pen.Width), info.Color2);

                            Graphics g2 = Graphics.FromImage(tmp);
                            if (info.Bool2)
                            {
                                brush.Color = Color.FromArgb(50, Color.Black);
                                g2.Clear(brush.Color);
                                brush.Color = info.Color2;
                                g2.FillRectangle(brush, 0, 0, sol + 2 * pen.Width, srw + 2 * pen.Width);
                            }
                            g2.DrawImage(srcImg,
                                new Rectangle((int)pen.Width, (int)pen.Width, (int)sol, (int)srw),
                                x,
                                y,
                                sW,
                                sH,
                                GraphicsUnit.Pixel);
                            g2.Dispose();
                            g2 = null;

                            layerInfo.Add(new LayerInfo(tmp,
                                LP.Text((int)language, LanguageItem.LAYER) + (layerInfo.Count + 1).ToString(),
                                destX,
                                destY,
                                angle));
                        }
                        else
                        {
                            // With Bool1, about half of the tiles are rotated about their own
                            // centre, and the transform is reset after each tile.
                            if (info.Bool1 && Utility.Rand(rand, 2) == 0)
                            {
                                m.Reset();
                                m.RotateAt(angle, new PointF(destX + sol / 2, destY + srw / 2));
                                g.Transform = m;
                                g.SmoothingMode = SmoothingMode.AntiAlias;
                            }
                            else
                            {
                                g.SmoothingMode = SmoothingMode.None;
                            }
                            if (info.Bool2)
                                g.FillRectangle(brush, new Rectangle(destX + b, destY + b, (int)sol, (int)srw));
                            g.DrawImage(srcImg,
                                new Rectangle(destX, destY, (int)sol, (int)srw),
                                x,
                                y,
                                sW,
                                sH,
                                GraphicsUnit.Pixel);
                            g.DrawRectangle(pen, new Rectangle(destX, destY, (int)sol, (int)srw));

                            if (info.Bool1)
                                g.ResetTransform();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing tile is reported, and the loop goes on with the next tile.
                        MyMsgBox.ErrorBoxDev(e);
                    }
                }
            }
            brush.Dispose();
            brush = null;
            pen.Dispose();
            pen = null;
            m.Dispose();
            m = null;
            g.Dispose();
            g = null;

            int width = srcImg.Width;
            int height = srcImg.Height;
            BitmapData dstData = Utility.LockBits(dstImg, width, height);
            BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);

            int offset = srcData.Stride - width * 4;

            byte* src = (byte*)srcData.Scan0.ToPointer();
            byte* dst = (byte*)dstData.Scan0.ToPointer();

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++, src += 4, dst += 4)
                {
                    // zaistime len subpixle, ktore netvoria hranu
                    if (*(dst + 3) > 128)
                        *(dst + 3) = *(src + 3);
                }
                src += offset;
                dst += offset;
            }
            Utility.UnlockBits(dstImg, dstData);
            Utility.UnlockBits(srcImg, srcData);

            return ApplyBrush(srcImg, dstImg);
        }
    }
}
