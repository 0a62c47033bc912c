/*
 * Turns a photo into an engraving-style line drawing. Apply first renders a line pattern into a
 * white mask with RenderWaves. The pattern depends on the effect type and on the form in List1.
 * GetLineImage then lays the grayscale photo over that pattern, gamma-corrects it, blurs it and
 * thresholds it into Color1 lines on Color2. A pixel pass fills areas darker than Int1 with solid
 * Color1, and the result is blurred and handed to ApplyBrush together with the source. SetParam,
 * GetParamCount and GetParamName build presets by writing straight into info.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class Engraved : Filter
    {
        /// <summary>
        /// Default wavelength and amplitude for the waves pattern. Init uses them as parameter
        /// defaults, and Apply uses them for form 5 when the effect type is not Flow.
        /// </summary>
        private const int DEF_WaveLength = 200;
        private const int DEF_Amplitude = 20;

        public override void Init()
        {
            // ILoveYou gets no wavelength or amplitude parameter, so intPar[4] and intPar[5] are
            // null there, which RandomValues checks. Flow gets no form list, which leaves
            // listPar[0] null.
            info.Initialize(effectType,
                false, false, true,
                new IntParameter(LanguageItem.OutlineLayerLighten, 40, 0, 100, LanguageItem.Threshold, ""),//Int1
                new IntParameter(LanguageItem.Lines, 2, 1, 100, LanguageItem.Width, "px"),// Int2
                new IntParameter(LanguageItem.LineGap, 4, 0, 500, LanguageItem.GapBetweenWidth, "px"),// Int3
                new IntParameter(LanguageItem.BumpAngle, 30, 0, 180, LanguageItem.Angle, ""),// Int4
                effectType == EffectType.ILoveYou ? null : new IntParameter(LanguageItem.WaveLength, DEF_WaveLength, 5, 1000, LanguageItem.Wavelength, ""),// Int5
                effectType == EffectType.ILoveYou ? null : new IntParameter(LanguageItem.WaveAmplitude, DEF_Amplitude, 1, 1000, LanguageItem.Amplitude, ""),// Int6
                new BoolParameter(LanguageItem.LineColor, false, LanguageItem.UseRight),
                null, null, null, null, null,
                new ColorParameter(LanguageItem.ForegroundColor, Color.FromArgb(8, 8, 8), LanguageItem.Color),// Color1
                new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.Background),// Color2
                null, null, null, null,
                effectType != EffectType.Flow ?
                new ListParameter(LanguageItem.Form, 0, LanguageItem.Type, "", false, new LanguageItem[]{
                                                    LanguageItem.Straight,
                                                    LanguageItem.CrossLine,
                                                    LanguageItem.Crosshatch,
                                                    LanguageItem.SquareTiles,
                                                    LanguageItem.WitheredField,
                                                    LanguageItem.Flow }) : null,//List1
                null, null);
        }


        /// <summary>
        /// Flow has ten presets that vary the waves. Other types get five presets for each form
        /// value up to the list's Maximum, matching the way SetParam splits the index.
        /// </summary>
        public override int GetParamCount()
        {
            if (effectType == EffectType.Flow)
                return 10;

            return 5 * info.listPar[0].Maximum;
        }


        public override int GetParamMainIndex()
        {
            return 3;
        }


        /// <summary>
        /// Overwrites info with fixed preset values, so any user settings held there are replaced.
        /// </summary>
        public override void SetParam(int index)
        {
            if (effectType == EffectType.Flow)
            {
                info.Int1 = 40;
                info.Int2 = 1;
                info.Int3 = 4;
                info.Int4 = 30;
                // Flow presets step the wavelength by 5 from 10 and keep the amplitude at a fifth
                // of it: index 3 gives Int5 = 25 and Int6 = 5.
                info.Int5 = 10 + 5 * index;
                info.Int6 = info.Int5 / 5;
                info.Bool1 = false;
                info.Color1 = Color.FromArgb(8, 8, 8);
                info.Color2 = Color.White;
                return;
            }

            // The low part of the index steps the dark threshold and the high part picks the form.
            // For example, index 7 gives Int1 = 30 + 5 * 2 = 40 and List1 = 7 / 5 = 1.
            info.Int1 = 30 + 5 * (index % 5);
            info.Int2 = 1;
            info.Int3 = 4;
            info.Int4 = 30;
            info.Bool1 = false;
            info.Color1 = Color.FromArgb(8, 8, 8);
            info.Color2 = Color.White;
            info.List1 = index / 5;
        }


        public override string GetParamName(int language, int index)
        {
            // SetParam runs first so the text describes the preset's values, and info is left
            // holding that preset.
            SetParam(index);

            if (effectType == EffectType.Flow)
            {
                return info.TextInt2(language, 5, 6);
            }

            return info.TextList1(language, info.List1) + ", " + info.TextInt1(language, 1);
        }


        public override void RandomValues()
        {
            info.Int1 = 25 + Utility.Rand(rand, 31);
            info.Int2 = Utility.Rand(rand, 2, 2);
            // The gap is made a multiple of the line width, so wider lines get proportionally
            // wider gaps.
            info.Int3 = info.Int2 * (2 + Utility.Rand(rand, 2));
            info.Int4 = Utility.Rand(rand, 181);

            // Skipped for ILoveYou, where these parameters are null.
            if (info.intPar[4] != null)
                info.Int5 = Utility.Rand(rand, 50, 251);

            // The amplitude is tied to a tenth of the wavelength.
            if (info.intPar[5] != null)
                info.Int6 = info.Int5 / 10;

            info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
            info.Color2 = ColorSpace.PMS.RandomColor(rand, false);

            if (info.listPar[0] != null)
            {
                // A draw above 75 allows any form up to the list's Maximum. Otherwise the bound of
                // 2 keeps the choice to the lowest form indices.
                info.List1 = (Utility.Rand(rand, 100) > 75) ? Utility.Rand(rand, info.listPar[0].Maximum) : Utility.Rand(rand, 2);
            }
        }


        public override IFilter Clone()
        {
            return base.Clone(new Engraved(effectType));
        }


        /// <summary>
        /// Helper filters kept per instance and reused by Apply and GetLineImage. gaussianBlur's
        /// Int1 is set before every use because the two callers need different radii.
        /// </summary>
        Grayscale grayscale = new Grayscale();
        GammaCorrection gammaCorrection = new GammaCorrection(60);
        GaussianBlur gaussianBlur = new GaussianBlur();


        /// <summary>
        /// Init reads effectType, so effectType must be assigned before Init runs.
        /// </summary>
        public Engraved(EffectType effectType)
        {
            this.effectType = effectType;
            Init();
        }


        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // A white canvas of the source's size that the chosen pattern is rendered into.
            Bitmap maskImg = MyImage.NewImage(srcImg, Color.White);

            // Second mask, filled only for the CrossLine form of ILoveYou.
            Bitmap maskImg2 = null;

            // Flow always uses the waves pattern. Other types use it for form 5, and for those the
            // wavelength and amplitude fall back to the constants.
            if (effectType == EffectType.Flow || info.List1 == 5)
            {
                // Render : waves
                RenderWaves wavesReneder = new RenderWaves(EffectType.WavyMorning);
                wavesReneder.info.Int1 = info.Int2; // width
                wavesReneder.info.Int2 = info.Int3; // height
                wavesReneder.info.Int3 = info.Int4; // angle
                if(effectType == EffectType.Flow)
                {
                    wavesReneder.info.Int4 = info.Int5; // wavelength
                    wavesReneder.info.Int5 = info.Int6; // amplitude
                }
                else
                {
                    wavesReneder.info.Int4 = DEF_WaveLength; // wavelength
                    wavesReneder.info.Int5 = DEF_Amplitude; // amplitude
                }

                wavesReneder.Apply(ref maskImg);
            }
            else
            if (info.List1 == 2 || info.List1 == 3)
            {
                // Render : grid
                RenderWaves wavesReneder = new RenderWaves(EffectType.VerticalWaves);
                wavesReneder.info.Int1 = info.Int2; // width
                wavesReneder.info.Int2 = info.Int3; // height
                // Forms 2 and 3 share the vertical pattern; form 3 also sets Bool2 to cross it
                // into a grid.
                if (info.List1 == 3)
                    wavesReneder.info.Bool2 = true; // grid

                wavesReneder.Apply(ref maskImg);
            }
            else
            if (info.List1 == 4)
            {
                // Form 4 renders the withered field pattern using only the line width and gap.
                RenderWaves wavesReneder = new RenderWaves(EffectType.WitheredField);
                wavesReneder.info.Int1 = info.Int2; // width
                wavesReneder.info.Int2 = info.Int3; // height
                wavesReneder.Apply(ref maskImg);
            }
            else if (effectType == EffectType.ILoveYou)
            {
                // For types other than ILoveYou, forms 0 and 1 match no branch above, so the mask
                // stays plain white.
                if (info.List1 == 0 || info.List1 == 1)
                {
                    // Render : waves
                    RenderWaves wavesReneder = new RenderWaves(EffectType.CrossHatchZoomIn);
                    wavesReneder.info.Int1 = info.Int2; // width
                    wavesReneder.info.Int2 = info.Int3; // height
                    wavesReneder.info.Int3 = info.Int4; // angle
                    wavesReneder.Apply(ref maskImg);

                    // CrossLine form draws a second pattern at a right angle, which is merged onto
                    // the first after thresholding.
                    if (info.List1 == 1)
                    {
                        maskImg2 = MyImage.NewImage(srcImg, Color.White);
                        wavesReneder.info.Int3 = info.Int4 + 90; // angle + 90
                        wavesReneder.Apply(ref maskImg2);
                    }
                }
            }

            // The grayscale copy feeds both line images and the dark-area pass below, so it is
            // disposed only after all of them.
            Bitmap grayImg = grayscale.Apply(srcImg);

            // Start mask effect
            Bitmap dstMaskImg = GetLineImage(grayImg, maskImg, 180);

            // The pattern mask is no longer needed once GetLineImage has thresholded it.
            Utility.DisposeImage(ref maskImg);

            if (maskImg2 != null)
            {
                // The crossing lines use a lower base of 160. With Int1 = 40, its threshold is 160
                // + 25 - 20 = 165, against 185 for the first image.
                Bitmap dstMaskImg2 = GetLineImage(grayImg, maskImg2, 160);
                // Pixels of the second image that are in the background color are recolored by
                // ReplaceColor before the image is drawn over the first line image.
                ReplaceColor replaceColor = new ReplaceColor(info.Color2, Color.Black, 0, true);
                replaceColor.Apply(ref dstMaskImg2);

                Graphics g = Graphics.FromImage(dstMaskImg);
                g.DrawImage(dstMaskImg2, 0, 0);
                g.Dispose(); g = null;
                
                Utility.DisposeImage(ref maskImg2);
                Utility.DisposeImage(ref dstMaskImg2);
            }

            // Both bitmaps are addressed as 32-bit pixels, with blue at byte 0 and red at byte 2.
            // srcOffset skips the padding at the end of each row.
            BitmapData srcData = grayImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dstData = Utility.LockBits(dstMaskImg, width, height);

            int srcOffset = srcData.Stride - width * 4;

            try
            {
                byte* src = (byte*)srcData.Scan0.ToPointer();
                byte* dst = (byte*)dstData.Scan0.ToPointer();

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        // The image is grayscale, so red alone gives the brightness. Anything
                        // darker than Int1 is painted solid Color1 regardless of the lines.
                        // Otherwise, when Bool1 is set, pixels matching the filter's Color2 get
                        // alpha 0.
                        if (src[2] < info.Int1)
                        {
                            // brush color
                            dst[2] = info.Color1.R;
                            dst[1] = info.Color1.G;
                            dst[0] = info.Color1.B;
                        }
                        else
                        if (info.Bool1)
                        {
                            // erase mask
                            if (dst[2] == this.Color2.R && dst[1] == this.Color2.G && dst[0] == this.Color2.B)
                                dst[3] = 0;
                        }

                        ++src;
                        src += 3;

                        dst += 4;
                    }
                    src += srcOffset;
                    dst += srcOffset;
                }
            }
            catch (Exception e)
            {
                // An error is reported instead of thrown, so both bitmaps are still unlocked
                // below.
                MyMsgBox.ErrorBoxDev(e);
            }

            Utility.UnlockBits(grayImg, srcData);
            Utility.UnlockBits(dstMaskImg, dstData);


            // A radius of 6 softens the hard threshold edges. Int1 must be reset here because
            // GetLineImage left 8 * Int2 in it.
            gaussianBlur.info.Int1 = 6;
            gaussianBlur.Apply(ref dstMaskImg);

            Utility.DisposeImage(ref grayImg);

            return ApplyBrush(srcImg, dstMaskImg);
        }


        /// <summary>
        /// Builds one line image: the photo laid over the pattern, then gamma, blur and a two-color
        /// threshold whose level falls as Int1 rises.
        /// </summary>
        private Bitmap GetLineImage(Bitmap grayImg, Bitmap maskImg, int min)
        {
            // maskImg takes grayImg's picture, transparent along its dark lines; grayImg stays as
            // it is for the second line image and the dark-area pass.
            MyImage.MakeTransparent(grayImg, maskImg);
            // Cloned only for its size and format. It is cleared to white next, so transparent
            // mask areas come out white.
            Bitmap baseImg = (Bitmap)grayImg.Clone();

            Graphics g = Graphics.FromImage(baseImg);
            g.Clear(Color.White);
            g.DrawImage(maskImg, 0, 0);
            g.Dispose(); g = null;

            // The Straight form (0) gets gamma 65; every other form gets 55.
            gammaCorrection.info.Int1 = info.List1 == 0 ? 65 : 55;
            gammaCorrection.Apply(ref baseImg);

            // The blur radius grows with line width: Int2 = 2 gives 16.
            gaussianBlur.info.Int1 = 8 * info.Int2;
            gaussianBlur.Apply(ref baseImg);

            // The threshold level is min + 25 - Int1 / 2, for example 180 + 25 - 20 = 185 for Int1
            // = 40. Color1 and Color2 become the two output colors.
            Threshold threshold = new Threshold(min + 25 - info.Int1 / 2, info.Color1, info.Color2, false, false);
            threshold.Apply(ref baseImg);

            return baseImg;
        }
    }
}
