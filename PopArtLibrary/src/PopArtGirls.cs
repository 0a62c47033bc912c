/*
 * Turns a photo into a two-tone poster split into six vertical bands, each band using its own dark
 * and light pair from a five-colour palette. Init picks the palette from effectType, which is why
 * the constructor sets effectType before calling Init. Apply can blur the image first, then
 * computes each pixel's luminance and lets GetColor replace the pixel with the band's dark colour
 * at or below the threshold info.Int1, or its light colour above it. SetParam and GetParamName
 * step through 20 threshold presets.
 */
using System.Drawing;
using System.Drawing.Imaging;

using FotoviewLibrary;

namespace PopArtLibrary
    {
    public class PopArtGirls : Filter
        {
        /// <summary>
        /// Three palettes share one parameter layout: one for PopArtGirls1, one for PopArtGirls2,
        /// and the last for every other type. Apply uses the threshold as info.Int1, the pre-blur
        /// switch as info.Bool1 and the five colours as info.Color1 to Color5.
        /// </summary>
        public override void Init()
            {
            if (effectType == EffectType.PopArtGirls1)
                {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.Intensity, LanguageItem.Threshold_value),
                    null, null, null,
                    new BoolParameter(LanguageItem.Filter_before_processing, false, LanguageItem.Default),
                    null, null,
                    new ColorParameter(Color.FromArgb(88, 54, 26), LanguageItem.Highlight_color_1),
                    new ColorParameter(Color.FromArgb(206, 139, 84), LanguageItem.Highlight_color_2),
                    new ColorParameter(Color.FromArgb(108, 65, 31), LanguageItem.Highlight_color_3),
                    new ColorParameter(Color.FromArgb(242, 226, 211), LanguageItem.Highlight_color_4),
                    new ColorParameter(Color.FromArgb(59, 36, 18), LanguageItem.Highlight_color_5));
                }
            else if (effectType == EffectType.PopArtGirls2)
                {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.Intensity, LanguageItem.Threshold_value),
                    null, null, null,
                    new BoolParameter(LanguageItem.Filter_before_processing, false, LanguageItem.Default),
                    null, null,
                    new ColorParameter(Color.FromArgb(160, 160, 0), LanguageItem.Highlight_color_1),
                    new ColorParameter(Color.FromArgb(255, 255, 64), LanguageItem.Highlight_color_2),
                    new ColorParameter(Color.FromArgb(192, 192, 0), LanguageItem.Highlight_color_3),
                    new ColorParameter(Color.FromArgb(255, 255, 206), LanguageItem.Highlight_color_4),
                    new ColorParameter(Color.FromArgb(128, 128, 0), LanguageItem.Highlight_color_5));
                }
            else
                {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.Intensity, LanguageItem.Threshold_value),
                    null, null, null,
                    new BoolParameter(LanguageItem.Filter_before_processing, false, LanguageItem.Default),
                    null, null,
                    new ColorParameter(Color.FromArgb(109, 4, 8), LanguageItem.Highlight_color_1),
                    new ColorParameter(Color.FromArgb(248, 42, 52), LanguageItem.Highlight_color_2),
                    new ColorParameter(Color.FromArgb(135, 4, 12), LanguageItem.Highlight_color_3),
                    new ColorParameter(Color.FromArgb(251, 201, 202), LanguageItem.Highlight_color_4),
                    new ColorParameter(Color.FromArgb(73, 2, 6), LanguageItem.Highlight_color_5));
                }
            }

        #region Clone
        public override IFilter Clone()
            {
            return base.Clone(new PopArtGirls(effectType));
            }
        #endregion

        #region GetParam
        public override int GetParamCount()
            {
            return 20;
            }

        /// <summary>
        /// Preset index 0 gives a threshold of 150, and each step lowers it by 5, down to 55 at
        /// index 19.
        /// </summary>
        public override void SetParam(int index)
            {
            info.Int1 = 150 - index * 5;
            }

        /// <summary>
        /// Naming a preset applies it to info.Int1 first, so calling this changes the live
        /// threshold.
        /// </summary>
        public override string GetParamName(int language, int index)
            {
            SetParam(index);
            return info.TextInt1(language);
            }
        #endregion

        /// <summary>
        /// Used only when info.Bool1 asks for smoothing before the colours are mapped.
        /// </summary>
        EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();

        public PopArtGirls(EffectType effectType)
            {
            this.effectType = effectType;

            Init();
            }

        #region Apply
        public unsafe override Bitmap Apply(Bitmap srcImg)
            {
            Bitmap dst;

            // Pixels are written into dst, which is either the blurred result or a clone of the
            // input.
            if (info.Bool1)
                {
                dst = edgePreservingBlur.Apply(srcImg);
                }
            else
                {
                dst = (Bitmap)srcImg.Clone();
                }

            int w = dst.Width, h = dst.Height;
            // Band edges are fixed fractions of the width, in 444ths: 60, 114, 186, 330 and 390.
            // For an 888 pixel wide image the bands end at x 120, 228, 372, 660 and 780, and each
            // edge column belongs to the band on its left.
            int base1 = 444, base2 = 60, base3 = 54;

            int xx0 = w * base2 / base1;
            int xx1 = w * 114 / base1;
            int xx2 = w * 186 / base1;
            int xx3 = w * (base1 - base2 - base3) / base1;
            int xx4 = w * (base1 - base3) / base1;

            BitmapData bitmapData = Utility.LockBits(dst, w, h);

            // The walk assumes four bytes per pixel; offset skips the padding at the end of each
            // row.
            int offset = bitmapData.Stride - w * 4;

            byte* dptr = (byte*)bitmapData.Scan0.ToPointer();

            float v = 0;

            for (int y = 0; y < h; y++)
                {
                for (int x = 0; x < w; x++)
                    {
                    // Luminance uses the Rec. 709 weights on red, green and blue (bytes 2, 1 and
                    // 0). The weights sum to 1, so the value stays in 0 to 255.
                    v = 0.2125f * dptr[2] + 0.7154f * dptr[1] + 0.0721f * dptr[0];

                    // The first and third bands share Color1 and Color2, and the fifth swaps them
                    // to Color2 and Color1. The others pair Color5 with Color3, Color5 with
                    // Color4, and Color3 with Color2.
                    if (x <= xx0)
                        {
                        GetColor(dptr, v, info.Int1, info.Color1, info.Color2);
                        }
                    else if (x <= xx1)
                        {
                        GetColor(dptr, v, info.Int1, info.Color5, info.Color3);
                        }
                    else if (x <= xx2)
                        {
                        GetColor(dptr, v, info.Int1, info.Color1, info.Color2);
                        }
                    else if (x <= xx3)
                        {
                        GetColor(dptr, v, info.Int1, info.Color5, info.Color4);
                        }
                    else if (x <= xx4)
                        {
                        GetColor(dptr, v, info.Int1, info.Color2, info.Color1);
                        }
                    else
                        {
                        GetColor(dptr, v, info.Int1, info.Color3, info.Color2);
                        }

                    dptr += 4;
                    }

                dptr += offset;
                }

            Utility.UnlockBits(dst, bitmapData);

            return ApplyBrush(srcImg, dst);
            }
        #endregion

        /// <summary>
        /// Writes only the three colour bytes, so the pixel's alpha is kept; the luminance is
        /// compared with info.Int1.
        /// </summary>
        private unsafe void GetColor(byte* dst, float v, int min, Color dark, Color light)
            {
            if (v <= info.Int1)
                {
                dst[2] = dark.R;
                dst[1] = dark.G;
                dst[0] = dark.B;
                }
            else
                {
                dst[2] = light.R;
                dst[1] = light.G;
                dst[0] = light.B;
                }
            }
        }
    }
