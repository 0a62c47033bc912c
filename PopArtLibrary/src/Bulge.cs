/*
 * Bulges or pinches the centre of an image. For every output pixel it computes a coordinate pulled
 * toward or pushed away from the centre, inside the largest centred circle.
 * Deform.OffsetFilterAntiAlias then resamples the source bicubically at those coordinates, and the
 * result goes through ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

namespace PopArtLibrary {
public class Bulge : Filter {

public override void Init() {
	effectType = EffectType.Bulge;

	// Initialize the filter info
	info.Initialize(
		effectType,
		false,
		false,
		true,
        new IntParameter(LanguageItem.amount, 50, -200, 100, LanguageItem.percents)
		);
}

public override IFilter Clone()
{
 return Clone(new Bulge());
}

public override EffectBrushType GetEffectBrushType() {
 return EffectBrushType.AreaBrush;
}

public override int GetParamCount() {
 return 20;
}

/// <summary>
/// Preset 16 gives Int1 40 through SetParam's -200+15*index; the twenty presets span -200 to 85.
/// </summary>
public override int GetParamMainIndex() {
 return 16;
}

/*
 ----------------------------------------------------------------
 Set Int1 to suit effect level "index"
 -----------------------------------------------------------------
*/
public override void SetParam(int index) {
 info.Int1 = -200+15*index;
}

/*
 ----------------------------------------------------------------
 Get the name of the preset of index "index", in the language
 "language"
 -----------------------------------------------------------------
*/
public override string GetParamName(int language, int index) {
 SetParam(index);
 return info.TextInt1(language);
}

public Bulge() {
 Init();
}

public override Bitmap Apply(Bitmap srcImg)
{
 int width = srcImg.Width;
 int height = srcImg.Height;
 double[,,] delta = new double[width,height,2];
 double xo, yo;
 double halfWidth=width/2d;
 double halfHeight=height/2d;
 double radius=System.Math.Min(halfWidth,halfHeight);
 double k=info.Int1/100d;

 for(int x=0;x<width;x++)
 {
  double relativeX=x-halfWidth;

  for(int y=0;y<height; y++)
  {
   double relativeY=y-halfHeight;
   double aValue=MyMath.Pythagoras(relativeX,relativeY);

   // This is 1 at the centre and falls to 0 at the circle's edge. It is negative outside the
   // circle, where pixels map to themselves.
   double sphericRadius=1-aValue/radius;
   if (sphericRadius>0)
   {
    // With k 0.5, a pixel halfway out (sphericRadius 0.5) maps to 0.875 of its distance, which
    // magnifies the middle. A negative k maps outward and shrinks it.
    double blowEffect=1-k*sphericRadius*sphericRadius;
    xo=halfWidth + relativeX*blowEffect;
    yo=halfHeight + relativeY*blowEffect;
   }
   else
   {
    xo=x;
    yo=y;
   }

   // Clamps the mapped coordinate to the image so the lookup stays in range.
   if (xo < 0) xo=0;
   if (yo < 0) yo=0;
   if (xo >= width) xo=width-1;
   if (yo >= height) yo=height-1;

   delta[x,y,0]=xo;
   delta[x,y,1]=yo;
  }
 }

 Bitmap dstImg=Deform.OffsetFilterAntiAlias(srcImg,delta,
  System.Drawing.Drawing2D.InterpolationMode.Bicubic, false);

 return ApplyBrush(srcImg, dstImg);
}

}

} // namespace
