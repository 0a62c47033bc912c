/*
 * Draws ever smaller copies of the whole source into a copy of itself, giving a recursive
 * picture-in-picture. Each copy is nested at a growing offset and can be turned by a growing
 * angle. Int1 and Int2 set the offset step as percentages of the current level's size, Int3 the
 * scale from one level to the next, Int4 the angle step, and Bool1 a border in Color1. When layer
 * export is on and the run is not a preview, the levels go into layerInfo instead of being
 * painted.
 */
using FotoviewLibrary;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PopArtLibrary
{
    public class DrosteEffect : Filter
    {
        /// <summary>
        /// Defaults are 18% offsets, 60% scale, a 12 degree angle step, and the border on in white.
        /// HasLayers lets Apply export each level as a separate layer.
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.DrosteEffect;
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.OffsetX, 18, 0, 100, LanguageItem.OffsetXInfo, "%"),
                new IntParameter(LanguageItem.OffsetY, 18, 0, 100, LanguageItem.OffsetYInfo, "%"),
                new IntParameter(LanguageItem.ImageSize, 60, 0, 100, LanguageItem.ImageSizeInfo, "%"),
                new IntParameter(LanguageItem.Angle, 12, 0, 180, LanguageItem.Degree, ""),
                new BoolParameter(LanguageItem.AdditionalExtend, true, LanguageItem.Info4),
                null,
                null,
                new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.AppearanceColor),
                null,
                null,
                null,
                null
                );
            info.HasLayers = true;
        }

        public override void RandomValues()
        {
            base.RandomValues();
            // The offsets are tied together and the scale falls as they rise: Int1 10 gives Int2
            // 10 and Int3 68.
            info.Int1 = Utility.Rand(rand, 5, 21);
            info.Int2 = info.Int1;
            info.Int3 = 78 - info.Int1;
            // Rotation is off whenever Utility.Rand(rand, 100) returns 33 or less; otherwise the
            // step is 5 plus a random value.
            info.Int4 = Utility.Rand(rand, 100) > 33 ? 5 + Utility.Rand(rand, 16) : 0;
        }

        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            return Clone(new DrosteEffect());
        }

        public override int GetParamCount()
        {
            return 12;
        }
        public override int GetParamMainIndex()
        {
            // Presets vary the fourth parameter, the angle step.
            return 4;
        }
        public override void SetParam(int index)
        {
            info.Int1 = 18;
            info.Int2 = 18;
            info.Int3 = 60;
            // Only the angle differs between presets: index 0 gives no rotation and index 11 gives
            // 44 degrees per level.
            info.Int4 = 4 * index;
            info.Bool1 = true;
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index); return info.TextInt1(language, 4);
        }

        /// <summary>
        /// One resizer is reused for every level, and its target size is set before each Apply.
        /// </summary>
        private Resize resize = new Resize(1, 1, InterpolationMode.Bicubic);

        public DrosteEffect()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // Delegates with language 0, which only affects the names of exported layers.
            return Apply(srcImg, 0);
        }
        public override Bitmap Apply(Bitmap srcImg, LanguageType language)
        {
            // Clearing first keeps layers from an earlier run out of this one.
            layerInfo.Clear();

            //create destination image
            Bitmap dstImg = (Bitmap)srcImg.Clone();
            float z, y;
            z = dstImg.Width; y = dstImg.Height;
            Graphics g = Graphics.FromImage(dstImg);
            float angle = info.Int4;
            // The first level is offset by Int1 and Int2 percent of the full size and scaled by
            // Int3 percent. An Int3 of 0 gives z 0, so the loop never runs and the plain copy is
            // returned.
            float dx = info.Int1 * z / 100.0f;
            float dy = info.Int2 * y / 100.0f;
            z = info.Int3 * z / 100.0f;
            y = info.Int3 * y / 100.0f;

            Bitmap resized = null;
            // Each level is Int3 percent of the previous, stopping once either side is under 32
            // pixels; Int3 of 100 or more draws a single level. Example: 1000 wide, Int3 60 gives
            // 600, 360, 216, 129, 77, 46.
            while (z >= 32 && y >= 32)
            {
                if (info.Bool1)
                {
                    // The border is a fiftieth of width plus height, with a minimum of 2: a
                    // 600x400 level gets 20. The level is shrunk by that amount before
                    // OutsideFrame draws the border in Color1.
                    int outsideWidth = (int)Math.Max(2.0, (z + y) / 50.0);
                    resize.NewWidth = (int)z - outsideWidth;
                    resize.NewHeight = (int)y - outsideWidth;
                    // Each level is resized from the full source, not from the previous level.
                    resized = resize.Apply(srcImg);
                    OutsideFrame outsideFrame = new OutsideFrame(outsideWidth, outsideWidth, info.Color1);
                    outsideFrame.Apply(ref resized);
                }
                else
                {
                    resize.NewWidth = (int)z;
                    resize.NewHeight = (int)y;
                    resized = resize.Apply(srcImg);
                }

                // Exported layers keep a clone, because resized is disposed at the end of the
                // pass. Each layer is named Layer plus a running number and carries its offset and
                // angle.
                if (info.HasLayers && exportLayers && !isPreview)
                    layerInfo.Add(new LayerInfo((Bitmap)resized.Clone(), LP.Text((int)language, LanguageItem.Layer) + (layerInfo.Count + 1).ToString(), (int)dx, (int)dy, angle));
                else
                {
                    if (info.Int4 != 0)
                    {
                        // RotateGraphics sets g's transform for the rectangle at (dx, dy), so the
                        // bitmap is drawn at the transformed origin. ResetTransform afterwards
                        // stops the rotation from carrying into the next level.
                        MyMath.RotateGraphics(g, new RectangleF(dx, dy, resized.Width, resized.Height), angle);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        MyImage.CloneWithEdge2(ref resized);
                        g.DrawImage(resized, 0, 0);
                        g.ResetTransform();
                    }
                    else
                    {
                        // Without rotation, anti-aliasing is off and the level is placed directly
                        // at its float offset.
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                        g.DrawImage(resized, dx, dy);
                    }
                }

                //increment
                angle += info.Int4;
                // Offsets grow by the step of the level just drawn. With width 1000, Int1 18 and
                // Int3 60, dx runs 180, then 288, then 352.8, while the angle runs Int4, 2·Int4
                // and so on.
                dx += info.Int1 * z / 100.0f;
                dy += info.Int2 * y / 100.0f;
                z = info.Int3 * z / 100.0f;
                y = info.Int3 * y / 100.0f;

                //dispose
                Utility.DisposeImage(ref resized);

                if (info.Int3 >= 100)
                    break;
            }

            g.Dispose(); g = null;
            // ApplyBrush receives the untouched source along with the composite.
            return ApplyBrush(srcImg, dstImg);
        }
    }
}
