/*
 * Ages a photo in several steps. Noise is added, and the result is turned gray and tinted by
 * per-channel shifts (by default +15 red, -10 green and -50 blue). If Bool1 is set, small
 * semi-transparent spots are scattered over it. Finally a Gaussian blur of 10 softens everything
 * before ApplyBrush merges it with the source.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class OldPhoto : Filter
	{
		public override void Init()
		{
            effectType = EffectType.OldPhoto;
            info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.Noise, 50, 0, 400, LanguageItem.Amount, "%"), new IntParameter(LanguageItem.RampItem, 15, -100, 100, LanguageItem.Red, "%"), new IntParameter(LanguageItem.RampItem, -10, -100, 100, LanguageItem.Green, "%"), new IntParameter(LanguageItem.RampItem, -50, -100, 100, LanguageItem.Blue, "%"), new BoolParameter(LanguageItem.Scratches, true, LanguageItem.ScratchesText), null, null, null, null, null, null, null);
        }
        public override void RandomValues()
        {
            info.Int1 = Utility.Rand(rand, 20, 61);
            info.Int2 = Utility.Rand(rand, 5, 16);
            info.Int3 = -15 + Utility.Rand(rand, 11);
            info.Int4 = -60 + Utility.Rand(rand, 21);
        }
        public override IFilter Clone()
        {
            return Clone(new OldPhoto());
        }

        public override int GetParamCount()
        {
            return 12;
        }

        public override int GetParamMainIndex()
        {
            return 4;
        }

        public override void SetParam(int index)
        {
            // Twelve presets step the noise by 5 from 30 to 85, and the tint and scratch settings
            // are left as they are.
            info.Int1 = 30 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is written into info first, so naming a preset changes the current noise
            // amount.
            SetParam(index);
            return info.TextInt1(language);
        }
        public OldPhoto()
        {
            Init();
        }
        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap dstImg = new AddNoise(info.Int1, false).Apply(srcImg);
            new Grayscale().Apply(ref dstImg);
            new RedGreenBlue(info.Int2, info.Int3, info.Int4).Apply(ref dstImg);

            if (info.Bool1)
            {
                int width = srcImg.Width;
                int height = srcImg.Height;
                Graphics g = Graphics.FromImage(dstImg);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Roughly two spots per 100 x 100 block of pixels, with at least one: 800 x 600
                // gives 960000 / 100 / 100 = 96.
                int spotCount = Math.Max(1, 2 * width * height / 100 / 100);
                // Drawn once per Apply, and it widens every ellipse. When width plus height is
                // below 2000 the bound is 1.
                int rilLen = Utility.Rand(rand, Math.Max(1, (width + height) / 2000));
                SolidBrush brush = new SolidBrush(Color.White);
                
                for (int i = 0; i < spotCount; i++)
                {
                    // Each spot takes its color from a random pixel of the already tinted image,
                    // so it matches the tone, and its alpha starts at 128 so it stays
                    // semi-transparent.
                    Color c = dstImg.GetPixel(Utility.Rand(rand, width), Utility.Rand(rand, height));
                    brush.Color = Color.FromArgb(128 + Utility.Rand(rand, 128), c.R, c.G, c.B);
                    int cx = Utility.Rand(rand, width);
                    int cy = Utility.Rand(rand, height);
                    // Each spot is a small cluster of ellipses jittered within three pixels of its
                    // centre.
                    for (int n = Utility.Rand(rand, 1, 6), j = 0; j < n; j++)
                    {
                        g.FillEllipse(brush, cx - 3 + Utility.Rand(rand, 7), cy - 3 + Utility.Rand(rand, 7), 1 + Utility.Rand(rand, 3 + rilLen), 1 + Utility.Rand(rand, 3 + rilLen));
                    }
                }
                brush.Dispose(); brush = null;
                g.Dispose(); g = null;
            }
            // The blur runs after the spots, so it softens them along with the noise.
            new GaussianBlur(10).Apply(ref dstImg);
            return ApplyBrush(srcImg, dstImg);
        }
	}
}
