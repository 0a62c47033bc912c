/*
 * Covers an image with stacks of nested, shrinking circles or squares in a pop-art palette. The
 * effect type, set by the constructor before Init, picks one of two parameter sets and one of two
 * layouts in Apply. For RetroPopHexagons it packs random-sized square blocks, each drawn by
 * DrawShape; otherwise it draws one stack per cell of a regular grid. Both layouts draw on a copy
 * of the source or on a new image filled with Color1, cycle through Color2..Color6, and let Bool2
 * switch ellipses to antialiased rectangles. SetParam calls RandomColors, so choosing a preset
 * also redraws the palette.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary {
public class RetroPopCircles : Filter {

public override void Init() {
	if (effectType == EffectType.RetroPopHexagons)
	{
	// Initialize the filter info
	info.Initialize(
		effectType,
		false,
		true,
		true,
        new IntParameter(LanguageItem.Size, 100, 10, 1000, LanguageItem.pixels, "px"),
        new IntParameter(LanguageItem.NumberOfShapes, 5, 1, 20),

        null,
        null,

        new BoolParameter(LanguageItem.VerticalLine, false, LanguageItem.VerticalLineDesc),
        new BoolParameter(LanguageItem.Perspective, false, LanguageItem.PerspectiveDesc),

        null, null,

        new ColorParameter(LanguageItem.PaperColor, Color.White),
        new ColorParameter(Color.FromArgb(107, 74, 74), LanguageItem.Color2),
        new ColorParameter(Color.FromArgb(107, 201, 219), LanguageItem.Color3),
        new ColorParameter(Color.FromArgb(221, 89, 0), LanguageItem.Color4),
        new ColorParameter(Color.FromArgb(186, 182, 110), LanguageItem.Color5),
        new ColorParameter(Color.FromArgb(128, 0, 0), LanguageItem.Color6),

		null
		);

	} else
	{
	// Initialize the filter info
	info.Initialize(
		effectType,
		false,
		true,
		true,
        new IntParameter(LanguageItem.Size, 100, 10, 1000, LanguageItem.pixels, "px"),
        new IntParameter(LanguageItem.NumberOfShapes, 4, 1, 20),
        new IntParameter(LanguageItem.DegreeOfAngle, 45, 0, 360, LanguageItem.degrees, ""),

        null,
        new BoolParameter(LanguageItem.VerticalLine, false, LanguageItem.VerticalLineDesc),
        new BoolParameter(LanguageItem.Perspective, false, LanguageItem.PerspectiveDesc),
        new BoolParameter(LanguageItem.Square, false, LanguageItem.SquareDesc),

        null,

        new ColorParameter(LanguageItem.PaperColor, Color.FromArgb(75, 136, 52)),
        new ColorParameter(Color.FromArgb(142, 190, 133), LanguageItem.Color2),
        new ColorParameter(Color.FromArgb(255, 242, 112), LanguageItem.Color3),
        new ColorParameter(Color.FromArgb(246, 162, 65), LanguageItem.Color4),
        new ColorParameter(Color.FromArgb(190, 65, 15), LanguageItem.Color5),
        new ColorParameter(Color.FromArgb(255, 255, 255), LanguageItem.Color6),

		null
		);
	}
 }

 /*
 ----------------------------------------------------------------
 Fills RandomizedInfo structure with new, randomized setting
 for the filter
 -----------------------------------------------------------------
*/
 public override void RandomValues() {
   // Randomizes every parameter first, then overrides size, shape count, the three switches and
   // the colors with narrower choices.
   info.RandomValues(rand);
  info.Int1 = Utility.Rand(rand,50, 151);
  info.Int2 = Utility.Rand(rand,1,10);
  info.Bool1 = (Utility.Rand(rand,100)>90); // VerticalLine
  info.Bool2 = (Utility.Rand(rand,100)>75); // Perspective
  info.Bool3 = (Utility.Rand(rand,100)>75); // Square
 RandomColors();
 }


 public override IFilter Clone()
 {
  // Passing effectType makes the copy's Init build the same parameter set.
  RetroPopCircles filter=new RetroPopCircles(effectType);
  return Clone((IFilter) filter);
 }

 public override int GetParamCount() {
  return 40;
 }

 public override int GetParamMainIndex() {
  return 5;
 }

 /// <summary>
 /// Indices 0..19 set Int1 to 40, 44, ... 116 with ellipses, and 20..39 repeat those sizes with
 /// Bool2 on. Every call also clears Bool1 and draws new colors.
 /// </summary>
 public override void SetParam(int index) {
  if (index<20) {
   info.Int1=40+4*index;
   info.Bool2=false;
  }
  else
  {
   info.Int1=40+4*(index-20);
   info.Bool2=true;
  }
  info.Bool1=false;
  RandomColors();
 }


 public override string GetParamName(int language, int index) {
  SetParam(index);
  return info.TextInt1Bool1(language, 1,2);
 }


 public RetroPopCircles(EffectType effectType) {
   this.effectType=effectType;
   Init();
 }

