/*
 * Builds a tiled image from a photo. Apply pixelates the source into square cells of Int1 pixels
 * and scatters random near-white and source-colored tiles on that grid. It then draws a black and
 * white seam along every grid line and runs a fixed chain of the helper filters held in fields.
 * The chain enlarges the image by π/2 before the result goes to ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
  public class DiscoBall : Filter
  {
    // параметры инициализации фильтра
    public override void Init()
    {      
      effectType = EffectType.DiscoBall;
      info.Initialize(effectType, false, false, true,
        new IntParameter(LanguageItem.L_pixeledge, 20, 8, 200, LanguageItem.L_pixeledgedescription, "px"),
        new IntParameter(LanguageItem.L_pixelate_pixelation, 20, 0, 100, LanguageItem.L_pixelate_pixelationdescription, ""),
        new IntParameter(LanguageItem.L_whitemetal, 50, 0, 100, LanguageItem.L_whitemetaldescription, ""),
        new IntParameter(LanguageItem.L_light, 80, 0, 100, LanguageItem.L_lightdescription, ""),
        new BoolParameter(LanguageItem.L_reverse, true, LanguageItem.L_reversedescription), null, null,
        new ColorParameter(LanguageItem.L_image, Color.White, LanguageItem.L_imagedescription), null, null, null, null);
    }

    /// <summary>
    /// Every parameter is randomized through info first. Int1, Int2 and Int3 are then redrawn with
    /// narrower bounds, while Int4 keeps its value from info.RandomValues.
    /// </summary>
    public override void RandomValues()
    {
      info.RandomValues(rand);    
      info.Int1 = Utility.Rand(rand, 10, 31);
      info.Int2 = Utility.Rand(rand, 10, 31);
      info.Int3 = Utility.Rand(rand, 101);
    }

    /// <summary>
    /// The helper filters are created once per instance and reused by every Apply. Apply rewrites
    /// some of their settings on each call, and the rest carry over.
    /// </summary>
    Pixelate pixelate = new Pixelate();
    UnsharpMask unsharpMask = new UnsharpMask(EffectType.SharpenLight);
    BrightnessContrast brightnessContrast = new BrightnessContrast();
    EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();
    Grayscale grayscale = new Grayscale();
    MapImage mapImage = new MapImage(EffectType.Map11);
    UnsharpMask glow = new UnsharpMask(EffectType.Glow);

    public DiscoBall()
    {
      Init();
    }
    
    public override IFilter Clone()
    {
      return base.Clone(new DiscoBall());
    }

    public override int GetParamCount()
    {
      return 20;
    }
    
    public override int GetParamMainIndex()
    {
      return 1;
    }
    
    /// <summary>
    /// Presets 0 to 19 give cell sizes 8 to 46 in steps of 2, so index 5 gives 18. The other three
    /// integers are reset to their Init defaults.
    /// </summary>
    public override void SetParam(int index)
    {
      info.Int1 = 8 + 2 * index;
      info.Int2 = 20;
      info.Int3 = 50;
      info.Int4 = 80;
    }

    public override string GetParamName(int language, int index)
    {
      SetParam(index);
      return info.TextInt12(language);
    }
 
    public override System.Drawing.Bitmap Apply(System.Drawing.Bitmap srcImg)
    {
      int width = srcImg.Width; int height = srcImg.Height;
      pixelate.info.Int1 = info.Int1;
      pixelate.info.Bool1 = true;
      pixelate.info.Opacity = 75;
      Bitmap img = pixelate.Apply(srcImg);
      Graphics g = Graphics.FromImage(img);
      g.SmoothingMode = SmoothingMode.None;
      if (info.Int4 > 0)
      {
        SolidBrush sb = new SolidBrush(Color.White);
        // The tile count follows the cell count and the light setting. For 800x600 with Int1 20
        // and Int4 80, there are 480000/400 = 1200 cells; 1200/(51-40) = 109, plus 1 gives 110.
        // Int4 of 100 gives one tile per cell plus one.
        int n = (int)((float)width * height / (info.Int1 * info.Int1) /(51f - info.Int4 / 2f)) + 1;
        for (int i = 0; i < n; i++)
        {
          sb.Color = Color.FromArgb(240 + Utility.Rand(rand, 16), 240 + Utility.Rand(rand, 16),
                 240 + Utility.Rand(rand, 16), 255);
          // Positions snap to multiples of Int1 plus 1, the same offset as the black grid lines
          // below, so each tile fills exactly one cell.
          g.FillRectangle(sb, info.Int1 * Utility.Rand(rand, width / info.Int1) + 1, info.Int1 * Utility.Rand(rand, height / info.Int1) + 1,
            info.Int1, info.Int1);
        }
        for (int i = 0; i < n; i++)
        {
          sb.Color = Color.FromArgb(240 + Utility.Rand(rand, 16), srcImg.GetPixel(Utility.Rand(rand, width), Utility.Rand(rand, height)));
          g.FillRectangle(sb, info.Int1 * Utility.Rand(rand, width / info.Int1) + 1, info.Int1 * Utility.Rand(rand, height / info.Int1) + 1,
            info.Int1, info.Int1);
        }
        sb.Dispose(); sb = null;
      }
      Pen pen = new Pen(Color.Black, 1);
      // Both loops count lines from the larger dimension, so the grid reaches the far edge on
      // either axis. The first loop draws horizontal lines even though its variable is x. Each
      // black line at k*Int1+1 gets a white line one pixel further on.
      int m = Math.Max(width, height) / info.Int1 + 1;
      for (int i = 0; i < m; i++)
      {
        float x = i * info.Int1 + 1;
        g.DrawLine(pen, -pen.Width, x, width + pen.Width, x);
      }
      for (int i = 0; i < m; i++)
      {
        float y = i * info.Int1 + 1;
        g.DrawLine(pen, y, -pen.Width, y, height + pen.Width);
      }
      pen.Color = Color.White;
      for (int i = 0; i < m; i++)
      {
        float x = i * info.Int1 + 2;
        g.DrawLine(pen, -pen.Width, x, width + pen.Width, x);
      }
      for (int i = 0; i < m; i++)
      {
        float y = i * info.Int1 + 2;
        g.DrawLine(pen, y, -pen.Width, y, height + pen.Width);
      }
      g.Dispose(); g = null;
      unsharpMask.info.Int1 = 5;
      unsharpMask.info.Int2 = 20;
      unsharpMask.Apply(ref img);
      brightnessContrast.info.Int1 = 0;
      // Contrast is 100 + Int2, so the default 20 gives 120. The second brightnessContrast pass
      // after the map reuses these same settings.
      brightnessContrast.info.Int2 = 100 + info.Int2;
      brightnessContrast.Apply(ref img);
      edgePreservingBlur.Apply(ref img);
      grayscale.info.Opacity = info.Int3;
      grayscale.Apply(ref img);
      // Each side is enlarged by π/2: an 800-pixel width becomes 1257, so the image handed on is
      // larger than srcImg.
      Resize rs = new Resize((int)(Math.PI * width / 2 + 1), (int)(Math.PI * height / 2 + 1), InterpolationMode.Bicubic);
      rs.Apply(ref img);
      mapImage.Apply(ref img);
      brightnessContrast.Apply(ref img);
      glow.info.Int1 = 20 + info.Int2 / 4;
      glow.Apply(ref img);
      // When Bool1 is false, img is drawn over a new image created from img and Color1, and that
      // new image replaces it.
      if (!info.Bool1)
      {
        Bitmap ret = MyImage.NewImage(img, info.Color1);
        g = Graphics.FromImage(ret);
        g.DrawImage(img, 0, 0);
        Utility.DisposeImage(ref img);
        img = ret;
      }
      return ApplyBrush(srcImg, img);
    }
  
  } // end of DiscoBall
}
