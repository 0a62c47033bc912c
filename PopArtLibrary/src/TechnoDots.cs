/*
 * Makes halftone dot patterns in two variants chosen by effectType. TechnoDots passes the image
 * straight to a shared Halftone with its grid size, angle and colors. TechnoGradientDots first
 * renders a shared Gradient that runs from white to a gray set by the intensity, then hands it to
 * the halftone along with the source. It does this on a rotated canvas through RotateEffect, so
 * the dot grid is turned by Int4 degrees. Both helper objects get their settings rewritten on
 * every call, and ApplyBrush merges the result with the source.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class TechnoDots : Filter
	{
		public override void Init()
		{
            // effectType must be set before Init runs, which is why the constructor assigns it
            // first, because the two variants get different parameter sets.
            if (effectType == EffectType.TechnoGradientDots)
            {
                info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.GridSize, 20, 1, 1000, LanguageItem.Pixels, "px"), new IntParameter(LanguageItem.Intensity, 150, 0, 255, LanguageItem.PercentAll, ""), new IntParameter(LanguageItem.Direction, 45, 0, 360, LanguageItem.Degrees, ""), new IntParameter(LanguageItem.Angle, 50, 0, 360, LanguageItem.Level, ""), null, null, new BoolParameter(LanguageItem.UseWidth, true, LanguageItem.TechnoWidthText), new BoolParameter(LanguageItem.UseHeight, false, LanguageItem.TechnoHeightText), new BoolParameter(LanguageItem.Crease, false, LanguageItem.CreaseText), null, null, null, new ColorParameter(LanguageItem.ForeColor, Color.FromArgb(229, 1, 138), LanguageItem.Foreground), new ColorParameter(LanguageItem.BackColor, Color.FromArgb(51, 0, 127), LanguageItem.Parts), null, null, null, null, new ListParameter(LanguageItem.Shape, 0, LanguageItem.Linear, "", false, new LanguageItem[] { LanguageItem.Circular, LanguageItem.Elliptical, LanguageItem.Square, LanguageItem.Diamond }), null, null);
            }
            else
            {
                info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.GridSize, 10, 1, 100, LanguageItem.Pixels, "px"), new IntParameter(LanguageItem.Angle, 50, 0, 360, LanguageItem.Level, ""), new BoolParameter(LanguageItem.UseWidth, true, LanguageItem.TechnoWidthText), new BoolParameter(LanguageItem.CenterSquares, false, LanguageItem.CenterSquaresText), new ColorParameter(LanguageItem.ForeColor, Color.Black, LanguageItem.Foreground), new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.Parts));                
            }
            // Set on every Init, and ApplyDots never changes it.
            halftone.info.List1 = 1;
        }

        public override void RandomValues()
        {
            // Starts from the generic random fill, then narrows the values the halftone look
            // depends on.
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 8, 33);
            if (effectType == EffectType.TechnoGradientDots)
            {
                info.Int2 = 100 + Utility.Rand(rand, 100); //range 0 - 255
            }
            // Int4 is the rotation angle used by Apply, so setting it to zero skips the rotated
            // canvas.
            if (effectType == EffectType.TechnoGradientDots && Utility.Rand(rand, 100) < 25)
            {
                info.Int4 = 0; //range 0 - 360
            }
            if (Utility.Rand(rand, 2) == 0)
            {
                info.Int3 = 0; //range 0 - 360
            }
            // With Bool2 the gradient runs from gray to white, and in TechnoDots the halftone
            // colors are swapped.
            info.Bool2 = Utility.Rand(rand, 100) > 66;
            // List1 picks the gradient shape: 0 on one draw of three, otherwise 2 on a zero coin
            // draw. In the remaining case the value from info.RandomValues stays.
            if (Utility.Rand(rand, 3) == 0)
            {
                info.List1 = 0;
            }
            else
            {
                if (Utility.Rand(rand, 2) == 0)
                {
                    info.List1 = 2; //square
                }
            }

            if (effectType == EffectType.TechnoDots)
            {
                info.Color1 = ColorSpace.PMS.GetDarkColor(rand); //halftone color
            }
        }

        public override IFilter Clone()
        {
            // Passes effectType so the clone keeps the same variant and parameter set.
            return Clone(new TechnoDots(effectType));
        }

        public override int GetParamCount()
        {
            if (effectType != EffectType.TechnoGradientDots)
            {
                return 15;
            }
            return 60;
        }

        public override void SetParam(int index)
        {
            // Random values come first, so settings the preset does not fix, such as Int4, still
            // vary. The grid size then cycles from 4 to 18, and the shape advances every 15
            // presets: index 37 gives grid 11 and List1 2. TechnoDots has only 15 presets, so its
            // List1 is always 0.
            RandomValues();
            info.Bool1 = true;
            info.Bool2 = false;
            info.Int1 = 4 + index % 15;
            info.Int2 = 150;
            info.Int3 = 0;  
            info.List1 = index / 15; //shape
        }

        public override string GetParamName(int language, int index)
        {
            // Builds the label from the same index arithmetic as SetParam instead of calling it,
            // so naming leaves the current settings untouched. Only the gradient variant appends
            // the shape name.
            return info.intPar[0].Name(language) + " = " + (4 + index % 15) + " " + info.intPar[0].Unit + ((effectType == EffectType.TechnoGradientDots) ? (", " + info.listPar[0].Text(language, index / 15)) : "");
        }

        private Gradient gradient = new Gradient(EffectType.TechnoGradient);
        private Halftone halftone = new Halftone();

        public TechnoDots(EffectType effectType)
        {
            this.effectType = effectType;
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            if (effectType == EffectType.TechnoGradientDots)
            {
                // Only the gradient variant rotates, by Int4 degrees.
                return RotateEffect(ApplyDots, srcImg, info.Int4);
            }
            return ApplyDots(srcImg);
        }

        /// <summary>
        /// Runs effect on the source turned by angle degrees (on a canvas its diagonal wide, so
        /// nothing is cut), turns the result back and keeps the middle, the source's size.
        /// </summary>
        private Bitmap RotateEffect(System.Func<Bitmap, Bitmap> effect, Bitmap srcImg, int angle)
        {
            // Whole turns skip the extra canvas and return the effect's own output.
            if (angle % 360 == 0) return effect(srcImg);
            // The canvas side is the rounded-up diagonal, so 300 x 400 gives 500 with the source
            // centred at (100, 50).
            int size = (int)System.Math.Ceiling(MyMath.Pythagoras(srcImg.Width, srcImg.Height));
            Bitmap rotated = MyImage.NewImage(srcImg, size, size);
            Graphics g = Graphics.FromImage(rotated);
            MyMath.RotateGraphics(g, new RectangleF((size - srcImg.Width) / 2f, (size - srcImg.Height) / 2f, srcImg.Width, srcImg.Height), angle);
            g.DrawImage(srcImg, 0, 0, srcImg.Width, srcImg.Height);
            g.Dispose();
            Bitmap result = effect(rotated);
            Bitmap dstImg = MyImage.NewImage(srcImg, srcImg.Width, srcImg.Height);
            g = Graphics.FromImage(dstImg);
            // The offset is negated so the centre of the turned-back square lands on the centre of
            // the source-sized output, which crops the corners.
            MyMath.RotateGraphics(g, new RectangleF((srcImg.Width - size) / 2f, (srcImg.Height - size) / 2f, size, size), -angle);
            g.DrawImage(result, 0, 0, size, size);
            g.Dispose();
            // Both intermediate bitmaps are freed here, and the caller owns dstImg.
            Utility.DisposeImage(ref rotated);
            Utility.DisposeImage(ref result);
            return dstImg;
        }

        public Bitmap ApplyDots(Bitmap srcImg)
        {

            Bitmap bitmapA = null;
            if (effectType == EffectType.TechnoGradientDots)
            {
                // Intensity 150 gives gray 105, and a higher intensity makes the gray end of the
                // gradient darker.
                int darkGray = 255 - info.Int2;
                gradient.info.Int1 = info.Int3;
                gradient.info.List1 = info.List1;
                if (info.Bool2)
                {
                    gradient.info.Color1 = Color.FromArgb(darkGray, darkGray, darkGray);
                    gradient.info.Color2 = Color.White;
                }
                else
                {
                    gradient.info.Color1 = Color.White;
                    gradient.info.Color2 = Color.FromArgb(darkGray, darkGray, darkGray);
                }
                // The gradient's direction and shape come from Int3 and List1. It is handed to the
                // halftone below and then disposed.
                bitmapA = gradient.Apply(srcImg);
            }

            halftone.info.Int1 = info.Int1;
            // The gradient variant passes 0 here and gets its turn from RotateEffect instead,
            // while TechnoDots passes its own Int2.
            halftone.info.Int2 = (effectType == EffectType.TechnoGradientDots) ? 0 : info.Int2;
            halftone.info.Bool2 = info.Bool1;

            // In TechnoDots, Bool2 swaps the two colors handed to the halftone.
            if (effectType == EffectType.TechnoDots && info.Bool2)
            {
                halftone.info.Color1 = info.Color2;
                halftone.info.Color2 = info.Color1;
            }
            else
            {
                halftone.info.Color1 = info.Color1;
                halftone.info.Color2 = info.Color2;
            }

            Bitmap dstImg;
            if (effectType == EffectType.TechnoGradientDots)
            {
                // Bool3 drives the halftone's Bool1 only in the gradient variant, and TechnoDots
                // always clears it below.
                halftone.info.Bool1 = info.Bool3;
                dstImg = halftone.Apply(bitmapA, srcImg, 0, 0);
                Utility.DisposeImage(ref bitmapA);
                return ApplyBrush(srcImg, dstImg);
            }
            halftone.info.Bool1 = false;
            Bitmap img = halftone.Apply(srcImg);
            return ApplyBrush(srcImg, img);
        }
	}
}
