/*
 * Turns a picture into a dot painting by scanning a Canny edge map twice, with both passes sharing
 * one list of dot centres so that no two dots come closer than about one dot width. The first pass
 * puts Color1 dots, optionally with a Color2 spot, on edge pixels. The second pass fills the free
 * non-edge area with dots coloured from a colour-reduced copy of the source, stepping forward at
 * random. A white scratch bitmap, on which every dot is stamped in black slightly larger, gives a
 * quick occupancy test before the slower distance check. The drawn canvas and the source then go
 * through ApplyBrush.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

#endregion

namespace PopArtLibrary
{
    public class AboriginalArt : Filter
    {
        /// <summary>
        /// Edge detector reused by every Apply; its Int1 is overwritten to 15 before each run.
        /// </summary>
        private Canny canny = new Canny();

        public AboriginalArt()
        {
            // Init fills info, so every new instance, including the one Clone creates, starts with
            // the defaults below.
            Init();
        }

        public override void Init()
        {
            effectType = EffectType.AboriginalArt;
            // Defaults: dot size 12 px within 2 to 100 (Int1), cover line off (Bool1), spot on
            // (Bool2), Color1 white, Color2 black and Color3 black; the null slots leave those
            // parameters unused.
            info.Initialize(
                effectType,
                false,
                false,
                true,
                new IntParameter(LanguageItem.Size, 12, 2, 100, LanguageItem.PIXEL, "px"),
                null,
                null,
                null,
                new BoolParameter(LanguageItem.Line, false, LanguageItem.CoverLine),
                new BoolParameter(LanguageItem.Highlight, true, LanguageItem.Spot),
                null,
                new ColorParameter(LanguageItem.Main, Color.White, LanguageItem.BackgroundColor),
                new ColorParameter(LanguageItem.Sub, Color.Black, LanguageItem.DotColor),
                new ColorParameter(LanguageItem.Line, Color.Black, LanguageItem.LineColor),
                null,
                null);
        }

        public override IFilter Clone()
        {
            // Hands a new default instance to the inherited Clone overload.
            return Clone(new AboriginalArt());
        }

        public override int GetParamCount()
        {
            // Two presets, chosen by index through SetParam: index 0 turns the spot on and index 1
            // turns it off.
            return 2;
        }

        public override int GetParamMainIndex()
        {
            return 0;
        }

        public override void SetParam(int index)
        {
            // Only Bool2 changes between presets; size and colours keep their current values.
            info.Bool2 = index == 0;
        }

        public override string GetParamName(int language, int index)
        {
            // Naming a preset calls SetParam, so it also switches Bool2 on this instance as a side
            // effect.
            SetParam(index);
            return info.TextInt1Bool1(language, 1, 2);
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            return Apply(srcImg, LanguageType.English);
        }

        public override Bitmap Apply(Bitmap srcImg, LanguageType language)
        {
            // With the line option on, the output starts from NewImage(srcImg); otherwise it
            // starts from a canvas filled with Color3, which shows between the dots.
            var line = info.Bool1;

            // Set before each run because the canny instance is shared across calls.
            canny.info.Int1 = 15;
            var bmpEdge = canny.Apply(srcImg);

            var pts = new List<Point>();

            var ball = info.Int1;
            var ball2 = ball / 2;
            // Squared minimum spacing of dot centres, slightly under ball squared so that
            // neighbouring dots may touch; for ball 12 it is 144 - 3 = 141, so centres must be at
            // least about 11.9 px apart.
            var dist2 = ball * ball - ball / 4;
            var outRect = new Rectangle(0, 0, ball, ball);
            // One pixel larger on every side than the dot, so the antialiased rim also counts as
            // occupied in bmpDot.
            var outRectDot = new Rectangle(0, 0, ball + 2, ball + 2);
            var reduceColors = new ReduceColors();

            var bmpOut = line ? MyImage.NewImage(srcImg) : MyImage.NewImage(srcImg, info.Color3);
            // Supplies each second-pass dot's colour, sampled at the dot's centre.
            var bmpColor = reduceColors.Apply(srcImg);

            var graOut = Graphics.FromImage(bmpOut);
            graOut.SmoothingMode = SmoothingMode.AntiAlias;

            // Occupancy mask: it starts white and each dot is stamped black, so a pixel whose red
            // value is 255 is still free.
            var bmpDot = MyImage.NewImage(srcImg, Color.White);
            var graDot = Graphics.FromImage(bmpDot);
            graDot.SmoothingMode = SmoothingMode.AntiAlias;

            var width = bmpEdge.Width;
            var height = bmpEdge.Height;
            // The edge bitmap is read at 4 bytes per pixel; srcOffset skips the padding at the end
            // of each row.
            var srcData = Utility.LockBits(bmpEdge, width, height);

            var srcOffset = srcData.Stride - width * 4;
            var brushCircle = new SolidBrush(info.Color1);
            var brushSpot = new SolidBrush(info.Color2);

            unsafe
            {
                var src = (byte*)srcData.Scan0.ToPointer();

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        // The mask rejects covered pixels before the scan of pts; both tests are
                        // needed, since the mask holds only dot areas while pts enforces the
                        // spacing.
                        var colorGraph = bmpDot.GetPixel(x, y);

                        // Byte 2 is red in BGRA order; 255 there marks an edge pixel.
                        if (colorGraph.R == 255 && *(src + 2) == 255)
                        {
                            var tooClose = false;
                            // Linear search over every placed centre, so each candidate costs time
                            // in proportion to the number of dots placed so far.
                            foreach (var pt in pts)
                            {
                                int dx = pt.X - x, dy = pt.Y - y;
                                if (dx * dx + dy * dy < dist2)
                                {
                                    tooClose = true;
                                    break;
                                }
                            }

                            if (!tooClose)
                            {
                                // Centres the dot on (x, y); for ball 12 the circle spans x-6 to
                                // x+6.
                                outRect.X = x - ball2;
                                outRect.Y = y - ball2;
                                outRectDot.X = x - ball2 - 1;
                                outRectDot.Y = y - ball2 - 1;
                                graOut.FillEllipse(brushCircle, outRect);
                                if (info.Bool2)
                                {
                                    // Half of the spots sit centred (offset ball/4, diameter
                                    // ball2); the rest jitter by -1, 0 or +1 px on each axis.
                                    if (rand.Next(100) < 50)
                                    {
                                        graOut.FillEllipse(brushSpot,
                                                           new Rectangle(outRect.X + ball / 4, outRect.Y + ball / 4,
                                                                         ball2, ball2));
                                    }
                                    else
                                    {
                                        graOut.FillEllipse(brushSpot,
                                                           new Rectangle(
                                                               outRect.X + ball / 4 - 1 + rand.Next(3),
                                                               outRect.Y + ball / 4 - 1 + rand.Next(3),
                                                               ball2, ball2));
                                    }
                                }

                                // Marks the dot on the mask and records its centre, so later
                                // candidates in both passes keep their distance.
                                graDot.FillEllipse(Brushes.Black, outRectDot);
                                pts.Add(new Point(x, y));
                            }
                        }

                        src += 4;
                    }

                    src += srcOffset;
                }

                // Rewinds to the first edge pixel for the second pass; pts and the mask carry
                // over, so fill dots avoid edge dots.
                src = (byte*)srcData.Scan0.ToPointer();

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        // Randomly skips one extra column; the guard keeps x at most width - 1,
                        // and src moves by the same amount to stay aligned with x.
                        if (x < width - 1)
                        {
                            var skip = rand.Next(2);
                            x += skip;
                            src += skip * 4;
                        }

                        var colorGraph = bmpDot.GetPixel(x, y);
                        // This pass takes only free pixels that are not edges.
                        if (colorGraph.R == 255 && *(src + 2) != 255)
                        {
                            var tooClose = false;
                            foreach (var pt in pts)
                            {
                                int dx = pt.X - x, dy = pt.Y - y;
                                if (dx * dx + dy * dy < dist2)
                                {
                                    tooClose = true;
                                    break;
                                }
                            }

                            if (!tooClose)
                            {
                                // brushSpot is reused with the reduced-colour pixel at the centre,
                                // and no spot is drawn in this pass.
                                brushSpot.Color = bmpColor.GetPixel(x, y);
                                outRect.X = x - ball2;
                                outRect.Y = y - ball2;
                                outRectDot.X = x - ball2 - 1;
                                outRectDot.Y = y - ball2 - 1;
                                graOut.FillEllipse(brushSpot, outRect);
                                graDot.FillEllipse(Brushes.Black, outRectDot);
                                pts.Add(new Point(x, y));
                            }
                        }

                        src += 4;
                    }

                    src += srcOffset;
                }
            }

            // The edge bitmap stays locked through both passes because src points into it.
            Utility.UnlockBits(bmpEdge, srcData);

            Utility.DisposeImage(ref bmpEdge);
            Utility.DisposeImage(ref bmpDot);
            graOut.Dispose();
            graOut = null;
            graDot.Dispose();
            graDot = null;
            brushCircle.Dispose();
            brushCircle = null;
            brushSpot.Dispose();
            brushSpot = null;
            return ApplyBrush(srcImg, bmpOut);
        }
    }
}
