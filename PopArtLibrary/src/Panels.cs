/*
 * Cuts the source into a grid of Int1 columns by Int2 rows and runs each cell through a filter
 * chosen by the effect type given to the constructor, using settings stored per cell. The filtered
 * cells are drawn onto a larger canvas with Int3 pixels of Color1 between them. Init allocates the
 * per-cell grids in info that the effect type needs and fills them through RandomColors. Apply
 * creates a single filter instance, feeds it each cell's stored values in turn, disposes it at the
 * end and hands the canvas to ApplyBrush.
 */
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	//
	// class Panels
	//
    public class Panels : Filter
	{
		#region Main

		//
		// Konstruktor
		//
		public Panels(EffectType effectType)
		{
			this.effectType = effectType;

            Init();
		}

		/// <summary>
		/// Upper bound for columns and rows, and the side length of every per-cell grid, so cell
		/// values exist for any grid size the parameters allow.
		/// </summary>
		const int MAX_SIZE = 20;
 
		//
		// init
		//
		public override void Init()
		{
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.Columns, 4, 1, MAX_SIZE, 
                    LanguageItem.Horizontal, ""),
                new IntParameter(LanguageItem.Rows, 4, 1, MAX_SIZE, 
                    LanguageItem.Vertical, ""),
                new IntParameter(LanguageItem.Spacing, 0, 0, 200, 
                    LanguageItem.Spacing, "px"),
                null, null, null, null,
                new ColorParameter(Color.White, LanguageItem.BackgroundColor),
                null, null, null, null);

            // Psychedelic stores two integers per cell, the two hue types store one, and the neon
            // and threshold types store two colours; other types get no grid.
            if (effectType == EffectType.Panels_Psychedelic)
            {
                info.SetInts(ref info.ints1, MAX_SIZE);
                info.SetInts(ref info.ints2, MAX_SIZE);
            }
            else if ((effectType == EffectType.Panels_HSLHue) ||
                (effectType == EffectType.Panels_Hue))
            {
                info.SetInts(ref info.ints1, MAX_SIZE);
            }
            else if ((effectType == EffectType.Panels_NeonColor) ||
                (effectType == EffectType.Panels_Neon) ||
                (effectType == EffectType.Panels_Threshold))
            {
                info.SetColors(ref info.colors1, MAX_SIZE);
                info.SetColors(ref info.colors2, MAX_SIZE);
            }

            RandomColors();
		}

        public override void RandomValues()
        {
            // Random grids are square, 2 to 10 cells a side; spacing is 0 when the draw from 0–99
            // exceeds 50, and otherwise 0 to 10 pixels.
            info.Int1 = info.Int2 = 2 + rand.Next(9);
            info.Int3 = rand.Next(100) > 50 ? 0 : rand.Next(11);
            RandomColors();
        }

        public override void RandomColors()
        {
            int cols = info.Int1;
            int rows = info.Int2;
            int r0 = Utility.Rand(rand, 361);
            // All 20×20 cells are filled regardless of the current grid size, so enlarging the
            // grid later finds values already present.
            for (int y = 0; y < MAX_SIZE; y++ )
            for (int x = 0; x < MAX_SIZE; x++)
            {
                if (effectType == EffectType.Panels_Psychedelic)
                {
                    info.SetInt1(Utility.Rand(rand, MAX_SIZE, 81), x, y);
                    // The range of the second Psychedelic value depends on whether the first
                    // exceeds 50.
                    info.SetInt2(Utility.Rand(rand, 8, 
                        info.GetInt1(x, y) > 50 ? 13 : 33), x, y);
                }
                else if (effectType == EffectType.Panels_HSLHue)
                {
                    // Hues advance in proportion to the product (x+1)(y+1), using integer
                    // division, from a random start; e.g. with a 4×4 grid and r0 0, cell (1,2)
                    // gives 6·360/16 = 135.
                    info.SetInt1((r0 + ((x + 1) * (y + 1)) * 360 / (cols * rows)) 
                        % 360, x, y);
                }
                else if (effectType == EffectType.Panels_Hue)
                {
                    info.SetInt1(-180 + Utility.Rand(rand, 361), x, y);
                }
				else if ((effectType == EffectType.Panels_NeonColor) ||
                    (effectType == EffectType.Panels_Neon) ||
                    (effectType == EffectType.Panels_Threshold))
                {
                    info.SetColor1(ColorSpace.PMS.RandomColor(rand, true), x, y);
                    info.SetColor2(ColorSpace.PMS.RandomColor(rand, true), x, y);
                }
            }
        }

		//
		// clone
		//
		public override IFilter Clone()
		{
			return base.Clone(new Panels(effectType));
		}

		//
		// GetParamCount
		//
		public override int GetParamCount()
		{
            return 9;
		}

		//
		// SetParam
		//
		public override void SetParam(int index)
		{
			// Nine presets: grids from 2×2 to 10×10, with spacing 5 for indices 0–2, 2 for 3–6 and
			// 1 for 7–8; e.g. index 4 gives a 6×6 grid with 2-pixel gaps.
			info.Int1 = 2 + index;
            info.Int2 = 2 + index;
            info.Int3 = 5;
            if (index > 2)
            {
                info.Int3 = 2;
            }
            if (index > 6)
            {
                info.Int3 = 1;
            }
		}

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt12(language);
        }
		
		#endregion

		#region Apply

		//
		// apply
		//
		public override Bitmap Apply(Bitmap srcImg)
		{
            // The canvas grows by one gap per boundary between cells; e.g. 4 columns with 5-pixel
            // spacing add 15 pixels of width.
            int cols = info.Int1;
            int rows = info.Int2;
            int delta = info.Int3;
            
            //vytvor platno
            Bitmap rImg = MyImage.NewImage(srcImg,
                srcImg.Width + ((cols - 1) * delta),
                srcImg.Height + ((rows - 1) * delta), 
                info.Color1);
            Graphics g = Graphics.FromImage(rImg);

			// Only the filter matching the effect type is created; its settings are overwritten
			// for each cell inside the loop, so one instance serves every cell.
			Psychedelic ps = null;
			FotoviewLibrary.Hue hue = null;
			HSLCorrection hsl = null;
			NeonArt neonArt = null;
			UnsharpMask unsharp = null;
			Threshold threshold = null;
			
			if (effectType == EffectType.Panels_Psychedelic)
			{
				ps = new Psychedelic();
			}
			else if (effectType == EffectType.Panels_Hue)
			{
                hue = new FotoviewLibrary.Hue();
			}
			else if (effectType == EffectType.Panels_HSLHue)
			{
                hsl = new HSLCorrection();
			}
			else if (effectType == EffectType.Panels_NeonColor)
			{
				neonArt = new NeonArt();
			}
			else if (effectType == EffectType.Panels_Neon)
			{
                // The neon variant is an edge-extracting unsharp mask with a fixed Int1 of 20 and
                // a colour set per cell.
                unsharp = new UnsharpMask(EffectType.ExtractEdge_Sharp);
                unsharp.info.Int1 = 20;
			}
			else if (effectType == EffectType.Panels_Threshold)
			{
                threshold = new Threshold();
                threshold.info.Int1 = 128;
			}

            //rozmery vseobecneho wedla
            int w = (srcImg.Width / cols  + 1);
            // Tiles are one pixel wider and taller than an even split, so the tiles always reach
            // the image edge, and the last one takes what is left; e.g. width 100 over 3 columns
            // gives 34, 34 and 32.
            int h = (srcImg.Height / rows + 1);

            Bitmap srcSub = null, dstSub = null;

            for (int y = 0; y < rows; y++)
			for (int x = 0; x < cols; x++)
            {
                //rozmer tohto konkretneho wedla 
                //(posledne su iba take aby vypinali)
                int wd = ((x == cols - 1) ? (srcImg.Width - (x * w)) : System.Math.Min(w, srcImg.Width - (x * w)));
                // Because the tile size is rounded up, the remainder can be zero or negative; e.g.
                // width 9 over 4 columns gives tiles of 3 at offsets 0, 3 and 6 and nothing for
                // the fourth.
                int hd = ((y == rows - 1) ? (srcImg.Height - (y * h)) : System.Math.Min(h, srcImg.Height - (y * h)));

                // Cells with no pixels are skipped, so their slot on the canvas stays background.
                if ((wd > 0) && (hd > 0))
                {
                    srcSub = MyImage.Clone(srcImg, new Rectangle(x * w, y * h, wd, hd));

                    if (effectType == EffectType.Panels_Psychedelic)
                    {
						ps.info.Int1 = info.GetInt1(x, y);
						ps.info.Int2 = info.GetInt2(x, y);
						dstSub = ps.Apply(srcSub);
                    }
                    else if (effectType == EffectType.Panels_Hue)
                    {
                        hue.info.Int1 = info.GetInt1(x, y);
                        dstSub = hue.Apply(srcSub);
                    }
                    else if (effectType == EffectType.Panels_HSLHue)
                    {
						hsl.info.Int1 = info.GetInt1(x, y);
						dstSub = hsl.Apply(srcSub);
                    }
                    else if (effectType == EffectType.Panels_NeonColor)
                    {
                        neonArt.Color1 = info.GetColor1(x, y);
                        neonArt.Color2 = info.GetColor2(x, y);
                        dstSub = neonArt.Apply(srcSub);
                    }
                    else if (effectType == EffectType.Panels_Neon)
                    {
                        unsharp.info.Color1 = info.GetColor1(x, y);
                        dstSub = unsharp.Apply(srcSub);
                    }
                    else if (effectType == EffectType.Panels_Threshold)
                    {
                        threshold.Color1 = info.GetColor1(x, y);
                        threshold.Color2 = info.GetColor2(x, y);
                        dstSub = threshold.Apply(srcSub);
                    }
                    else
                    {
                        dstSub = srcSub;
                    }
					
                    if (dstSub != null)
                    {
                        // Each cell moves right and down by one gap per preceding column or row,
                        // and the filter output is drawn at its own size without scaling.
                        g.DrawImage(dstSub,
                            new Rectangle(
                                x * w + ((x > 0) ? x * delta : 0),
                                y * h + ((y > 0) ? y * delta : 0),
                                dstSub.Width, dstSub.Height),
                            0, 0, dstSub.Width, dstSub.Height,
                            GraphicsUnit.Pixel);
                        Utility.DisposeImage(ref dstSub);
                    }
                    Utility.DisposeImage(ref srcSub);
                }
            }

			// Only the instance created above is non-null and gets disposed.
			if (ps != null)
			{
				ps.Dispose();
			}
			if (hue != null)
			{
				hue.Dispose();
			}
			if (hsl != null)
			{
				hsl.Dispose();
			}
			if (neonArt != null)
			{
				neonArt.Dispose();
			}
			if (unsharp != null)
			{
				unsharp.Dispose();
			}
			if (threshold != null)
			{
				threshold.Dispose();
			}

            g.Dispose();
            g = null;

			return ApplyBrush(srcImg, rImg); // vyuzit oznaceny obdlznik
		}		

		#endregion
    }
	//
    // class Panels
    //
}
