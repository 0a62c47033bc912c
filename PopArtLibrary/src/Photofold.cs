/*
 * Folds the photo with the Fold filter, optionally lays it over a blurred drop shadow, and then
 * warps the result with a CornerPin at four fixed corner positions. Int1 and Int2 drive the fold
 * and Bool2 adds the shadow. Bool1 and Color1 are passed to CornerPin as its transparency flag and
 * background. The shadow is painted with the shared semi-transparent brush field.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using FotoviewLibrary;

namespace PopArtLibrary
{
    //
    // class Photofold
    //
    public class Photofold : Filter
    {
		#region Main

        //
        // Konstruktor
        //
		public Photofold()
		{

			Init();
		}

		//
		// Init
		//
		public override void Init()
		{
            effectType = EffectType.Misc_Photo;

            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.FoldAngle, 4, 0, 100, LanguageItem.Degrees, ""),
                new IntParameter(LanguageItem.FoldWidth, 10, 0, 100, LanguageItem.Fold, "%"),
                new BoolParameter(LanguageItem.TransparencyHint, false, LanguageItem.Transparency),
                new BoolParameter((LanguageItem)854, true, LanguageItem.Shadow),
                new ColorParameter(LanguageItem.BackgroundHint, ColorSpace.PMS.RandomColor(rand, false), LanguageItem.Background),
                null);
		}

		//
		// RandomValues
		//
		public override void RandomValues()
		{
            info.Int1 = Utility.Rand(rand, 1, 25);
            info.Int2 = Utility.Rand(rand, 1, 25);
            // The shadow is on unless Utility.Rand(rand, 4) returns 0.
            info.Bool2 = !(Utility.Rand(rand, 4) == 0);
            info.Color1 = ColorSpace.PMS.RandomColor(rand, false);
		}

		//the clone
		public override IFilter Clone()
		{
			return base.Clone(new Photofold());
		}

		//
		// GetParamCount
		//
		public override int GetParamCount()
		{
			return 4 + 20;
		}

		//
		// Set parameters
		//
		public override void SetParam(int index)
		{
			info.Int1 = 4 + index;
			info.Int2 = 10;
            // Each preset, and so each GetParamName call, also picks a new random background
            // colour; across the 24 presets Int1 runs from 4 to 27.
            info.Color1 = ColorSpace.PMS.RandomColor(rand, false);
		}

        public override string GetParamName(int language, int index)
        {
			SetParam(index);
            return info.TextInt12(language);
        }


        #endregion

		#region Filter

		//
		// Apply
		//
		public override Bitmap Apply(Bitmap srcImg)
		{
            //n skladani
            if ((info.Int1 == 0) || (info.Int2 == 0))
            {
                // A fold angle or fold width of zero returns an unchanged copy and also skips the
                // shadow and the corner pin.
                return (Bitmap)srcImg.Clone();
            }
            Fold fold = new Fold(info.Int1, info.Int2, true);
            Bitmap rImg2 = fold.Apply(srcImg);

			int frame; 

			//pridame tien fotky
            Bitmap rImg1;
            if (info.Bool2)
            {
                // The canvas gains a 10-pixel frame on each side to hold the blurred shadow.
                frame = 10;
                int rW = rImg2.Width + 2 * frame;
                int rH = rImg2.Height + 2 * frame;
                rImg1 = MyImage.NewImage(rImg2, rW, rH);
                Graphics g = Graphics.FromImage(rImg1);
                // The shadow covers only the part below Int2 percent of the height and is inset 2
                // pixels at the sides; e.g. a 300×200 fold gives a 320×220 canvas and a 296×180
                // rectangle at (12, 32).
                g.FillRectangle(brush,
                    frame + 2,
                    frame + rH * info.Int2 / 100,
                    rW - 2 * frame - 4,
                    rH * (100 - info.Int2) / 100 - 2 * frame + 2);
                g.Dispose();
                g = null;
                // The blur runs before the photo is drawn, so only the shadow spreads and the
                // photo stays sharp.
                new GaussianBlur(25).Apply(ref rImg1);

                rW = rImg2.Width;
                rH = rImg2.Height;
                g = Graphics.FromImage(rImg1);
                // The folded image is drawn back unscaled at the frame offset and hides the shadow
                // except where the blur spreads past it.
                g.DrawImage(rImg2, new Rectangle(frame, frame, rW, rH), 0, 0, rW, rH, GraphicsUnit.Pixel);
                g.Dispose();
                g = null;

                Utility.DisposeImage(ref rImg2);
            }
            else
            {
                rImg1 = rImg2;
            }

            //este to roztiahneme
            CornerPin cornerPin = new CornerPin();
            // The four corner targets are constants, so every result gets the same distortion.
            cornerPin.SetPointF(0, 3500, 1000);
            cornerPin.SetPointF(1, 9000, 2500);
            cornerPin.SetPointF(2, 500, 7500);
            cornerPin.SetPointF(3, 9500, 9500);
            cornerPin.info.Bool1 = info.Bool1; // alfa vrstva
            cornerPin.info.Color1 = info.Color1; // background color
            Bitmap rImg = cornerPin.Apply(rImg1);
            Utility.DisposeImage(ref rImg1);

			return ApplyBrush(srcImg, rImg); // vyuzit oznaceny obdlznik
		}

        /// <summary>
        /// Black at alpha 64 of 255, one quarter opacity, reused on every Apply call.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.FromArgb(64, 0, 0, 0));

        #endregion
    }
    //
    // class Photofold
    //
}