/*
 ----------------------------------------------------------------
 Randomize the colors
 -----------------------------------------------------------------
*/
public override void RandomColors()
{
 // Color1 and Color2 always get one dark and one light color, in random order, so the background
 // and the first palette entry contrast.
 if (Utility.Rand(rand,100)>50) {
  info.Color1=ColorSpace.PMS.GetDarkColor(rand);
  info.Color2=ColorSpace.PMS.GetLightColor(rand);
 } else {
  info.Color1=ColorSpace.PMS.GetLightColor(rand);
  info.Color2=ColorSpace.PMS.GetDarkColor(rand);
 }
 info.Color3=ColorSpace.PMS.RandomColor(rand, false);
 info.Color4=ColorSpace.PMS.GetDarkColor(rand);
 info.Color5=ColorSpace.PMS.GetLightColor(rand);
 info.Color6=ColorSpace.PMS.RandomColor(rand, false);
}




public override Bitmap Apply(Bitmap srcImg)
{
 int width=srcImg.Width;
 int height=srcImg.Height;

 Color[] colors=new Color[5];
 colors[0]=info.Color2;
 colors[1]=info.Color3;
 colors[2]=info.Color4;
 colors[3]=info.Color5;
 colors[4]=info.Color6;

 float size;
 int countX;
 int countY;
 if (effectType == EffectType.RetroPopHexagons) {
  // Blocks use a quarter of Int1, by integer division, as the cell size. For example, Int1 100
  // gives 25 px cells and a gap of about 8.3 px.
  size=System.Math.Max(1,info.Int1/4);
  float drawWidth=size/3.0f;
  countX=System.Math.Max(1,width/(int)size);
  // Rows follow the aspect ratio: 800x600 with 25 px cells gives 32 columns and 24 rows. Any strip
  // past the last whole cell is left undrawn.
  countY=System.Math.Max(1,countX*height/width);

  Bitmap dstImg;
  if (info.Bool1) {
   dstImg=(Bitmap)srcImg.Clone();
  } else {
   dstImg=MyImage.NewImage(srcImg, info.Color1);
  }
  Graphics g=Graphics.FromImage(dstImg);

  g.SmoothingMode = (info.Bool2) ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
  float halfDrawWidth=drawWidth/2.0f;

  SolidBrush brush=new SolidBrush(info.Color1);
  SolidBrush brush2=new SolidBrush(info.Color2);
  
  // Marks the grid cells already covered by a block, so later blocks never overlap earlier ones.
  bool[,] fillArea=new bool[countX,countY];
  // Loop over all (eventual) shape squares
  for (int xs=0; xs<countX; xs++) {
   for (int ys=0; ys<countY; ys++) {
    // If there is no shape at this square
    if (!fillArea[xs,ys]) {
     int dims=Utility.Rand(rand, 3, 2);

     // Don't go too far
     if (xs+dims > countX) dims=countX-xs;
     if (ys+dims > countY) dims=countY-ys;

     // See if the square is taken
     bool taken=true;
     // Shrinks the block one cell at a time until every cell under it is free. The start cell is
     // free, so a block that shrinks to 1 always fits; if dims starts at 0, taken stays true and
     // nothing is drawn.
     while (dims > 0 && taken != false) {
      taken=false;
      // Is there space?
      for (int xx=xs; xx<xs+dims; xx++) {
       for (int yy=ys; yy<ys+dims; yy++) {
        if (fillArea[xx,yy]) {
         taken=true;
         break;
        }
       }
      }
      if (taken) {
       dims--;
      }
     }

     if (!taken) {
      // Half the gap is inset on each side, so neighbouring blocks are separated by drawWidth.
      DrawShape(g, colors, 
       xs*size+halfDrawWidth, 
       ys*size+halfDrawWidth, 
       dims*size-drawWidth);

      // Take space
      for (int xx=xs; xx<xs+dims; xx++) {
       for (int yy=ys; yy<ys+dims; yy++) {
        if (xx>=0 && xx< countX && yy>=0 && yy<countY) {
         fillArea[xx,yy]=true;
        }
       }
      }
     }
    }
   } // ys
  } // xs
  
  brush.Dispose(); brush=null;
  brush2.Dispose(); brush2=null;

  g.Dispose(); g=null;

  return ApplyBrush(srcImg, dstImg);
 } else
 {
  // Regular grid: each cell is Int1 pixels wide, and each shape is inset by a tenth of that.
  size=System.Math.Max(1,info.Int1);
  float outlineWidth=size/10.0f;

  countX=System.Math.Max(1, width/(int)size);
  countY=System.Math.Max(1, countX*height/width);

  Bitmap dstImg;
  if (info.Bool1) {
   dstImg=(Bitmap)srcImg.Clone();
  } else {
   // Without Bool1 the new image is requested at the grid's size, countX*size by countY*size,
   // instead of the source's size.
   dstImg=MyImage.NewImage(srcImg, countX*(int)size, countY*(int)size, info.Color1);
  }

  Graphics g=Graphics.FromImage(dstImg);

  g.SmoothingMode = (info.Bool2) ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
  float halfOutlineWidth=outlineWidth/2.0f;

  SolidBrush brush=new SolidBrush(info.Color2);
  for (int x=0; x<countX; x++) {
   for (int y=0; y<countY; y++) {
    int colorIndex=0;
    // colorIndex resets for every cell, so each base shape uses Color2 and its nested shapes
    // follow in the same color order.
    brush.Color=colors[colorIndex];
    float wantedWidth=size - outlineWidth;
    float halfWantedWidth=wantedWidth/2.0f;
    RectangleF rect=new RectangleF( x*size + halfOutlineWidth, y*size + halfOutlineWidth, wantedWidth, wantedWidth );
    if (info.Bool2) {
     g.FillRectangle(brush, rect);
    } else {
     g.FillEllipse(brush, rect);
    }

    // Int2 is the number of shapes per cell; a value of 1 draws only the base shape.
    int animates=info.Int2;
    if (animates != 1) {
     double degs; // degrees in radian
     // With Bool3 on, each cell gets a fresh random angle; otherwise every cell uses Int3 degrees.
     if (info.Bool3) {
      // Random angle per shape
        degs=Utility.Rand(rand,360)*Math.PI/180;
     } else {
      // Common angle
      degs= ((double)info.Int3) *Math.PI / 180;
     }

      float xx=rect.X+halfWantedWidth;
       float yy=rect.Y+halfWantedWidth;

       // The offset points opposite the angle and reaches 3/4 of the half width at full factor, so
       // for angle 0 the nested shapes slide left. Rectangles use half that shift.
       float centerX=(float)(-halfWantedWidth*Math.Cos(degs)*3d/4);
       float centerY=(float)(-halfWantedWidth*Math.Sin(degs)*3d/4);
      if (info.Bool2) {
       centerX/=2;
       centerY/=2;
      }

     for (int i=0; i<animates-1; i++) {
      // With Int2 4 the factors are 0.25, 0.5 and 0.75, giving shapes 75%, 50% and 25% as wide,
      // each shifted further along the offset.
      float factor = (i+1f)/(float)animates;
      rect=Utility.RectangleFromCenter(
        xx+centerX*factor, 
        yy+centerY*factor, 
        wantedWidth - wantedWidth*factor);
       colorIndex++;
       if (colorIndex == colors.Length) colorIndex=0;
       brush.Color=colors[colorIndex];
       if (info.Bool2) {
        g.FillRectangle(brush, rect);
       } else {
        g.FillEllipse(brush, rect);
       }
      }
    }
   }
  }

  brush.Dispose(); brush=null;
  g.Dispose(); g=null;

  return ApplyBrush(srcImg, dstImg);
 }

}

