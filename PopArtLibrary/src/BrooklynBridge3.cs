/*
 * Builds a pop-art picture twice as tall as a cropped copy of the source. A background of colour
 * blocks is painted first. Then the cropped image is thresholded four times in different ink
 * colours and stamped twice in each half, with the lower pair taken from a horizontally mirrored
 * copy. Apply crops, paints the background parts, optionally blurs, thresholds and composites, and
 * finally hands the result to ApplyBrush together with the untouched source. Int1 is the threshold
 * level shared by all four passes, and SetParam and GetParamName rewrite it for presets.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Pop Art (4 thresholded image iterations in different colors on a two-part background)
    /// </summary>
    public class BrooklynBridge3 : Filter
    {
        /// <summary>
        /// Registers the parameter slots: Int1, a bool that Apply reads as Bool1 to switch on the
        /// edge-preserving blur, and six colours. Color1 to Color3 paint the background blocks.
        /// Color4, Color6, Color2 and Color5 are the four ink colours, in drawing order.
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.BrooklynBridge3;
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.Diffuseness, LanguageItem.Diffuseness2),
                null,
                null,
                null,
                new BoolParameter(LanguageItem.FaceDetection, false, LanguageItem.FaceDetection2),
                null,
                null,
                null,
                new ColorParameter(Color.FromArgb(192, 32, 32), LanguageItem.Color1),
                new ColorParameter(Color.FromArgb(160, 180, 64), LanguageItem.Color2),
                new ColorParameter(Color.FromArgb(64, 140, 210), LanguageItem.Color3),
                new ColorParameter(Color.FromArgb(32, 96, 160), LanguageItem.Color4),
                new ColorParameter(Color.FromArgb(16, 32, 128), LanguageItem.Color5),
                new ColorParameter(Color.FromArgb(32, 32, 32), LanguageItem.Color6),
                null
                );
        }

        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            return Clone(new BrooklynBridge3());
        }


        public override int GetParamCount()
        {
            // Twenty presets, indexed 0 to 19 for SetParam.
            return 20;
        }
        public override void SetParam(int index)
        {
            // Maps a preset index to a threshold: index 0 gives 50 and index 19 gives 145.
            info.Int1 = 50 + 5 * index;
        }
        public override string GetParamName(int language, int index)
        {
            // Leaves info.Int1 changed as a side effect, because the label is read from the value
            // SetParam has just written.
            SetParam(index); return info.TextInt1(language);
        }

        /// <summary>
        /// Reused across Apply calls and only run when Bool1 is set.
        /// </summary>
        private EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();

        public BrooklynBridge3()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // crop src image to a suitable aspect ratio
            Bitmap workingImg;
            // Keeps the working aspect between 3:2 and 2:1. An image wider than 2:1 is cut to a
            // width of 2h, centred: 3000x1000 gives pw 2000 and dx 500.
            if (srcImg.Width > 2 * srcImg.Height)
            {
                int pw = 2 * srcImg.Height;
                int dx = (srcImg.Width - pw) / 2;
                workingImg = MyImage.Clone(srcImg, new Rectangle(dx, 0, pw, srcImg.Height));
            }
            else if (srcImg.Width <= 3 * srcImg.Height / 2)
            {
                // An image narrower than 3:2 is cut to a height of 7w/12, centred: 1200x1000 gives
                // ph 700 and dy 150. Since w is at most 1.5h here, ph is at most 0.875h, so dy
                // stays positive.
                int ph = 7 * srcImg.Width / 12;
                int dy = (srcImg.Height - ph) / 2;
                workingImg = MyImage.Clone(srcImg, new Rectangle(0, dy, srcImg.Width, ph));
            }
            else
            {
                // Between 3:2 and 2:1 the image is used whole. The clone lets the later flip and
                // dispose act on a private copy.
                workingImg = (Bitmap)srcImg.Clone();
            }

            int partWidth = workingImg.Width;
            int phimg = workingImg.Height;

            // source parts
            Bitmap partA = MyImage.NewImage(srcImg, partWidth, phimg);
            // Both background parts share the working image size, so each fills exactly one half
            // of dstImg2x1.
            Bitmap partB = MyImage.NewImage(srcImg, partWidth, phimg);

            // destination image
            Bitmap dstImg2x1 = MyImage.NewImage(srcImg, partWidth, 2 * phimg); // result image, twice taller
            // From here on phimg is the full output height, and the fills below use it as their
            // height, which covers each part from top to bottom.
            phimg *= 2; // because result image is double height

            SolidBrush backBrush = new SolidBrush(info.Color1);

            // partA
            Graphics g2 = Graphics.FromImage(partA);
            g2.Clear(info.Color2);
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            // Top half: Color2, with its left half overpainted in Color1.
            g2.FillRectangle(backBrush, 0, 0, partWidth / 2, phimg);
            g2.Dispose(); g2 = null;

            // partB
            g2 = Graphics.FromImage(partB);
            g2.Clear(info.Color3);
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            backBrush.Color = info.Color2;
            // Bottom half: Color3, with its left sixth in Color2.
            g2.FillRectangle(backBrush, 0, 0, partWidth / 6, phimg);
            g2.Dispose(); g2 = null;
            backBrush.Dispose();

            //dstImage
            Graphics g = Graphics.FromImage(dstImg2x1);
            g.Clear(info.Color1);
            // The top part goes at y 0 and the bottom part directly below it. Once drawn, both
            // parts are disposed.
            g.DrawImageUnscaled(partA, 0, 0);
            g.DrawImageUnscaled(partB, 0, partA.Height);
            Utility.DisposeImage(ref partA);
            Utility.DisposeImage(ref partB);


            //blur
            if (info.Bool1)
                edgePreservingBlur.Apply(ref workingImg);

            //create effect

            Threshold thresholdFilter = new Threshold(info.Int1, info.Color4, Color.White, true, true, false, false);
            // First ink pass in Color4, drawn on the top half and shifted right by a tenth of the
            // width. Later passes reuse the same Threshold instance and only swap its ink colour.
            Bitmap initial = thresholdFilter.Apply(workingImg);

            g.DrawImage(initial, new Rectangle(initial.Width / 10, 0, initial.Width, initial.Height), 0, 0, initial.Width, initial.Height, GraphicsUnit.Pixel);

            // Int1 is written again before each pass. Color1 of the threshold's info supplies the
            // next ink, here Color6, which is shifted left by a tenth of the width.
            thresholdFilter.info.Int1 = info.Int1;
            thresholdFilter.info.Color1 = info.Color6;
            Utility.DisposeImage(ref initial);
            initial = thresholdFilter.Apply(workingImg);
            g.DrawImage(initial, new Rectangle(-initial.Width / 10, 0, initial.Width, initial.Height), 0, 0, initial.Width, initial.Height, GraphicsUnit.Pixel);

            // Mirrors workingImg in place so the two lower passes show the picture flipped; srcImg
            // itself is not touched.
            workingImg.RotateFlip(RotateFlipType.RotateNoneFlipX);

            thresholdFilter.info.Int1 = info.Int1;
            thresholdFilter.info.Color1 = info.Color2;
            Utility.DisposeImage(ref initial);
            initial = thresholdFilter.Apply(workingImg);
            // Third pass, in Color2, on the bottom half (y equal to the threshold image height),
            // shifted left by a twentieth of the width.
            g.DrawImage(initial, new Rectangle(-initial.Width / 20, initial.Height, initial.Width, initial.Height), 0, 0, initial.Width, initial.Height, GraphicsUnit.Pixel);

            thresholdFilter.info.Int1 = info.Int1;
            thresholdFilter.info.Color1 = info.Color5;
            Utility.DisposeImage(ref initial);
            initial = thresholdFilter.Apply(workingImg);
            // Fourth pass, in Color5, on the bottom half, shifted right by a twentieth. For
            // example, width 1000 gives offsets of ±100 on top and ±50 below.
            g.DrawImage(initial, new Rectangle(initial.Width / 20, initial.Height, initial.Width, initial.Height), 0, 0, initial.Width, initial.Height, GraphicsUnit.Pixel);

            g.Dispose(); g = null;

            Utility.DisposeImage(ref initial);
            Utility.DisposeImage(ref workingImg);
            // The Graphics object and the intermediates are released before ApplyBrush combines
            // srcImg with the composite.
            return ApplyBrush(srcImg, dstImg2x1);
        }
    }
}
