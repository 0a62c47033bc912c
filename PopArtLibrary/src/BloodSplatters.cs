/*
 * Paints blood-like splatters over a copy of the image with one shared SplatterBrush. A first pass
 * walks a grid whose cell size is the density and draws most cells. A second pass draws splatters
 * at random spots, and their count grows with weight and image area. The brush uses Color1, or a
 * random PMS color for each splatter when Bool1 is set, and ApplyBrush combines the result with
 * the source.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class BloodSplatters : Filter
	{
		public override void Init()
		{
            effectType = EffectType.BloodSplatters;
            info.Initialize(effectType, false, true, true, new IntParameter (LanguageItem.Density, 150, 30, 1000, LanguageItem.DensityText, "px"),   new IntParameter (LanguageItem.Weight, 25, 0, 100, LanguageItem.PercentAll, ""), new BoolParameter (LanguageItem.EnabledRND, false, LanguageItem.ColorsRnd), null, new ColorParameter (Color.FromArgb (168, 0, 0), LanguageItem.Color1), null);
        }

        public override void RandomValues()
        {
            info.Int1 = Utility.Rand(rand, 50, 351);
            info.Int2 = Utility.Rand(rand, 10, 41);
        }

        public override IFilter Clone()
        {
            return Clone(new BloodSplatters());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override void SetParam(int index)
        {
            // Twenty presets step density by 15: index 0 gives 30 and index 19 gives 315.
            info.Int1 = 30 + 15 * index; //density
            info.Int2 = 25; //weight
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is written into info before the text is read, so asking for a name also
            // replaces the current density and weight.
            SetParam(index);
            return info.TextInt12(language);
        }

        private SplatterBrush splatterBrush = new SplatterBrush(60, new Rectangle(0, 0, 1, 1), Color.Black, Color.White, true, System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, false, 0);
        public BloodSplatters()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap dstImg = (Bitmap)srcImg.Clone();
            int density = info.Int1;
            int weight = info.Int2;
            int width = dstImg.Width;
            int height = dstImg.Height;
            // Grid size in cells, at least one each way: a width of 600 with density 150 gives 4
            // columns.
            int x = Math.Max(1, width / density);
            int y = Math.Max(1, height / density);
            // Set once here, so every splatter uses Color1 unless Bool1 replaces the color for
            // each splatter below.
            splatterBrush.SetColors(info.Color1, Color.White, true, System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal);
            Graphics g = Graphics.FromImage(dstImg);
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    // The bound rises with weight in steps of ten: weight 25 gives 1 + 2 = 3.
                    if (Utility.Rand(rand, 1 + weight / 10) != 0)
                    {
                        if (info.Bool1)
                        {
                            splatterBrush.SetColors(ColorSpace.PMS.RandomColor(rand, false), Color.White, true, System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal);
                        }
                        // When the draw is zero the splatter is half again as large, so density
                        // 150 gives 225.
                        int size = (Utility.Rand(rand, 5) == 0) ? 3*density/2 : density;
                        splatterBrush.Hardness = Utility.Rand(rand, 60);
                        splatterBrush.FillSize = new Rectangle(i * density, j * density, size, size);
                        splatterBrush.Draw(g);
                    }
                }
            }
            // The count scales with weight and with the area in density-sized cells, and the long
            // cast keeps width * height from overflowing int. Example: 600 x 450 with density 150
            // and weight 25 gives 25 * 270000 / 22500 / 5 = 60.
            for (int i = (int)(weight * ((long)width * height) / (density * density) / 5), j = 0; j < i; j++)
            {
                if (info.Bool1)
                {
                    splatterBrush.SetColors(ColorSpace.PMS.RandomColor(rand, false), Color.White, true, System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal);
                }
                int size = (Utility.Rand(rand, 5) == 0) ? 3*density/2 : density;
                splatterBrush.Hardness = Utility.Rand(rand, 30, 50);
                // Shifting by half the density lets splatters start left of or above the image, so
                // the top and left edges get covered too.
                splatterBrush.FillSize = new Rectangle(-density / 2 + Utility.Rand(rand, Math.Max(1, width)), -density / 2 + Utility.Rand(rand, Math.Max(1, height)), size, size);
                splatterBrush.Draw(g);
            }
            g.Dispose();
            g = null;
            return ApplyBrush(srcImg, dstImg);
        }
	}

}
