/*
 * Builds a kaleidoscope pattern from a 30-degree right-triangle wedge cut out of the source.
 * ApplySingle samples the wedge through a texture brush, lays three rotated copies into the left
 * half of a 2s by √3·s canvas and mirrors that half onto the right. Apply chooses between that
 * single pattern and ApplySeamlessTile, which runs ApplySingle on a half-size copy, fills the
 * pattern's uncovered areas with mirrored pieces and mirrors the result into four quadrants.
 * Either result goes to ApplyBrush together with the source. Int1 slides the wedge along the
 * longer side, Bool2 selects tiling, Bool1 rotates the source before sampling, and Bool3 or tiling
 * leave the canvas transparent instead of filling it with Color1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using FotoviewLibrary;

namespace PopArtLibrary
{
    //
    // class Kaleidoscope30
    //
    public class Kaleidoscope30 : Filter
    {
        #region Main 

        //
        // Konstruktor
        //		
        public Kaleidoscope30()
        {
            Init();
        }

        //
        // init
        //
        public override void Init()
        {
            effectType = EffectType.KaleidoscopeColormap6;

            info.Initialize(effectType, 
                false, false, true,
                    new IntParameter(LanguageItem.MinPercentHint, 50, 0, 100, 
                        LanguageItem.minPercent, "%"),
                null, null, null, 
                    new BoolParameter(LanguageItem.RectSelectionHint, false, 
                        LanguageItem.RectSelection),
                    new BoolParameter(LanguageItem.TileHint, false, 
                        LanguageItem.Tile),
                    new BoolParameter(LanguageItem.TransparencyHint, false, 
                        LanguageItem.Transparency),
                    new ColorParameter(LanguageItem.BackgroundHint, Color.White, 
                        LanguageItem.Background),
                null, null, null, null);
        }

        //
        // clone
        //
        public override IFilter Clone()
        {
            return base.Clone(new Kaleidoscope30());
        }

        //
        // GetParamCount
        //
        public override int GetParamCount()
        {
            //bez dlazdice a s dlazdicou
            return 20 + 20;
        }

        //
        // SetParam
        //
        public override void SetParam(int index)
        {
            // Indices 0–19 give offsets of 0 to 95 percent in steps of 5 without tiling, and 20–39
            // repeat the same offsets with tiling; e.g. index 23 gives Int1 15 and Bool2 true.
            if (index < 20)
            {
                info.Int1 = 5 * index;
                info.Bool2 = false;
            }
            else
            {
                info.Int1 = 5 * (index - 20);
                info.Bool2 = true;
            }
            // Every preset turns rotation off, keeps the background transparent and resets Color1
            // to white.
            info.Bool1 = false;
            info.Bool3 = true;
            info.Color1 = Color.White;
        }

        public override string GetParamName(int language, int index)
        {
            // Writes the preset into info before formatting its text, so asking for a name also
            // changes the filter's current settings.
            SetParam(index);
            return info.TextInt1Bool1(language, 1, 2);
        }

        #endregion

        #region Apply

        //
        // Apply
        //
        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap rImg;

            if (info.Bool2)
            {
                rImg = ApplySeamlessTile(srcImg);
            }
            else
            {
                rImg = ApplySingle(srcImg); // jeden celok
            }

            return ApplyBrush(srcImg, rImg);
        }

        //
        // aplikuj ako bezosvu dlazdicu
        //
        public Bitmap ApplySeamlessTile(Bitmap srcImg)
        {
            //zmensi na polovicu
            int w = Math.Max(1, srcImg.Width / 2);
            // Math.Max stops a side of 1 pixel from shrinking to 0.
            int h = Math.Max(1, srcImg.Height / 2);
            Bitmap srcSmaller = new Resize(w, h, InterpolationMode.Bicubic).Apply(srcImg);

            //vypocitaj
            Bitmap single = ApplySingle(srcSmaller);
            w = single.Width; // vygenerovany vzorec je o nieco vacsi ako original
            h = single.Height; // vygenerovany vzorec je o nieco vacsi ako original

            //doplnime okraje zrkadlenim
            Graphics g = Graphics.FromImage(single);
            g.SmoothingMode = SmoothingMode.None;
            // The unmodified pattern is copied before any mirroring and drawn back on top
            // afterwards; in tiling mode ApplySingle leaves its canvas transparent, so the redraw
            // keeps every pattern pixel and the mirrored pieces remain only where the pattern was
            // transparent.
            Bitmap srcOrigCenter = (Bitmap)single.Clone();
            // The left half is drawn turned 180 degrees at x 2 and x 0, then mirrored at x w/2, so
            // reflected material lies behind the pattern across the whole width.
            Bitmap subImg = MyImage.Clone(single, new Rectangle(0, 0, w  / 2, h));
            subImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
            g.DrawImage(subImg, 2, 0);
            g.DrawImage(subImg, 0, 0);
            Utility.DisposeImage(ref subImg);
            subImg = MyImage.Clone(single,
                new Rectangle(0, 0, w / 2, h));
            subImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
            g.DrawImage(subImg, w / 2, 0);
            Utility.DisposeImage(ref subImg);

            //obnov stred
            g.DrawImage(srcOrigCenter, 0, 0);
            Utility.DisposeImage(ref srcOrigCenter);

            g.Dispose();
            g = null;

            //zdvoj pre plnu sirku
            Bitmap rImg = MyImage.NewImage(srcImg, 2 * w, 2 * h);
            // The result is 2w by 2h, and each quadrant holds the pattern reflected so that
            // neighbouring quadrants meet along mirror lines.
            g = Graphics.FromImage(rImg);
            g.SmoothingMode = SmoothingMode.None;
            g.DrawImage(single, 0, 0);

            //flipni horizontalne
            single.RotateFlip(RotateFlipType.RotateNoneFlipX);
            g.DrawImage(single, w, 0);

            //flipni aj dole
            single.RotateFlip(RotateFlipType.Rotate180FlipX);
            // Rotate180FlipX applied to the already mirrored image amounts to a vertical flip, so
            // this quadrant is mirrored both ways, and the next FlipX leaves only the vertical
            // flip for the lower-left quadrant.
            g.DrawImage(single, w, h);

            //a este posledny flip
            single.RotateFlip(RotateFlipType.RotateNoneFlipX);
            g.DrawImage(single, 0, h);

            g.Dispose();
            g = null;

            Utility.DisposeImage(ref srcSmaller);
            Utility.DisposeImage(ref single);

            return rImg;
        }

        //
        // aplikuj na samostatny celok
        //
        public Bitmap ApplySingle(Bitmap srcImg)
        {
            bool b = info.Bool2; // dlazdica

            int w = srcImg.Width, h = srcImg.Height; // rozmery vstupu
            int s = Math.Min(w, h); // strana noveho stvorca

            //vyska sestuholnika
            double dHex = s * Math.Sqrt(4.0 / 3.0);
            // The hexagon height is 2s/√3, rounded to the nearest integer with .5 rounding down;
            // e.g. s = 300 gives 346.41 and hHex 346, and s = 400 gives 461.88 and hHex 462.
            int hHex = (int)dHex;
            if ((dHex - hHex) > 0.5)
            {
                hHex++; // zaokruhli
            }

            //vyrez do textury
            Bitmap srcSubImg;
			TextureBrush tb;
            Bitmap srcRotated = null;
            if (info.Bool1)
            {
                srcRotated = (Bitmap)srcImg.Clone();
                // The source is turned a quarter turn and mirrored, one way for portrait and the
                // other for landscape; w and h below still describe the unrotated image.
                srcRotated.RotateFlip((h > w) ? RotateFlipType.Rotate90FlipX : RotateFlipType.Rotate270FlipX);
                tb = new TextureBrush(srcRotated);
            }
            else
            {
                tb = new TextureBrush(srcImg);
            }

            // The wedge bitmap is one pixel larger than the triangle in each direction, so the
            // polygon's extra pixel and its antialiased edge fit.
            srcSubImg = MyImage.NewImage(srcImg,
                hHex / 2 + 1, s + 1);
            float hFlip = hHex / 2f;
            // A right triangle with a vertical leg of s and a top leg of about s/√3, so its angle
            // at (0, s) is 30 degrees and its hypotenuse is hHex; the points (hFlip, 1) and (1, s)
            // widen both sharp corners by one pixel.
            PointF[] points = new PointF[] {
                new PointF(0, 0),
                new PointF(hFlip, 0),
                new PointF(hFlip, 1), // frac
                new PointF(1, s),
                new PointF(0, s),
            };

            if (h > w)
            {
                // For portrait images the brush is centred across the width, because (hFlip − s)/2
                // is negative, and shifted up by Int1 percent of the spare height using integer
                // arithmetic; e.g. w 400, h 600 and Int1 50 give hTrans 100.
                float hTrans = (info.Int1) * (h - s) / 100;
                tb.TranslateTransform((hFlip - s) / 2f, -hTrans);
            }
            else
            {
                // For landscape or square images the wedge slides right by Int1 percent of the
                // width it leaves unused, with no vertical shift; e.g. w 600 and h 400 give hFlip
                // 231, and at Int1 50 wTrans is 184.5.
                float wTrans = (info.Int1) * (w - hFlip) / 100f;
                if (wTrans > 0)
                {
                    tb.TranslateTransform(-wTrans, 0);
                }
            }

            Graphics gSubImg = Graphics.FromImage(srcSubImg);
            gSubImg.SmoothingMode = SmoothingMode.None;
            // The first fill covers the triangle with hard edges, and the antialiased second fill
            // paints over it, so the soft edge pixels blend over a solid fill rather than over
            // transparency.
            gSubImg.FillPolygon(tb, points);
            gSubImg.SmoothingMode = SmoothingMode.AntiAlias;
            gSubImg.FillPolygon(tb, points); // 2x
            gSubImg.Dispose();
            gSubImg = null;
            tb.Dispose();
            tb = null;
            Utility.DisposeImage(ref srcRotated);

            double h30Double = Math.Sqrt(3) * s;
            Bitmap dstImg;
            // The canvas is 2s wide and √3·s high, e.g. 600 by 519 for s = 300; tiling or Bool3
            // leave it transparent, and otherwise it starts filled with Color1.
            if ((b) || (info.Bool3))
            {
                dstImg = MyImage.NewImage(srcImg, 2 * s, (int)h30Double);
            }
            else
            {
                dstImg = MyImage.NewImage(srcImg, 2 * s, (int)h30Double, info.Color1);
            }
            Graphics g = Graphics.FromImage(dstImg);
            g.SmoothingMode = SmoothingMode.None;

            //spodny diel otocime
            Bitmap srcDown = (Bitmap)srcSubImg.Clone();
            // Rotated and mirrored, the wedge lies along the bottom edge at the left.
            srcDown.RotateFlip(RotateFlipType.Rotate270FlipX);
            g.DrawImage(srcDown, 0, dstImg.Height - srcDown.Height);
            Utility.DisposeImage(ref srcDown);

            //aby hrany boli hladke
            g.SmoothingMode = SmoothingMode.AntiAlias;

            //horny diel otoceny o 30 stupnov
            Bitmap srcUp = (Bitmap)srcSubImg.Clone();
            srcUp.RotateFlip(RotateFlipType.Rotate180FlipX);
            // The vertically flipped wedge is pinned at the top middle, (s, 0), and turned 30
            // degrees.
            g.TranslateTransform(s, 0);
            g.RotateTransform(30);
            g.DrawImage(srcUp, 0, 0);
            Utility.DisposeImage(ref srcUp);
            g.ResetTransform();

            //stredny diel
            g.TranslateTransform(s / 2f, (float)h30Double / 2);
            // Transforms persist on g, so the earlier ResetTransform is needed for this copy to be
            // placed from the canvas centre (s/2, height/2) rather than relative to the top piece.
            g.RotateTransform(30);
            g.DrawImage(srcSubImg, 0, 0);
            Utility.DisposeImage(ref srcSubImg);

            //bez vyhladzovania
            g.SmoothingMode = SmoothingMode.None;

            //zrkadlime lavu polovicu
            Bitmap srcMirrorLeft = MyImage.Clone(dstImg,
                new Rectangle(0, 0, s, dstImg.Height));
            // The left s columns are mirrored onto the right half; the transform must be reset
            // first, or this copy would also be translated and rotated.
            srcMirrorLeft.RotateFlip(RotateFlipType.RotateNoneFlipX);
            g.ResetTransform();
            g.DrawImage(srcMirrorLeft, s, 0);
            Utility.DisposeImage(ref srcMirrorLeft);

            g.Dispose();
            g = null;

            return dstImg;
        }

        #endregion
    }
    //
    // class Kaleidoscope30
    //
}
