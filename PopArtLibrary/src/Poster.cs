/*
 * Posterises an image into at most four flat colours (black, red, yellow and white), chosen by
 * thresholds on the BT.709 gray of an optionally blurred copy. Int1 picks the threshold scheme:
 * five BasicWarhol filter values use a three-colour scheme with no yellow band. Int2 moves the
 * thresholds and Int3 sets the blur. The output is a new clone of the source, and the source is
 * never written to.
 */
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary;

public class Poster : Filter
{
    public override void Init()
    {
        effectType = EffectType.PopArtPoster_;

        info.Initialize(effectType, false, false, true,
            new IntParameter(LanguageItem.Filter, 0, 0, 100, LanguageItem.Text_, ""),
            new IntParameter(LanguageItem.Filter, 0, 0, 100, LanguageItem.Text_, ""),
            new IntParameter(LanguageItem.Filter, 0, 0, 100, LanguageItem.Text_, "")
        );
    }

    public override IFilter Clone()
    {
        return Clone(new Poster());
    }

    public Poster()
    {
        Init();
    }

    /// <summary>
    /// The three values are stored in Int1, Int2 and Int3, and Apply reads them back from there.
    /// </summary>
    public Poster(int filter, int contrast, int blur)
    {
        Init();

        info.Int1 = filter;
        info.Int2 = contrast;
        info.Int3 = blur;
    }


    public override Bitmap Apply(Bitmap srcImg)
    {
        var param = info.Int1;
        var level = info.Int2;
        var blurVal = info.Int3;


        var gray = 0;
        var minGray = 60;
        var maxGray = 100;
        var midGray = 140;

        // For the five listed filter values the bands start higher (100 and 150) and widen faster
        // with level. At level 10 they become 112 and 170.
        if (param == BasicWarhol.FILTER_CHE
            || param == BasicWarhol.FILTER_MERCEDES
            || param == BasicWarhol.FILTER_COCACOLA
            || param == BasicWarhol.FILTER_SELF_PORTRAIT2
            || param == BasicWarhol.FILTER_DOLLAR_SIGN)
        {
            minGray = 100;
            maxGray = 150;

            minGray += (level - 8) * 6;
            maxGray += (level - 8) * 10;
        }
        else
        {
            // Level 8 keeps the base bands of 60, 100 and 140. Each level above it raises them by
            // 6, 8 and 10, so level 10 gives 72, 116 and 160.
            minGray += (level - 8) * 6;
            maxGray += (level - 8) * 8;
            midGray += (level - 8) * 10;
        }

        Bitmap blurredImage;
        if (blurVal > 0)
        {
            var f = new GaussianBlur(10 * blurVal);
            blurredImage = f.Apply(srcImg);
            f.Dispose();
            f = null;
        }
        else
        {
            // Without blur, the thresholds read the source directly. The disposal below runs only
            // when blurVal is positive, so the caller's image is not disposed.
            blurredImage = srcImg;
        }


        var width = srcImg.Width;
        var height = srcImg.Height;

        var pixelBuffer = (Bitmap)srcImg.Clone();

        var pixelData = Utility.LockBits(pixelBuffer, width, height);

        var blurredData = Utility.LockBits(blurredImage, width, height,
            ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

        // These offsets skip the padding at the end of each row when the stride is wider than
        // width × 4.
        var blurredOffset = blurredData.Stride - width * 4;
        var pixelOffset = pixelData.Stride - width * 4;

        unsafe
        {
            var blurredPtr = (byte*)blurredData.Scan0.ToPointer();
            var pixelPtr = (byte*)pixelData.Scan0.ToPointer();


            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    gray = GrayscaleBT709.GetGrayscaleBT709(
                        blurredPtr[RGB.R],
                        blurredPtr[RGB.G],
                        blurredPtr[RGB.B]);

                    if (gray > 255)
                        gray = 255;

                    // Alpha becomes all-or-nothing: fully transparent stays transparent, and every
                    // other pixel becomes opaque.
                    if (blurredPtr[RGB.A] == 0)
                        pixelPtr[RGB.A] = 0;
                    else
                        pixelPtr[RGB.A] = 255;

                    // Bands are tested from dark to light: below minGray is black, below maxGray
                    // is red, and anything lighter is white for the five listed filters. For the
                    // other filters it is yellow below midGray and white above.
                    if (gray < minGray)
                    {
                        pixelPtr[RGB.R] = 0;
                        pixelPtr[RGB.G] = 0;
                        pixelPtr[RGB.B] = 0;
                    }
                    else if (gray < maxGray)
                    {
                        pixelPtr[RGB.R] = 255;
                        pixelPtr[RGB.G] = 0;
                        pixelPtr[RGB.B] = 0;
                    }
                    else if (param == BasicWarhol.FILTER_CHE
                             || param == BasicWarhol.FILTER_MERCEDES
                             || param == BasicWarhol.FILTER_COCACOLA
                             || param == BasicWarhol.FILTER_SELF_PORTRAIT2
                             || param == BasicWarhol.FILTER_DOLLAR_SIGN)
                    {
                        pixelPtr[RGB.R] = 255;
                        pixelPtr[RGB.G] = 255;
                        pixelPtr[RGB.B] = 255;
                    }
                    else if (gray < midGray)
                    {
                        pixelPtr[RGB.R] = 255;
                        pixelPtr[RGB.G] = 255;
                        pixelPtr[RGB.B] = 0;
                    }
                    else
                    {
                        pixelPtr[RGB.R] = 255;
                        pixelPtr[RGB.G] = 255;
                        pixelPtr[RGB.B] = 255;
                    }

                    blurredPtr += 4;
                    pixelPtr += 4;
                }

                blurredPtr += blurredOffset;
                pixelPtr += pixelOffset;
            }
        }

        Utility.UnlockBits(pixelBuffer, pixelData);
        Utility.UnlockBits(blurredImage, blurredData);

        if (blurVal > 0)
            Utility.DisposeImage(ref blurredImage);


        return pixelBuffer;
    }
}
