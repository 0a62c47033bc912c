/*
 * Draws a burst of rays over a copy of the image using a Shape centered at the point Int1 and Int2
 * give as percentages of width and height. Int3 sets the ray count, and Bool4 switches from the
 * rounded-square to the star shape. Unless Bool3 is set, the background is filled either flat or
 * with a two-color gradient whose order Bool2 reverses. The shape is a field set up in Init and
 * reconfigured on every Apply. Presets vary the center and the shape type.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class Rays : Filter
    {
        public override void Init()
        {            
            effectType = EffectType.Rays;
            info.Initialize(effectType,
                true, true, true, // bOutSample, bInSample, Background
                new IntParameter(LanguageItem.HorizonPosition,50,0,100,LanguageItem.Left, "%"), // Int1
                new IntParameter(LanguageItem.VerticalPosition,50,0,100,LanguageItem.Top, "%"), // Int2
                new IntParameter(LanguageItem.Count,15,1,100,LanguageItem.Size,""), // Int3
                null, // Int4
                new BoolParameter(LanguageItem.Gradation,true,LanguageItem.UseGradation), // Bool1
                new BoolParameter(LanguageItem.ReverseGradation, false, LanguageItem.Reverse), // Bool2
                new BoolParameter(LanguageItem.LineColor, false, LanguageItem.UseRight), // Bool3
                new BoolParameter(LanguageItem.RayShape, false, LanguageItem.Oval), // Bool4
                null, // Color1
                null, // Color2
                null, // Color3
                new ColorParameter(LanguageItem.ForegroundColor, Color.FromArgb(0, 64, 128), LanguageItem.Color), // Color4
                new ColorParameter(LanguageItem.BackgroundColor, Color.FromArgb(192, 224, 255), LanguageItem.Background), // Color5
                null,
                null);

            // Two-stop gradient setup; Apply only sets the two stop colors.
            shape.Type = ShapeType.RoundedSquare;
            shape.mcGradient3.GradientType = GradientType.Two;
            shape.mcGradient3.Count = 2;
        }


        public override void RandomValues()
        {
            // Starts from generic random values, then overrides the center, the gradient order and
            // the ray count.
            info.RandomValues(rand);

            // Rare effect example
            if (Utility.Rand(rand, 100) > 75)
            {
                info.Int1 = 50;
                info.Int2 = 50;
            }
            else
            {
                if (Utility.Rand(rand, 100) > 75)
                    info.Int1 = 50;
                if (Utility.Rand(rand, 100) > 75)
                    info.Int2 = 50;
            }

            info.Bool2 = Utility.Rand(rand, 100) > 75;
            info.Int3 = Utility.Rand(rand, 4, 60);
        }


        public override IFilter Clone()
        {
            return base.Clone(new Rays());
        }


        public override int GetParamCount()
        {
            // 19 rounded-square presets followed by 19 star presets.
            return 38;
        }


        public override int GetParamMainIndex()
        {
            return 5;
        }


        public override void SetParam(int index)
        {
            // RandomValues runs first, so unlisted fields such as the colors come out random while
            // the listed ones are fixed. Index 18 gives Int1 = Int2 = 95, and index 19 restarts at
            // 5 with the star shape.
            RandomValues();
            info.Bool1 = true;
            info.Bool2 = false;
            info.Bool3 = false;
            info.Int3 = 15;

            if (index < 19)
            {
                info.Bool4 = false;
                info.Int1 = info.Int2 = 5 + 5 * index;
            }
            else
            {
                info.Bool4 = true;
                info.Int1 = info.Int2 = 5 + 5 * (index - 19);
            }
        }


        public override string GetParamName(int language, int index)
        {
            // SetParam runs first so the text shows the preset, which leaves info changed.
            SetParam(index);
            return info.TextInt123(language);
        }


        /// <summary>
        /// Reused by every Apply; its type, colors and count are reassigned each time.
        /// </summary>
        Shape shape = new Shape();


        public Rays()
        {
            Init();
        }


        public override Bitmap Apply(Bitmap srcImg)
        {
            int w = srcImg.Width;
            int h = srcImg.Height;

            Bitmap dstImg = (Bitmap)srcImg.Clone();

            Graphics g = Graphics.FromImage(dstImg);

            // x1 and x2 are the left edge and width of a rectangle centered at Int1 percent of w.
            // With w = 200 and Int1 = 25, x1 = -100 and the width is 300, giving a center of 50.
            // With Int1 = 75, x1 = 100 is clamped to 0 and the width is 300, giving a center of
            // 150.
            int x1 = -w + w * info.Int1 / 50;
            int y1 = -h + h * info.Int2 / 50;

            // Clamping stops a positive start from leaving the top or left strip uncovered. The
            // larger width still puts the center where wanted.
            if (x1 > 0) x1 = 0;
            if (y1 > 0) y1 = 0;

            int x2 = w + w * Math.Abs(info.Int1 - 50) / 50;
            int y2 = h + h * Math.Abs(info.Int2 - 50) / 50;

            // Bool3 turns the shape's background off. Otherwise the background is on, and it is
            // gradient-filled when Bool1 is set.
            if (info.Bool3)
            {
                shape.Background = false;
            }
            else
            {
                shape.Background = true;

                if (info.Bool1)
                {
                    shape.UseGradient3 = true;

                    // Bool2 swaps which color starts the gradient.
                    if (info.Bool2)
                    {
                        shape.mcGradient3.SetColor(0, info.Color4);
                        shape.mcGradient3.SetColor(1, info.Color5);
                    }
                    else
                    {
                        shape.mcGradient3.SetColor(0, info.Color5);
                        shape.mcGradient3.SetColor(1, info.Color4);
                    }
                }
                else
                {
                    shape.UseGradient3 = false;
                }
            }

            if (info.Bool4)
                shape.Type = ShapeType.Star;
            else
                shape.Type = ShapeType.RoundedSquare;

            // Color4 and Color5 are assigned to the shape whatever the gradient setting.
            shape.Color1 = info.Color4;
            shape.Color3 = info.Color5;
            shape.Count = info.Int3;

            // Padded by one pixel on each side so the shape reaches past the image edges.
            shape.Draw(g, new RectangleF(x1 - 1, y1 - 1, x2 + 2, y2 + 2));

            g.Dispose();
            g = null;

            return ApplyBrush(srcImg, dstImg);
        }
    }
}