/// <summary>
/// Draws one block of nested shapes with top-left corner (x, y) and width dia. A null palette is
/// rebuilt from Color2..Color6, and the starting color and the offset direction are random for each
/// call.
/// </summary>
public void DrawShape(Graphics g, Color[] colors, float x, float y, float dia) {
 // Any exception raised while drawing is caught and ignored, so Apply goes on to the next block.
 try {
  if (colors == null) {
   colors=new Color[5];
   colors[0]=info.Color2;
   colors[1]=info.Color3;
   colors[2]=info.Color4;
   colors[3]=info.Color5;
   colors[4]=info.Color6;
  }

  using (SolidBrush insideBrush=new SolidBrush(info.Color1)) {
  using (SolidBrush brush=new SolidBrush(info.Color2)) {
   g.SmoothingMode = (info.Bool2) ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;

   int colorIndex=Utility.Rand(rand,colors.Length);
   brush.Color=colors[colorIndex];

   float radius=dia/2;
   RectangleF rect=new RectangleF(x, y, dia, dia);

   if (info.Bool2) {
    g.FillRectangle(brush, rect);
   } else {
    g.FillEllipse(brush, rect);
   }
   if (info.Int2 == 1) {
    return;
   }

   double rotation=Utility.Rand(rand,360)*Math.PI / 180;

   float centerX=rect.X+radius;
   float centerY=rect.Y+radius;

   float foffsetX=(float)(-radius*Math.Cos(rotation) * 3.0 / 4.0);
   float foffsetY=(float)(-radius*Math.Sin(rotation) * 3.0 / 4.0);

   if (info.Bool2) {
    foffsetX/=2;
    foffsetY/=2;
   }

   for (int i=0; i<info.Int2-1; i++) {
    float factor = (i+1f)/(float)info.Int2;
    rect=Utility.RectangleFromCenter(
      centerX+foffsetX*factor,
      centerY+foffsetY*factor,
      dia - dia*factor );
    // The first and fifth nested shapes use Color1, cutting background-colored rings into the
    // stack. The others advance through the palette, wrapping after the last color.
    if (i == 0 || i == 4) {
     if (info.Bool2) {
      g.FillRectangle(insideBrush, rect);
     } else {
      g.FillEllipse(insideBrush, rect);
     }
    } else {
     colorIndex++;
     if (colorIndex == colors.Length) colorIndex=0;
     brush.Color=colors[colorIndex];
     if (info.Bool2) {
      g.FillRectangle(brush, rect);
     } else {
      g.FillEllipse(brush, rect);
     }
    }
   }
  }
  }
 } catch {}
}


} //    class


} // namespace
