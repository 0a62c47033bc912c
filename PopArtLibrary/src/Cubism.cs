/*
 * Makes a cubist collage: the image is colour-shifted, and square pieces cut from that shifted
 * copy are pasted back over it in random order. Each piece has its own random hue and saturation
 * change, an optional gamma change, bevelled edges, an optional corner-pin warp, an opacity and an
 * optional small rotation. When layer export is on and this is not a preview, the pieces are
 * stored in layerInfo and not drawn. The Int1 piece count sets the grid spacing, and the random
 * source drives all the choices.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary;

public class Cubism : Filter
{
    public override void Init()
    {
        effectType = EffectType.PopArtCubism;

        info.Initialize(effectType, false, true, true,
            new IntParameter(LanguageItem.Piece, 8, 2, 100, LanguageItem.Level, "")
        );
        info.HasLayers = true;
    }

    public override IFilter Clone()
    {
        return Clone(new Cubism());
    }

    public override int GetParamCount()
    {
        return 24;
    }

    /// <summary>
    /// Index 6 maps through SetParam to Int1 = 8, which is the default piece count given in Init.
    /// </summary>
    public override int GetParamMainIndex()
    {
        return 6;
    }

    public override void SetParam(int index)
    {
        // The 24 presets cover piece counts 2 through 25.
        info.Int1 = 2 + index;
    }

    public override string GetParamName(int language, int index)
    {
        SetParam(index);
        return info.TextInt1(language);
    }


    private readonly RedGreenBlue redGreenBlue = new(5, -5, -20);
    private readonly GammaCorrection gammaCorrection = new();
    private readonly HSLCorrection hslCorrection = new();
    private readonly BevelEdges bevelEdges = new();
    private readonly CornerPin cornerPin = new();


    public Cubism()
    {
        Init();
    }

    public override Bitmap Apply(Bitmap srcImg)
    {
        return Apply(srcImg, LanguageType.English);
    }

    public override Bitmap Apply(Bitmap srcImg, LanguageType language)
    {
        // Layers from an earlier run are cleared first, so the indexes in the piece names start
        // again at 1.
        layerInfo.Clear();

        var w = srcImg.Width;
        var h = srcImg.Height;

        // Background
        var img = redGreenBlue.Apply(srcImg);


        // Pieces are cut from this copy, which pieces drawn onto img never touch, so no piece can
        // contain one pasted earlier.
        var img2 = (Bitmap)img.Clone();
        var g = Graphics.FromImage(img);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.InterpolationMode = InterpolationMode.Bicubic;


        var n = info.Int1; // number
        // Cell size is the width divided by the piece count, but never below 8 px. For example, w
        // = 800 and n = 8 give d = 100. With h = 600 that gives m = 7 rows, and the extra column
        // added below makes 9 × 7 = 63 cells.
        var d = (float)Math.Max(8, (float)w / n); // Distance
        var m = 1 + (int)(h / d); // Number2

        // One extra column is added so that the last partial cell at the right edge also gets
        // pieces.
        n++;

        var points = new Point[n * m];

        var k = 0;
        for (var i = 0; i < n; i++)
        for (var j = 0; j < m; j++)
        {
            points[k] = new Point(i, j);
            k++;
        }

        // Shuffling the cell order sets the draw order, so which piece lands on top of which is
        // random.
        MyMath.Shuffle(points, rand);


        Bitmap b; // Piece of image
        float x, y, a, rndSize;

        // Loop through each point
        var j0 = 0;
        for (; j0 < points.Length; j0++)
        {
            // Index
            try
            {
                var i = points[j0].X;
                var j = points[j0].Y;

                // Size
                rndSize = d * (100 + rand.Next(100)) / 100f;

                // Start point
                x = Math.Max(0, i * d - (rndSize - d) / 2f);
                y = Math.Max(0, j * d - (rndSize - d) / 2f);

                if (x + rndSize > img2.Width - 1)
                    x = img2.Width - 1 - rndSize;
                if (y + rndSize > img2.Height - 1)
                    y = img2.Height - 1 - rndSize;

                if (x < 0 || y < 0)
                    continue;

                // Size2
                b = MyImage.Clone(img2, new RectangleF(x, y, rndSize, rndSize));

                // No piece is drawn when MyImage.Clone returns null for this rectangle.
                if (b == null)
                    continue;

                // Angle
                a = 0;

                hslCorrection.info.Int1 = Utility.Rand(rand, -10, 20);
                hslCorrection.info.Int2 = Utility.Rand(rand, -25, 35);
                hslCorrection.info.Int3 = 0;
                hslCorrection.Apply(ref b);

                if (rand.Next(100) > 50)
                {
                    if (rand.Next(100) > 25)
                        gammaCorrection.info.Int1 = Utility.Rand(rand, 40, 41);
                    else
                        gammaCorrection.info.Int1 = Utility.Rand(rand, 110, 31);

                    gammaCorrection.Apply(ref b);
                }


                // Bevel edges
                var r = (int)Math.Max(1, rndSize / 10);
                // The bevel depth scales with the piece size, with a base of one tenth of the side
                // and at least 1.
                bevelEdges.info.Int1 = Utility.Rand(rand, r, r);
                bevelEdges.info.Int2 = Utility.Rand(rand, 1, 4);
                bevelEdges.info.Bool1 = true;
                bevelEdges.Apply(ref b);


                // Corner Pin
                if (rand.Next(100) > 25)
                {
                    // The four corner points are picked at random in ranges near each corner. Now
                    // and then two corners share a coordinate, which keeps one edge straight.
                    var a1 = Utility.Rand(rand, 2001);
                    var a1a = Utility.Rand(rand, 9000, 1001);
                    var a2 = Utility.Rand(rand, 2001);
                    var a2a = Utility.Rand(rand, 8000, 2001);

                    cornerPin.SetPointF(0, a1, a2);
                    cornerPin.SetPointF(1, a1a, rand.Next(100) > 75 ? a2 : Utility.Rand(rand, 2001));
                    cornerPin.SetPointF(2, Utility.Rand(rand, 2001), a2a);
                    cornerPin.SetPointF(3, Utility.Rand(rand, 8000, 2001),
                        rand.Next(100) > 75 ? a2a : Utility.Rand(rand, 8000, 2001));


                    cornerPin.info.Bool1 = true;

                    cornerPin.Apply(ref b);
                }


                // Opacity
                opacity = rand.Next(100) > 50 ? 100 : Utility.Rand(rand, 80, 21);

                // Rotate and draw
                if (rand.Next(100) > 50)
                {
                    // A rotated piece is tilted by a whole number of degrees from -10 to +10.
                    a = -10 + rand.Next(21);

                    // Exported pieces keep their position, angle and opacity in LayerInfo. The
                    // bitmap goes with them, so it is not disposed here.
                    if (info.HasLayers && exportLayers && !isPreview)
                        layerInfo.Add(new LayerInfo(b,
                            LP.Text((int)language, LanguageItem.Piece2) + (layerInfo.Count + 1),
                            (int)x, (int)y, a, opacity
                        ));
                    else
                    {
                        MyImage.CloneWithEdge2(ref b);
                        // The graphics transform is set up for this piece, which is why the piece
                        // is drawn at (0, 0) below.
                        MyMath.RotateGraphics(g, new RectangleF(x, y, b.Width, b.Height), a);

                        if (opacity != 100)
                        {
                            var attr = MyGraphics.GetImageAttributes(opacity); // Opacity

                            g.DrawImage(b, new Rectangle(0, 0, b.Width, b.Height), 0, 0,
                                b.Width, b.Height, GraphicsUnit.Pixel, attr
                            );

                            attr.Dispose();
                        }
                        else
                            g.DrawImage(b, 0, 0);

                        // The transform is reset so that the next piece is not drawn in this
                        // piece's rotated space.
                        g.ResetTransform();

                        Utility.DisposeImage(ref b);
                    }
                }
                else
                {
                    if (info.HasLayers && exportLayers && !isPreview)
                        layerInfo.Add(new LayerInfo(b,
                            LP.Text((int)language, LanguageItem.Piece2) + (layerInfo.Count + 1),
                            (int)x, (int)y, a, opacity
                        ));
                    else
                    {
                        if (opacity != 100)
                        {
                            var attr = MyGraphics.GetImageAttributes(opacity); // Opacity

                            g.DrawImage(b, new Rectangle((int)x, (int)y, b.Width, b.Height), 0, 0,
                                b.Width, b.Height, GraphicsUnit.Pixel, attr
                            );

                            attr.Dispose();
                        }
                        else
                            g.DrawImage(b, x, y);

                        Utility.DisposeImage(ref b);
                    }
                }
            }
            catch
            {
            }
        }


        Utility.DisposeImage(ref img2);


        // The collage is returned through ApplyBrush together with the source image.
        return ApplyBrush(srcImg, img);
    }
}
