/*
 * Tiles a kaleidoscope image into a staggered pattern. The source is shrunk to a count-by-count
 * tile and passed through one of two kaleidoscope filters, and copies are laid on a canvas in
 * offset columns. Init and RandomValues set the tile count (Int2), the value passed as Int1, a
 * rotation flag and the double-mode switch, while SetParam provides 40 presets. Apply writes the
 * settings into whichever kaleidoscope instance Bool2 selects before running it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class KaleidoscopePattern : Filter
	{
		#region "Variables"

		/// <summary>
		/// Both kaleidoscope instances are held for the filter's lifetime; Apply configures only
		/// the one it uses.
		/// </summary>
		private Kaleidoscope60 kaleidoscope = new Kaleidoscope60();
		private KaleidoscopeDouble kaleidoscopeDouble = new KaleidoscopeDouble();
		#endregion

        #region "IFilter Members"        

        public override void Init()
        {
            effectType = EffectType.KALEIDOSCOPEPATTERN;

			info.Initialize(
				effectType,
				false, false, true,
				new IntParameter(LanguageItem.EP_PANNING, 50, 0, 100, LanguageItem.BIGGER, "%"),
				new IntParameter(LanguageItem.EP_COUNT, 2, 1, 50, LanguageItem.COUNT),
				new BoolParameter(LanguageItem.EP_ROTATION, false, LanguageItem.EP_PANNING2),
				new BoolParameter(LanguageItem.KC_DOUBLE, false, LanguageItem.KC_DOUBLE_KALEIDOSCOPE));
		}

		public override void RandomValues()
		{
			info.RandomValues(rand);
			info.Int2 = Utility.Rand(rand, 1, 10);
		}

		public override IFilter Clone()
		{
			return base.Clone(new KaleidoscopePattern());
		}

		public override int GetParamCount()
        {
			return 40;
		}

		/// <summary>
		/// Indexes 0 to 19 give Int1 = 0 to 95 with Bool1 off, 20 to 39 give the same values with
		/// Bool1 on, and every preset uses a 3×3 tiling.
		/// </summary>
		public override void SetParam(int index)
        {
			if(index < 20)
			{
				info.Int1 = 5 * index;
				info.Bool1 = false;
			}
            else
            {
				info.Int1 = 5 * (index - 20);
				info.Bool1 = true;
			}
			info.Int2 = 3;
		}

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
	        return info.TextInt1Bool1(language, 1, 1);
        }
        #endregion		

        #region "Constructors"
       
		public KaleidoscopePattern()
		{
			Init();
		}
        #endregion

        #region "Operations"    
        
		public override Bitmap Apply(Bitmap srcImg)
		{
			if(info.Bool2)
			{
				kaleidoscopeDouble.info.Int1 = info.Int1;
				kaleidoscopeDouble.info.Int2 = info.Int1;
				kaleidoscopeDouble.info.Bool1 = info.Bool1;
				kaleidoscopeDouble.info.Bool2 = false;
				kaleidoscopeDouble.info.Bool3 = true;
			}
			else
			{
				kaleidoscope.info.Int1 = info.Int1;
				kaleidoscope.info.Bool1 = info.Bool1;
				kaleidoscope.info.Bool2 = false;
				kaleidoscope.info.Bool3 = true;
			}
			var count = info.Int2;
			// Integer division: a 1000×600 source with count 3 gives 333×200 tiles. The canvas is
			// later sized to tile × count, so it may be a few pixels smaller than the source.
			var tile = srcImg.Width / count;
			var tileH = srcImg.Height / count;
			var resize = new Resize(tile, tileH, InterpolationMode.Bicubic);
			var tileImg = resize.Apply(srcImg);

			if(info.Bool2)
			{
				kaleidoscopeDouble.Apply(ref tileImg);
			}
			else
			{
				kaleidoscope.Apply(ref tileImg);
			}
			// Two pixels are trimmed from the step so neighbouring tiles overlap slightly.
			// Math.Max keeps a step of at least 1.
			tile = Math.Max(1, tileImg.Width - 2);
			tileH = Math.Max(1, tileImg.Height - 2);
			// The background is the colour sampled a quarter of the way into the tile, so any gaps
			// between tiles blend with it.
			var img = MyImage.NewImage(srcImg, tile * count, tileH * count, tileImg.GetPixel(tile / 4, tileH / 4));
			var g = Graphics.FromImage(img);
			g.SmoothingMode = SmoothingMode.None;
			var shift = tile / 4;
			var shiftNeg = -tile / 2;
			var shiftY = 0;
			var shiftYNeg = tileH / 2;
			var dist = tile / 2;

			// Counting to count + 1 covers the edges that the negative shifts leave. Columns
			// advance by 1.5 tiles. Example: with tile 100, the first copies land at x = −25, 125,
			// 275 and the second copies at x = 50, 200, 350, raised half a tile.
			for(var i = 0; i < count + 1; i++)
			{
				for(var j = 0; j < count + 1; j++)
				{
					g.DrawImage(tileImg, i * (tile + dist) - shift, j * tileH - shiftY);
					g.DrawImage(tileImg, i * (tile + dist) - shiftNeg, j * tileH - shiftYNeg);
				}
			}
			g.Dispose(); g = null;
			Utility.DisposeImage(ref tileImg);
			return ApplyBrush(srcImg, img);
		}
		#endregion
	}
}
