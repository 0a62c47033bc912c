/*
 * Paints one brush dab into a working bitmap, in one of three modes chosen by effectType: blending
 * a pattern image, copying pixels from an offset spot of an image for clone stamping, or running
 * an IFilter over the area under the tip. The liquify filters also warp through a shared
 * displacement map. Callers set the pattern with Image or the filter with Filter, set the tip
 * rectangle in size and the start flag, then call the two-argument Apply once per dab with the
 * image being edited and the unedited original. Each dab first builds a source bitmap t for the
 * tip area, then locks t and the target and blends t into the target pixel by pixel, weighted by
 * tip shape and hardness. The defmap array and the prevX and prevY fields carry liquify state from
 * one dab to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Cryptography;

using FotoviewLibrary;

namespace PopArtLibrary

    {
    public class Effectbrush : FotoviewLibrary.BasicBrush
        {
        public List<string> sortedTypes = new List<string>();
        public EffectType[] effectTypes = FotoviewLibrary.LP.BrushEffectTypes();

        /// <summary>
        /// Clone stamp anchors. Apply paints no clone dab while either has a negative coordinate.
        /// The difference start1 minus start2 is added to the dab position to find the source area,
        /// so with start1 (300,200) and start2 (100,100) a dab at (150,150) copies from (350,250).
        /// </summary>
        public Point cloneStampStartpoint1 = new Point(-1, -1), cloneStampStartpoint2 = new Point(-1, -1);

        /// <summary>
        /// Makes a brush with a sharp circular tip and no pattern image, filter or defmap. Apply
        /// therefore returns at once for PaintingBrush and CloneStamp until Image is set, and for
        /// EffectBrush until Filter is set.
        /// </summary>
        public Effectbrush(EffectType effectType)
            :base(BrushTipType.Sharp_circle, 100, 0, Color.White, null)
            {
            Init();

            this.effectType = effectType;
            }

        /// <summary>
        /// Makes a fully configured brush. img is kept as given, and Dispose or the Image setter
        /// disposes it later. When orgImg is given, defmap is sized to it with two values per pixel
        /// and reset to the identity map; otherwise the first liquify dab allocates it.
        /// </summary>
        public Effectbrush(EffectType effectType, BrushTipType b, int h, Rectangle fillSize, Bitmap img, Bitmap orgImg, int[,] brushFactors)
            :base(b, h, 0, Color.White, brushFactors)
                {
                Init();

                this.effectType = effectType;
                this.FillSize = fillSize;
                this.img = img;

                if (orgImg != null)
                {
                    defmap = new double[orgImg.Width, orgImg.Height, 2];
                    InitDefmap();
                }
                }

        /// <summary>
        /// Resets every cell of defmap to hold its own x and y, the undeformed state, and leaves a
        /// null defmap alone. Apply calls it after reallocating defmap whenever the original
        /// image's size differs from the map's.
        /// </summary>
        public void InitDefmap()
            {
            if (defmap != null)
                {
                for (int x = defmap.GetLength(0) - 1; x >= 0; x--)
                    {
                    for (int y = defmap.GetLength(1) - 1; y >= 0; y--)
                        {
                        defmap[x, y, 0] = x;
                        defmap[x, y, 1] = y;
                        }
                    }
                }
            }

        #region Init
        public override void Init()
            {
            }
        #endregion

        #region Clone
        /// <summary>
        /// The copy gets a clone of the pattern image but null for orgImg, so it starts without a
        /// defmap and builds a fresh identity map on its first liquify dab. The filter and the
        /// clone stamp anchors are not passed on.
        /// </summary>
        public override IFilter Clone()
            {
            return new Effectbrush(effectType, BrushTip, Hardness, FillSize, (img == null ? null : (Bitmap)img.Clone()), null, brushFactors);
            }
        #endregion

        #region Properties
        Bitmap img = null;

        /// <summary>
        /// Setting a new pattern disposes the previous one, so a bitmap handed in earlier can no
        /// longer be used once another is set.
        /// </summary>
        public Bitmap Image
            {
            set
                {
                Utility.DisposeImage(ref img);
                this.img = value;
                }
            }

        IFilter filter = null;

        public IFilter Filter
            {
            get
                {
                return filter;
                }

            // Every filter handed in is switched out of preview mode before dabs use it.
            set
                {
                filter = value;
                filter.IsPreview(false);
                }
            }
        #endregion

        #region Dispose
        /// <summary>
        /// Only the pattern image is released here; the filter is not disposed.
        /// </summary>
        public override void Dispose()
            {
            Utility.DisposeImage(ref img);
            }
        #endregion

        #region Apply
        /// <summary>
        /// This single-image overload paints nothing and returns an unchanged copy; dabs go through
        /// the two-argument overload.
        /// </summary>
        public override Bitmap Apply(Bitmap srcImg)
            {
            return (Bitmap)srcImg.Clone();
            }
        #endregion

        #region Apply
        /// <summary>
        /// Blends one dab at the tip rectangle into srcImg in place, reading the unedited picture
        /// from orgImg where needed. Exceptions are reported through MyMsgBox.ErrorBoxDev instead
        /// of propagating to the caller.
        /// </summary>
        public override void Apply(Bitmap srcImg, Bitmap orgImg)
            {
            // There is no dab while start is false, for an effect brush without a filter, for
            // pattern or clone modes without an image, or for a clone stamp whose anchors are
            // still at (-1,-1).
            if (!start)
                {
                return;
                }

            if (effectType == EffectType.EffectBrush && filter == null)
                {
                return;
                }

            if (effectType == EffectType.PaintingBrush || effectType == EffectType.CloneStamp)
                {
                if (img == null)
                    {
                    return;
                    }
                }

            if (effectType == EffectType.CloneStamp)
                {
                if (cloneStampStartpoint1.X < 0 || cloneStampStartpoint1.Y < 0 || cloneStampStartpoint2.X < 0 || cloneStampStartpoint2.Y < 0)
                    {
                    return;
                    }
                }

            try
                {
                // Only an effect brush whose filter is one of the five liquify kinds counts as
                // liquify. Every other case runs with effect set to Original, so the liquify
                // branches below stay off.
                EffectType effect = (filter == null ? EffectType.Original : filter.GetEffectType());
                bool isLiquify = (effectType == EffectType.EffectBrush && (
                    effect == EffectType.LiquifyMove ||
                    effect == EffectType.LiquifyPushLeft ||
                    effect == EffectType.LiquifyGrow ||
                    effect == EffectType.LiquifyShrink ||
                    effect == EffectType.LiquifyRotate));

                if (!isLiquify)
                    {
                    effect = EffectType.Original;
                    }

                if (isLiquify)
                    {
                    // The displacement map must match the original image pixel for pixel. A
                    // missing or differently sized map is therefore rebuilt as identity, dropping
                    // any earlier warp.
                    if (defmap == null || defmap.GetLength(0) != orgImg.Width || defmap.GetLength(1) != orgImg.Height)
                        {
                        defmap = new double[orgImg.Width, orgImg.Height, 2];
                        InitDefmap();
                        }
                    }

                // Move and push dabs are skipped when prevX and prevY equal the corner of size.
                if (effect == EffectType.LiquifyMove &&
                    prevX == size.X && prevY == size.Y)
                    {
                    return;
                    }
                else if (effect == EffectType.LiquifyPushLeft &&
                    prevX == size.X && prevY == size.Y)
                    {
                    return;
                    }

                if (effectType == EffectType.PaintingBrush)
                    {
                    // A pattern whose size differs from the original's is turned once into a
                    // bitmap made by MyImage.NewImage from the original, which then replaces img
                    // so later dabs skip this step. When the original is under twice the pattern
                    // in both directions, the pattern is centred once; otherwise it is tiled from
                    // the top left. For an 800x600 original and a 500x400 pattern it is drawn at
                    // (150,100). For a 1200x600 original it is tiled at x 0, 500 and 1000 and y 0
                    // and 400.
                    if (img.Width != orgImg.Width || img.Height != orgImg.Height)
                        {
                        Bitmap bmp = MyImage.NewImage(orgImg);
                        Graphics g = Graphics.FromImage(bmp);

                        if (orgImg.Width < 2 * img.Width && orgImg.Height < 2 * img.Height)
                            {
                            g.DrawImage(img, (orgImg.Width - img.Width) / 2, (orgImg.Height - img.Height) / 2);
                            }
                        else
                            {
                            for (int x = 0; x < bmp.Width; x += img.Width)
                                {
                                for (int y = 0; y < bmp.Height; y += img.Height)
                                    {
                                    g.DrawImage(img, x, y);
                                    }
                                }
                            }

                        g.Dispose();
                        g = null;
                        Utility.DisposeImage(ref img);

                        img = bmp;
                        }
                    }

                #region Size
                System.Drawing.Rectangle rect = size;

                // Move dabs widen the area by a fifth of the tip size on each side, so a 100 pixel
                // tip at (200,200) covers 140 pixels from (180,180). All other dabs add one pixel
                // to width and height, giving a 101 pixel area and a radius of 50.5.
                if (effect == EffectType.LiquifyMove)
                    {
                    rect.X = size.X - size.Width / 5;
                    rect.Y = size.Y - size.Height / 5;
                    rect.Width = size.Width * 7 / 5;
                    rect.Height = size.Height * 7 / 5;
                    }
                else
                    {
                    rect.Width++;
                    rect.Height++;
                    }

                int startX = rect.X, startY = rect.Y;
                // The tip radius in pixels, and its square.
                double radius = rect.Width / 2.0;
                double radiusSq = radius * radius;
                // Hardness to the power 1.5, divided by 1000, sets the peak weight of a soft tip:
                // hardness 100 gives 1.0 and hardness 50 about 0.354.
                double hardFactor = hardness * Math.Sqrt(hardness) / 1000.0;
                bool isFactor = false;

                if (brushTip == BrushTipType.Factors && brushFactors != null)
                    {
                    // A factor table twice the tip width is centred on the tip, so a 50 pixel tip
                    // at (100,100) with a 100 wide table covers 100 by 100 pixels from (75,75).
                    // Tables of any other size are read against the normal area.
                    if (brushFactors.GetLength(0) == 2 * size.Width)
                        {
                        startX = size.X - size.Width / 2;
                        startY = size.Y - size.Height / 2;
                        rect = new Rectangle(startX, startY, 2 * size.Width, 2 * size.Height);
                        }
                    }
                else
                    {
                    // The falloff weights are computed on every dab and stored in factors, which
                    // is made anew whenever the brush size or hardness changes.
                    if (factors == null)
                        {
                        factors = new Double[rect.Width, rect.Height];
                        }
                    isFactor = true;
                    }

                // clip is one pixel wider and taller than rect and marks the region copied into t,
                // before it is trimmed to the image bounds below.
                Rectangle clip = rect;
                clip.Width++;
                clip.Height++;
                #endregion

                Bitmap t = null;

                #region Apply
                try
                    {
                    if (effectType == EffectType.CloneStamp)
                        {
                        // The clip is moved by the anchor difference into the source image before
                        // it is trimmed to that image's bounds.
                        clip.X = cloneStampStartpoint1.X - cloneStampStartpoint2.X + clip.X;
                        clip.Y = cloneStampStartpoint1.Y - cloneStampStartpoint2.Y + clip.Y;

                        Rectangle r = clip;
                        clip.Intersect(new Rectangle(0, 0, img.Width, img.Height));

                        if (clip.Width == 0 || clip.Height == 0)
                            {
                            return;
                            }

                        // When the moved area runs past the source edge, t keeps the untrimmed
                        // size and the visible part is drawn at its offset inside it. This keeps
                        // t's pixels aligned with the dab rows and columns, which the blend loop
                        // relies on when it counts off-target rows and columns for clone dabs.
                        if (clip.Width < r.Width || clip.Height < r.Height)
                            {
                            t = MyImage.NewImage(img, r.Width, r.Height);
                            Bitmap tt = MyImage.Clone(img, clip);
                            Graphics g = Graphics.FromImage(t);
                            g.DrawImage(tt, clip.X - r.X, clip.Y - r.Y);
                            g.Dispose();
                            g = null;
                            Utility.DisposeImage(ref tt);
                            }
                        else
                            {
                            t = MyImage.Clone(img, clip);
                            }
                        }
                    else
                        {
                        if (effectType == EffectType.PaintingBrush)
                            {
                            // Pattern dabs read the pattern at the same position as the dab,
                            // trimmed to the pattern's bounds.
                            clip.Intersect(new Rectangle(0, 0, img.Width, img.Height));

                            if (clip.Width == 0 || clip.Height == 0)
                                {
                                return;
                                }

                            t = MyImage.Clone(img, clip);
                            }
                        else
                            {
                            // Effect dabs are trimmed to the original's bounds, and an empty
                            // overlap ends the dab with nothing painted.
                            clip.Intersect(new Rectangle(0, 0, orgImg.Width, orgImg.Height));

                            if (clip.Width == 0 || clip.Height == 0)
                                {
                                return;
                                }

                            if (isLiquify)
                                {
                                var info = filter.GetFilterInfo();

                                // Move passes hardness as Int3 and the offset of startX and startY
                                // from the previous dab as Int1 and Int2. When prevX and prevY are
                                // both -1, the offset is zero.
                                if (effect == EffectType.LiquifyMove)
                                    {
                                    info.Int3 = hardness;

                                    if (prevX == -1 && prevY == -1)
                                        {
                                        info.Int1 = 0;
                                        info.Int2 = 0;
                                        }
                                    else
                                        {
                                        info.Int1 = startX - prevX;
                                        info.Int2 = startY - prevY;
                                        }

                                    prevX = startX;
                                    prevY = startY;
                                    }
                                else if (effect == EffectType.LiquifyPushLeft)
                                    {
                                    // Push uses strength zero while prevX and prevY are both -1,
                                    // and hardness otherwise. It sets the push angle a quarter
                                    // turn less than the direction of travel, so moving straight
                                    // right gives atan2 0 and an angle of -π/2.
                                    if (prevX == -1 && prevY == -1)
                                        {
                                        info.Int1 = 0;
                                        }
                                    else
                                        {
                                        info.Int1 = hardness;

                                        ((LiquifyPushLeft)filter).radAngle =
                                            Math.Atan2(startY - prevY, startX - prevX) - Math.PI / 2;
                                        }

                                    prevX = startX;
                                    prevY = startY;
                                    }
                                else
                                    {
                                    // Grow, shrink and rotate take hardness as their strength.
                                    info.Int1 = hardness;
                                    }
                                }

                            //EffectBrush
                            Bitmap srcTmp;

                            // Liquify always reads the original. Other filters read the current
                            // image when they report ModifyCurrentImage, and the original
                            // otherwise.
                            if (isLiquify)
                                {
                                srcTmp = MyImage.Clone(orgImg, clip);
                                }
                            else
                                {
                                if (filter.GetEffectBrushType() == EffectBrushType.ModifyCurrentImage)
                                    {
                                    srcTmp = MyImage.Clone(srcImg, clip);
                                    }
                                else
                                    {
                                    srcTmp = MyImage.Clone(orgImg, clip);
                                    }
                                }

                            // Liquify filters get the original, defmap and the area's corner along
                            // with the clipped copy; other filters only transform the clipped
                            // copy.
                            if (effect == EffectType.LiquifyMove)
                                {
                                t = ((LiquifyMove)filter).Move(srcTmp, orgImg, defmap, startX, startY);
                                }
                            else if (effect == EffectType.LiquifyPushLeft)
                                {
                                t = ((LiquifyPushLeft)filter).Move(srcTmp, orgImg, defmap, startX, startY);
                                }
                            else if (effect == EffectType.LiquifyGrow ||
                                effect == EffectType.LiquifyShrink)
                                {
                                t = ((LiquifyGrow)filter).Bulge(srcTmp, orgImg, defmap, startX, startY);
                                }
                            else if (effect == EffectType.LiquifyRotate)
                                {
                                t = ((LiquifyRotate)filter).Rotate(srcTmp, orgImg, defmap, startX, startY);
                                }
                            else
                                {
                                t = filter.Apply(srcTmp);
                                }

                            Utility.DisposeImage(ref srcTmp);
                            }

                        // A filter result whose size differs from the clip's is scaled with
                        // bilinear filtering onto a white bitmap of the clip size, at the target's
                        // resolution, so the blend loop can index it like the clip.
                        if (t.Width != clip.Width || t.Height != clip.Height)
                            {
                            Bitmap t2 = MyImage.NewImage(clip.Width, clip.Height, Color.White, srcImg.HorizontalResolution, srcImg.VerticalResolution);
                            Graphics g2 = Graphics.FromImage(t2);

                            g2.InterpolationMode = InterpolationMode.HighQualityBilinear;
                            g2.PixelOffsetMode = PixelOffsetMode.Half;
                            g2.SmoothingMode = SmoothingMode.AntiAlias;

                            g2.DrawImage(t, new Rectangle(0, 0, clip.Width, clip.Height), new Rectangle(0, 0, t.Width, t.Height), GraphicsUnit.Pixel);

                            g2.Dispose();
                            g2 = null;

                            Utility.DisposeImage(ref t);
                            t = t2;
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    MyMsgBox.ErrorBoxDev(ex);
                    }
                #endregion

                // t is still null here when an exception was caught above or a step ended the dab
                // early.
                if (t == null)
                    {
                    return;
                    }

                #region Apply
                #region LockBits
                // Both bitmaps are read as 32-bit ARGB: four bytes per pixel, with blue at offset
                // 0, green at 1, red at 2 and alpha at 3.
                BitmapData bitmapData1 = Utility.LockBits(t, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                BitmapData bitmapData2 = Utility.LockBits(srcImg, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                #endregion

                #region Pointers
                unsafe
                {
                byte* sptr = (byte*)bitmapData1.Scan0.ToPointer();
                byte* dptr = (byte*)bitmapData2.Scan0.ToPointer();

                // j2 and i2 index t, while j and i index the dab area relative to startX and
                // startY.
                int j2 = -1;
                #endregion

                #region Size
                for (int j = 0; j < rect.Height; j++)
                    {
                    // Rows outside the target are skipped. For clone dabs t holds those rows too,
                    // so j2 still advances; for the other modes t was trimmed to the image bounds,
                    // so it does not. With startY at -10, row j 10 reads t row 10 for a clone dab
                    // and t row 0 otherwise.
                    if (startY + j < 0 || startY + j >= srcImg.Height)
                        {
                        if (effectType == EffectType.CloneStamp)
                            {
                            j2++;
                            }
                        continue;
                        }

                    j2++;

                    if (j2 >= t.Height)
                        {
                        continue;
                        }

                    double vy2 = j - radius;
                    vy2 *= vy2;

                    int i2 = -1;

                    for (int i = 0; i < rect.Width; i++)
                        {
                        // Columns follow the same rule as rows.
                        if (startX + i < 0 || startX + i >= srcImg.Width)
                            {
                            if (effectType == EffectType.CloneStamp)
                                {
                                i2++;
                                }
                            continue;
                            }

                        i2++;
                        if (i2 >= t.Width)
                            {
                            continue;
                            }

                        #region Vars
                        byte* src = sptr + bitmapData1.Stride * j2 + i2 * 4;
                        byte* dst = dptr + bitmapData2.Stride * (startY + j) + (startX + i) * 4;
                        #endregion

                        // Fully transparent source pixels leave the target untouched.
                        if (src[3] == 0)
                            {
                            continue;
                            }

                        // Liquify output replaces the target pixel outright, alpha included, with
                        // no tip weighting.
                        if (isLiquify)
                            {
                            dst[2] = src[2];
                            dst[1] = src[1];
                            dst[0] = src[0];
                            dst[3] = src[3];

                            continue;
                            }

                        #region brushTip == BrushTipType.Factors && brushFactors != null
                        if (brushTip == BrushTipType.Factors && brushFactors != null)
                            {
                            // Table weights run from 0 to 255 and scale with hardness, so weight
                            // 255 at hardness 100 gives factor 1.0 and weight 128 at hardness 50
                            // about 0.25. Only colour is blended and alpha is kept. Cells outside
                            // the table, or with a weight of zero, paint nothing.
                            if (i >= 0 && i < brushFactors.GetLength(0) && j >= 0 && j < brushFactors.GetLength(1) && brushFactors[i, j] > 0)
                                {
                                double factor = hardness * brushFactors[i, j] / 25500.0;
                                double m = 1.0 - factor;

                                dst[2] = (byte)Math.Min(255, factor * (src[2]) + m * (dst[2]));
                                dst[1] = (byte)Math.Min(255, factor * (src[1]) + m * (dst[1]));
                                dst[0] = (byte)Math.Min(255, factor * (src[0]) + m * (dst[0]));
                                }
                            }
                        #endregion

                        #region Ellipse
                        else if (brushTip == BrushTipType.Sharp_circle || brushFactors == null)
                            {
                            // This is the distance from the tip centre at (radius, radius) in area
                            // coordinates; pixels farther out than radius are left alone.
                            double dx = i - radius;

                            double v = dx * dx + vy2;
                            double leng = Math.Sqrt(v);

                            if (leng <= radius)
                                {
                                double factor = 1;

                                // Below hardness 100 the weight falls off with the squared
                                // distance, from hardFactor at the centre to zero at the rim. At
                                // hardness 50 and radius 50.5 it is about 0.354 at the centre and
                                // 0.265 halfway out. Within the last pixel before the rim it is
                                // further scaled by the distance left to the rim, which softens
                                // the edge.
                                if (hardness < 100)
                                    {
                                    if (isFactor)
                                        {
                                        double hf = hardFactor - hardFactor * v / radiusSq;

                                        factor = Math.Min(1, hf);

                                        if (leng > radius - 1)
                                            {
                                            factor = factor * (radius - leng);
                                            }

                                        factors[i, j] = factor;
                                        }
                                    else
                                        {
                                        factor = factors[i, j];
                                        }
                                    }

                                double n = 1.0 - factor;

                                dst[2] = (byte)Math.Min(255, factor * (src[2]) + n * (dst[2]));
                                dst[1] = (byte)Math.Min(255, factor * (src[1]) + n * (dst[1]));
                                dst[0] = (byte)Math.Min(255, factor * (src[0]) + n * (dst[0]));

                                // Pattern and clone dabs also blend alpha, adding 1 before the
                                // clamp at 255; effect brushes keep the target's alpha.
                                if (effectType == EffectType.CloneStamp ||
                                    effectType == EffectType.PaintingBrush)
                                    {
                                    dst[3] = (byte)Math.Min(255, factor * (src[3]) + n * (dst[3]) + 1);
                                    }
                                }
                            }
                        #endregion

                        #region Square
                        else if (i * j != 0)
                            {
                            double factor = 1;

                            if (hardness < 100)
                                {
                                if (isFactor)
                                    {
                                    double hf = hardFactor - hardFactor * Math.Max(
                                        Math.Abs(i - radius),
                                        Math.Abs(j - radius)) / radius;

                                    factor = Math.Min(1, hf);

                                    factors[i, j] = factor;
                                    }
                                else
                                    {
                                    factor = factors[i, j];
                                    }
                                }

                            double m = 1.0 - factor;

                            dst[2] = (byte)Math.Min(255, factor * (src[2]) + m * (dst[2]));
                            dst[1] = (byte)Math.Min(255, factor * (src[1]) + m * (dst[1]));
                            dst[0] = (byte)Math.Min(255, factor * (src[0]) + m * (dst[0]));

                            if (effectType == EffectType.CloneStamp ||
                                effectType == EffectType.PaintingBrush)
                                {
                                dst[3] = (byte)Math.Min(255, factor * (src[3]) + m * (dst[3]) + 1);
                                }
                            }
                        #endregion
                        }
                    }
                }
                #endregion

                #region UnlockBits
                // Both bitmaps are unlocked before t, which belongs to this dab, is disposed.
                Utility.UnlockBits(t, bitmapData1);
                Utility.UnlockBits(srcImg, bitmapData2);
                #endregion

                Utility.DisposeImage(ref t);
                #endregion
                }
            catch (Exception ex)
                {

                MyMsgBox.ErrorBoxDev(ex);
                }
            }
        #endregion
        }
    }
