/*
 * Shades a band along the four borders of a bitmap to give a bevelled frame. Apply copies the
 * source, locks both bitmaps and walks every pixel once, scaling blue, green and red inside the
 * band while alpha and the interior stay as copied. Bool1 picks between a sine falloff that
 * darkens all four sides and a linear ramp with a separate factor per side. Int1 sets the band
 * width and Int2 the strength, and the result goes through ApplyBrush together with the source.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary {
public class BevelEdges : Filter {

public override void Init() {
	effectType = EffectType.BevelEdges;

	// Initialize the filter info
	info.Initialize(
		effectType,
		false,
		false,
		true,
        new IntParameter(LanguageItem.Width, 25, 1, 500, LanguageItem.pixels, "px"),
        new IntParameter(LanguageItem.Strength, 50, 0, 100, LanguageItem.Percent, "%"),
        new BoolParameter(LanguageItem.DarkenEdges, false, LanguageItem.DarkenEdgesDesc),
		null
		);
}

public override IFilter Clone() {
  return Clone(new BevelEdges());
}


public override int GetParamCount() {
  return 24;
}

/// <summary>
/// Index 0..11 sets Int1 to 5, 10, ... 60 with Bool1 off, and 12..23 repeats the same widths with
/// Bool1 on; for example, index 14 gives width 15 with darkened edges.
/// </summary>
public override void SetParam(int index) {
  if (index<12) {
   info.Int1=5+5*index;
   info.Bool1=false;
  } else
  {  // up to 24!
   info.Int1=5+5*(index-12);
   info.Bool1=true;
  }
}

public override string GetParamName(int language, int index) {
 // SetParam writes into info, so naming a preset leaves that preset's values in place.
 SetParam(index);
 return info.TextInt1Bool1(language, 1,1);
}


public BevelEdges() {
 Init();
}


public override Bitmap Apply(Bitmap srcImg) {
 int width = srcImg.Width;
 int height = srcImg.Height;

 // The integer halves cap the band so the left and right bands never overlap; a 40x30 image with
 // Int1 25 gets edgeWidth 15.
 int edgeWidth=System.Math.Min(info.Int1, System.Math.Min(width/2,height/2));

 Bitmap dstImg=(Bitmap)srcImg.Clone();
 BitmapData dstData=Utility.LockBits(dstImg, width, height, ImageLockMode.ReadWrite);
 BitmapData srcData=Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
 // These are the padding bytes at the end of each row. The pointers advance 4 bytes per pixel and
 // then skip this amount.
 int offset=srcData.Stride-width*4;

 unsafe{
 int x, y;
 float lightness;

 if (info.Bool1) {
  // Darken the edges of the picture
  byte *srcPtr=(byte*)srcData.Scan0.ToPointer();
  byte *dstPtr=(byte*)dstData.Scan0.ToPointer();

  for (y=0; y<height; y++) {
   for (x=0; x<width; x++) {

    // case (x<a) avstandet til (høyre) venstre kant er x i forhold til a
    if (x<edgeWidth) {
     // Sinus fom 0 til 1 fra kant inn mot sentrum har avstanden avtagende valør med verdier fra 1 til 0
     lightness=(float)(Math.Sin(Math.PI/2*x/edgeWidth));

     // Tone effect ned  og normaliser i områder med tall fra 8 til 108
     lightness=(info.Int2*lightness+8)/(info.Int2+8);
     *(dstPtr+2) = Utility.ClampToByte(lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(lightness*(*(srcPtr+0)));
    }
    // case (x>width-a) avstanden til(venstre) høyre kant er width-x i forhold til intensitet i bilde 
    else if (x>width-edgeWidth-1) {
     // The right band measures distance as width-x, so its last column gets sin of
     // (pi/2)/edgeWidth rather than 0 as on the left.
     lightness=(float)(Math.Sin(Math.PI/2*(width-x)/edgeWidth));

     // Remaps the 0..1 sine to the range 8/(Int2+8)..1. With Int2 50 the outermost pixel keeps
     // about 14% of its value and the inner band edge keeps all of it; with Int2 0 nothing
     // changes.
     lightness=(info.Int2*lightness+8)/(info.Int2+8);

     *(dstPtr+2) = Utility.ClampToByte(lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(lightness*(*(srcPtr+0)));
    }

    // Samme her
    if (y<edgeWidth && y<x && y<width-x) {
     // The top band applies only where y is smaller than the distance to both sides, so corners
     // split along diagonals. It computes from the source and replaces any side value already
     // written for that pixel.
     lightness=(float)(Math.Sin(Math.PI/2*y/edgeWidth));

     lightness=(info.Int2*lightness+8)/(info.Int2+8);

     *(dstPtr+2) = Utility.ClampToByte(lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(lightness*(*(srcPtr+0)));
    }

    // Mirrors the top test: the last two terms keep bottom-band pixels on the bottom side of the
    // corner diagonals.
    if (y>height-1-edgeWidth && y>height-x && y>x+height-width) {
     lightness=(float)(Math.Sin(Math.PI/2*(height-y)/edgeWidth));

     lightness=(info.Int2*lightness+8)/(info.Int2+8);

     *(dstPtr+2) = Utility.ClampToByte(lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(  lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(  lightness*(*(srcPtr+0)));
    }

    srcPtr+=4;
    dstPtr+=4;
   }
   srcPtr+=offset;
   dstPtr+=offset;
  }
 } else
 {  
  byte *srcPtr=(byte*)srcData.Scan0.ToPointer();
  byte *dstPtr=(byte*)dstData.Scan0.ToPointer();

  // factor is 1 at Int2 50, and the four constants then give left 0.9, right 1.1, top 1.3 and
  // bottom 0.7.
  float factor=2*info.Int2/100.0f;
  float factorX1=1-0.1f*factor;
  float factorY1=1+0.1f*factor;
  float factorX2=1+0.3f*factor;
  float factorY2=1-0.3f*factor;

  for (y=0; y<height; y++) {
   for (x=0; x<width; x++) {
    if (x<edgeWidth) {
     // A linear ramp from 2/3 at the border to 1 at the inner band edge; with factor 1 the
     // leftmost column ends at 0.6 of its value.
     lightness=(float)(2*edgeWidth + x)/(float)(3*edgeWidth);
     *(dstPtr+2) = Utility.ClampToByte(factorX1*lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(factorX1*lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(factorX1*lightness*(*(srcPtr+0)));
    }
    else if (x>width-edgeWidth-1) {
     lightness=(float)(2*edgeWidth + width-x)/(float)(3*edgeWidth);
     *(dstPtr+2) = Utility.ClampToByte(factorY1*lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(factorY1*lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(factorY1*lightness*(*(srcPtr+0)));
    }

    if (y<edgeWidth && y<x && y<width-x) {
     lightness=(float)(2*edgeWidth + y)/(float)(3*edgeWidth);
     *(dstPtr+2) = Utility.ClampToByte(factorX2*lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(factorX2*lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(factorX2*lightness*(*(srcPtr+0)));
    }

    if (y>height-1-edgeWidth && y>height-x  && y>x+height-width) {
     lightness=(float)(2*edgeWidth + height-y)/(float)(3*edgeWidth);
     *(dstPtr+2) = Utility.ClampToByte(factorY2*lightness*(*(srcPtr+2)));
     *(dstPtr+1) = Utility.ClampToByte(factorY2*lightness*(*(srcPtr+1)));
     *(dstPtr+0) = Utility.ClampToByte(factorY2*lightness*(*(srcPtr+0)));
    }

    srcPtr+=4;
    dstPtr+=4;
   }
   srcPtr+=offset;
   dstPtr+=offset;
  }
 }
 } // Unsafe
 Utility.UnlockBits(dstImg, dstData);
 Utility.UnlockBits(srcImg, srcData);

 return ApplyBrush(srcImg, dstImg);
} 





}}
