/*
 * Mixes an inverted, brightened grayscale copy of the source with a four-color gradient of it.
 * Pixels whose gray value is below threshold Int1 take the gradient color, and the next 8 levels
 * blend the two images. Brighter pixels keep the inverted gray. Int2 controls the brightening, and
 * the four colors pass through to the FourColorGradient helper.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
  public class UrbanInk : Filter
  {
    // параметры инициализации фильтра
    public override void Init()
    {      
      effectType = EffectType.UrbanInk;
      // The gradient helper is initialized first so its default colors can seed the four color
      // parameters. Field initializers have already created it by the time the constructor calls
      // Init.
      fourColorGradient.Init();
      info.Initialize(effectType, false, false, true, 
      new IntParameter(LanguageItem.L_threshold, 80, 0, 255, LanguageItem.L_thresholddescription, ""),
      new IntParameter(LanguageItem.L_saturation, 40, 0, 100, LanguageItem.L_saturationdescription, ""), null, null,
      null, null, null,  
      new ColorParameter(LanguageItem.L_gradientcolor1, fourColorGradient.info.Color1, LanguageItem.L_color1),
      new ColorParameter(LanguageItem.L_gradientcolor2, fourColorGradient.info.Color2, LanguageItem.L_color2), 
      new ColorParameter(LanguageItem.L_gradientcolor3, fourColorGradient.info.Color3, LanguageItem.L_color3), 
      new ColorParameter(LanguageItem.L_gradientcolor4, fourColorGradient.info.Color4, LanguageItem.L_color4), null);      
    }

    /// <summary>
    /// The current threshold survives randomization; Int2 is redrawn with bounds 20 and 40.
    /// </summary>
    public override void RandomValues()
    {
      int threshold = info.Int1;
      info.RandomValues(rand);
      info.Int1 = threshold;
      info.Int2 = Utility.Rand(rand, 20, 40);
    }

    /// <summary>
    /// Apply overwrites the gradient colors and brightnessCorrection's value on every call, so the
    /// 0.6 given here never takes effect.
    /// </summary>
    Grayscale grayscale = new Grayscale();
    Invert invert = new Invert();
    BrightnessCorrection brightnessCorrection = new BrightnessCorrection(0.6);
    FourColorGradient fourColorGradient = new FourColorGradient(EffectType.Gradient3);

    public UrbanInk()
    {
      Init();
    }

    public override IFilter Clone()
    {
      return base.Clone(new UrbanInk());
    }

    public override int GetParamCount()
    {
      return 20;
    }

    public override void SetParam(int index)
    {
      info.Int1 = 50 + 5 * index;
    }

    public override string GetParamName(int language, int index)
    {
      SetParam(index);
      return info.TextInt1(language);
    }
  
    public override unsafe Bitmap Apply(System.Drawing.Bitmap srcImg)
    {
      int width = srcImg.Width; int height = srcImg.Height;
      Bitmap grayImg = grayscale.Apply(srcImg);
      Bitmap inverted = invert.Apply(grayImg);
      // AdjustValue is (100 + Int2)/200: Int2 of 20 gives 0.6, and 40 gives 0.7.
      brightnessCorrection.AdjustValue = (100.0 + info.Int2) / 200.0;
      brightnessCorrection.Apply(ref inverted);
      fourColorGradient.info.Color1 = info.Color1;
      fourColorGradient.info.Color2 = info.Color2;
      fourColorGradient.info.Color3 = info.Color3;
      fourColorGradient.info.Color4 = info.Color4;
      Bitmap gradientImg = fourColorGradient.Apply(srcImg);
      // All three images advance by the offset from gradientData's stride. Only the B, G and R
      // bytes of the inverted image are written.
      BitmapData invertedData = Utility.LockBits(inverted, width, height);
      BitmapData gradientData = gradientImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      BitmapData grayData = grayImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      int offset = gradientData.Stride - width * 4;
      byte* src = (byte*)gradientData.Scan0.ToPointer();
      byte* dst = (byte*)invertedData.Scan0.ToPointer();
      byte* gray = (byte*)grayData.Scan0.ToPointer();
      for (int y = 0; y < height; ++y)
      {
        for (int x = 0; x < width; ++x)
        {
          if (*(gray + 2) < info.Int1)
          {
            *(dst + 2) = *(src + 2);
            *(dst + 1) = *(src + 1);
            *(dst + 0) = *(src + 0);
          }
          else if (*(gray + 2) < info.Int1 + 8)
          {
            // In the band from Int1 to Int1+7 the weights shift linearly. Example: with Int1 80
            // and gray 83, value1 is 3 and value2 is 5, so the output is (3*inverted +
            // 5*gradient)/8.
            int value1 = *(gray + 2) - info.Int1;
            int value2 = 8 - value1;
            *(dst + 2) = (byte)((value1 * *(dst + 2) + value2 * *(src + 2)) / 8);
            *(dst + 1) = (byte)((value1 * *(dst + 1) + value2 * *(src + 1)) / 8);
            *(dst + 0) = (byte)((value1 * *(dst + 0) + value2 * *(src + 0)) / 8);
          }
          dst += 4; src += 4; gray += 4;
        }
        dst += offset; src += offset; gray += offset;
      }
      Utility.UnlockBits(inverted, invertedData);
      gradientImg.UnlockBits(gradientData);
      Utility.UnlockBits(grayImg, grayData);
      Utility.DisposeImage(ref grayImg);
      Utility.DisposeImage(ref gradientImg);
      return ApplyBrush(srcImg, inverted);
    }

  } // end of UrbanInk
}
