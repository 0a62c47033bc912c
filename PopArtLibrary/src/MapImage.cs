/*
 * Wraps a picture onto a shaded solid: a sphere, a cylinder, a cone, a cube (optionally textured
 * with an ellipse cut from the picture), a prism or a pyramid. Apply(Bitmap) takes its settings
 * from info when online, or from the fields when offline, picks the shape and dispatches through
 * Apply(Bitmap, EffectType) to one per-shape method. Each shape method first gets a crop from
 * GetImg, which honours xOffset/yOffset/max as a wrap-around shift. It may flip or rotate that
 * crop, then locks both bitmaps as 32bpp ARGB. It then walks every destination pixel, maps it back
 * to a crop coordinate for Filter.ClampBilinear, and scales the colour channels for shading and
 * the alpha channel for soft edges. Finally it unlocks, disposes the crop and undoes any flip on
 * the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// 地図風効果
	/// </summary>
	public class MapImage : Filter
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			// Init resets effectType to MapImage. Online, it registers the parameters that Apply
			// reads back: the first bool as shadow, the second bool to choose whether a background
			// is added, Color1, and List1 as an index into et. List1 defaults to 1, which selects
			// MapCylinder1.
			base.effectType = EffectType.MapImage;
			this.autoCylinderColor = true;
			if(isOnline)
			{
				info.Initialize(effectType,false,true,true,
					null,
					null,
					new BoolParameter(LanguageItem.TypeSelection,true,LanguageItem.Shadow),
					new BoolParameter(LanguageItem.TransMask,false,LanguageItem.AroundTransparent),
					new ColorParameter(LanguageItem.SttippleColor,Color.White,LanguageItem.ColorUpDownDialog),
					null,
					new ListParameter(LanguageItem.TypeSelection,1,LanguageItem.TypeDrawing,"",et));
			}
		}

		/// <summary>
		/// コピーの生成
		/// </summary>
		/// <returns>コピー</returns>
		public override IFilter Clone()
		{
			// The shape type, offsets, max, colour, shadow and water-drop settings are copied.
			MapImage clone = (MapImage)Clone(new MapImage());
			// effectType is copied explicitly because new MapImage() runs Init, which has just
			// reset it to MapImage.
			clone.effectType = base.effectType;
			clone.autoCylinderColor = autoCylinderColor;
			clone.shadow = shadow;
			clone.waterDrop = waterDrop;
			clone.xOffset = xOffset;
			clone.yOffset = yOffset;
			clone.max = max;
			return clone;
		}

		/// <summary>
		/// パラメータの数を数える
		/// </summary>
		/// <returns>パラメータの数</returns>
		public override int GetParamCount()
		{
			// One parameter per entry of et, so 18 shapes.
			return et.Length;
		}

		/// <summary>
		/// パラメータの設定
		/// </summary>
		/// <param name="index">インデックス</param>
		public override void SetParam(int index)
		{
			// The index must be within 0..17, or the array access throws IndexOutOfRangeException.
			base.effectType = et[index];
		}

		/// <summary>
		/// パラメータ名の取得
		/// </summary>
		/// <param name="language">言語</param>
		/// <param name="index">インデックス</param>
		/// <returns>パラメータ名</returns>
		public override string GetParamName(int language,int index)
		{
			// Calling SetParam here changes effectType as a side effect, so listing the names
			// leaves the filter set to the last index queried.
			SetParam(index);
			return LP.Text(language,LanguageItem.TypeDrawing)+" = "+LP.Name(language,effectType);
		}

		private bool autoCylinderColor = true; // 自動色
		private bool shadow = true; // 影
		private bool waterDrop; // 水滴
		/// <summary>
		/// Shift used by GetImg, as a fraction of max: with max 36, an xOffset of 9 shifts the crop
		/// by a quarter of the source width.
		/// </summary>
		private int xOffset; // X方向相対量
		private int yOffset; // Y方向相対量
		/// <summary>
		/// Divisor for xOffset and yOffset in GetImg.
		/// </summary>
		private int max = 36; // 最大相対量
		/// <summary>
		/// The order here is the mapping used by List1 in Apply and by SetParam/GetParamName.
		/// </summary>
		EffectType[] et = new EffectType[] {
			EffectType.MapSphere,EffectType.MapCylinder1,EffectType.MapCylinder2,
			EffectType.MapCone1,EffectType.MapCone2,EffectType.MapCube1,EffectType.MapCube2,
			EffectType.MapCube3,EffectType.MapCube4,EffectType.MapCube5,EffectType.MapCube6,
			EffectType.MapCube7,EffectType.MapCube8,EffectType.MapPrism1,EffectType.MapPrism2,
			EffectType.MapPrism3,EffectType.MapPrism4,EffectType.MapPyramid };

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MapImage()
		{
			Init();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="effectType">効果タイプ</param>
		public MapImage(EffectType effectType)
		{
			Init();
			// Set after Init, because Init overwrites effectType with MapImage.
			base.effectType = effectType;
		}

		/// <summary>
		/// 円柱の色
		/// </summary>
		public Color CylinderColor
		{
			// The same info.Color1 serves as the cylinder lid colour when autoCylinderColor is
			// false and as the background colour in online Apply.
			get{return info.Color1;}
			set{info.Color1 = value;}
		}
		/// <summary>
		/// 自動色
		/// </summary>
		public bool AutoCylinderColor
		{
			// Apply forces this to true in online mode, so the setter only matters offline.
			get{return autoCylinderColor;}
			set{autoCylinderColor = value;}
		}
		/// <summary>
		/// 影
		/// </summary>
		public bool Shadow
		{
			// Overwritten from info.Bool1 in online mode; read only by ApplySphere.
			get{return shadow;}
			set{shadow = value;}
		}

		/// <summary>
		/// 水滴
		/// </summary>
		public bool WaterDrop
		{
			// Read only by ApplySphere, where it takes priority over shadow.
			get{return waterDrop;}
			set{waterDrop = value;}
		}

		/// <summary>
		/// X方向相対量
		/// </summary>
		public int XOffset
		{
			get{return xOffset;}
			set{xOffset = value;}
		}

		/// <summary>
		/// Y方向相対量
		/// </summary>
		public int YOffset
		{
			get{return yOffset;}
			set{yOffset = value;}
		}

		/// <summary>
		/// 最大相対量
		/// </summary>
		public int Max
		{
			get{return max;}
			set{max = value;}
		}

		/// <summary>
		/// スキャンできる画像を得る
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="w">幅</param>
		/// <param name="h">高さ</param>
		private Bitmap GetImg(Bitmap srcImg,int w,int h)
		{
			// Returns a w×h crop centred along the longer side of srcImg, shifted with wrap-around
			// when an offset is set. If every attempt throws, it returns a full clone of srcImg,
			// whose size can differ from w×h.
			Bitmap img = null;

			try
			{
				int width = srcImg.Width;
				int height = srcImg.Height;
				int x = 0;
				int y = 0;
				// Only the longer axis is centred: 400×300 with w=300 gives x=50, y=0. Callers
				// that pass the full width or height get 0 on that axis.
				if(width > height)
				{
					x = (width-w)/2;
				}
				else if(height > width)
				{
					y = (height-h)/2;
				}
				if(xOffset == 0 && yOffset == 0)
				{
					img = MyImage.Clone(srcImg,new Rectangle(x,y,w,h));
				}
				else
				{
					// Exceptionが発生するAPIがあるため
					try
					{
						img = MyImage.NewImage(srcImg,w,h);
						Graphics g = Graphics.FromImage(img);
						// Integer arithmetic: width 360, xOffset 9, max 36 gives xDiff 90.
						int xDiff = width*xOffset/max;
						int yDiff = height*yOffset/max;
						int dw = width-x;
						int dh = height-y;
						// Draws the source from (x,y) onward so that it starts xDiff/yDiff pixels
						// up-left, exposing gaps at the right and bottom.
						g.DrawImage(srcImg,new Rectangle(-xDiff,-yDiff,dw,dh),
							x,y,dw,dh,GraphicsUnit.Pixel);
						// Fills the right gap with another copy of the source starting at column
						// 0, so the picture wraps horizontally.
						if(-xDiff+dw < w)
						{
							g.DrawImage(srcImg,new Rectangle(-xDiff+dw,-yDiff,width,dh),
								0,y,width,dh,GraphicsUnit.Pixel);
						}
						// Fills the bottom gap with the source from row 0, wrapping vertically.
						if(-yDiff+dh < h)
						{
							g.DrawImage(srcImg,new Rectangle(-xDiff,-yDiff+dh,dw,height),
								x,0,dw,height,GraphicsUnit.Pixel);
						}
						// When both gaps exist, the bottom-right corner gets the source from
						// (0,0).
						if(-xDiff+dw < w && -yDiff+dh < h)
						{
							g.DrawImage(srcImg,new Rectangle(-xDiff+dw,-yDiff+dh,width,height),
								0,0,width,height,GraphicsUnit.Pixel);
						}
						g.Dispose();
						g = null;
					}
					catch(Exception e)
					{
						MyMsgBox.ErrorBoxDev(e);
					}

					// Falls back to the unshifted crop if no image was produced in the shifted
					// path.
					if(img == null)
					{
						img = MyImage.Clone(srcImg,new Rectangle(x,y,w,h));
					}
				}
			}
			catch(Exception e)
			{
				MyMsgBox.ErrorBoxDev(e);
			}

			if(img == null)
			{
				img = (Bitmap)srcImg.Clone();
			}

			return img;
		}

		/// <summary>
		/// 球体
		/// </summary>
		/// <param name="srcImg">元画像</param>
		private unsafe Bitmap ApplySphere(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			// c serves as the radius of the output disk: len 314 gives c≈99.95, r=99 and a 199×199
			// output.
			int len = Math.Min(width,height);

			double c = len/Math.PI; // 円周
			int r = (int)c; // 半径

			// crit selects pixels inside the disk; cylCrit marks its outermost one-pixel ring for
			// rim antialiasing.
			int crit = r*r;
			double cylCrit = (r-1)*(r-1);

			int w = 2*r+1; // 幅
			int h = w; // 高さ

			// 正方形に切り出す
			Bitmap orgImg = GetImg(srcImg,len,len);

			Bitmap dstImg = MyImage.NewImage(srcImg,w,h); // コピーの生成

			BitmapData bmData = Utility.LockBits(dstImg,
				w,h,ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = orgImg.LockBits(new Rectangle(0,0,len,len),
				ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int pixelSize = 4;

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			double ox = 0;
			double oy = 0;

			double y,x,distCritRS,distRS,theta,rad;
			// A first pass finds the smallest mapped coordinates. theta can reach about len/2, so
			// for len 314 x2 drops to about -57; ox and oy stay ≤ 0.
			for(y=0;y<h;y++)
			{
				for(x=0;x<w;x++)
				{
					distCritRS = (x-c)*(x-c)+(y-c)*(y-c);
					if(distCritRS < crit)
					{
						distRS = Math.Sqrt(distCritRS);
						// theta = c·asin(d/c) is the arc length to a point at screen distance d,
						// so the centre samples nearly 1:1 and the rim is compressed.
						theta = c*Math.Asin(distRS/c);
						rad = Math.Atan2(y-c,x-c);

						double x2 = c+theta*Math.Cos(rad);
						double y2 = c+theta*Math.Sin(rad);
						if(x2 < ox)
						{
							ox = x2;
						}
						if(y2 < oy)
						{
							oy = y2;
						}
					}
				}
			}

			int yy,xx;
			for(yy=0;yy<h;yy++)
			{
				for(xx=0;xx<w;xx++)
				{
					distCritRS = (xx-c)*(xx-c)+(yy-c)*(yy-c);
					if(distCritRS < crit)
					{
						distRS = Math.Sqrt(distCritRS);
						theta = c*Math.Asin(distRS/c);
						rad = Math.Atan2(yy-c,xx-c);

						// Subtracting the negative ox/oy moves the samples so they span roughly
						// 0..len of the square crop.
						double x2 = c+theta*Math.Cos(rad)-ox;
						double y2 = c+theta*Math.Sin(rad)-oy;

						// Given the crop size, the source coordinate and both pointers; the lines
						// after it scale the values it leaves at pPixel.
						Filter.ClampBilinear(len,len,x2,y2,pPixel,pOrg,bmData2.Stride);

						// Rim antialiasing: alpha is multiplied by 1 minus the fractional part of
						// the distance, so a distance of 98.3 keeps 70% alpha.
						if(distCritRS >= cylCrit) // 外枠(影のようなもの)
						{
							double cylDist = Math.Sqrt(distCritRS);
							cylDist = 1.0-(cylDist-((int)cylDist));
							*(pPixel+3) = (byte)(cylDist*(*(pPixel+3)));
						}

						// Brightness falls from 1.1 at the centre to about 0.225 at theta≈len/2.
						// With waterDrop that rises 3/4 of the way to 1 (≈0.81); without shadow it
						// rises halfway (≈0.61). Values above 1 brighten, capped at 255.
						double val = (1.1-7.0*(theta/4.0/len));
						if(waterDrop)
						{
							val += (1.0-val)*3.0/4.0;
						}
						else if(!shadow)
						{
							val += (1.0-val)/2.0;
						}
						if(val >= 0)
						{
							*(pPixel+2) = (byte)Math.Min(255,val*(*(pPixel+2)));
							*(pPixel+1) = (byte)Math.Min(255,val*(*(pPixel+1)));
							*(pPixel+0) = (byte)Math.Min(255,val*(*(pPixel+0)));
						}
					}
					pPixel += pixelSize;
				}
				// nOffset skips the stride padding at the end of each destination row.
				pPixel += nOffset;
			}

			// Both bitmaps are unlocked before the crop is disposed.
			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);

			Utility.DisposeImage(ref orgImg);

			return dstImg;
		}

		/// <summary>
		/// 円柱
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="type">タイプ</param>
		private unsafe Bitmap ApplyCylinder(Bitmap srcImg,int type)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;

			// 切り出す
			Bitmap orgImg = GetImg(srcImg,width,height);

			// Type 2 turns the crop 90° so it wraps around the other axis; the result is turned
			// back by 270° below.
			if(type == 2)
			{
				orgImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
				width = orgImg.Width;
				height = orgImg.Height;
			}

			// c is the radius, so half the circumference, π·c, equals the crop width; a is the
			// vertical semi-axis of the ellipses at the top and bottom, and h adds room for the 2a
			// of curvature.
			double c = width/Math.PI; // 円周
			double a = c/3.0; // 底の扁平率
			int w = 2*(int)c; // 幅
			int h = height+(int)(2.0*a)+1; // 高さ

			Bitmap dstImg = MyImage.NewImage(srcImg,w,h); // コピーの生成

			BitmapData bmData = Utility.LockBits(dstImg,
				w,h,ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = Utility.LockBits(orgImg,
				width,height,ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int pixelSize = 4;

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			int y,x;
			double thetaS,cy,cx,d1d2,tc,arc12;
			for(y=0;y<h;y++)
			{
				for(x=0;x<w;x++)
				{
					// x=0 gives θ=0, x=c gives π/2 and x=2c gives π; cx=θ·c then runs over
					// 0..width. Math.Min keeps the acos argument at most 1.
					thetaS = Math.Acos(Math.Min(1.0,(c-x)/c));
					// Shifts each column down by a + a·sinθ (a at the sides, 2a in the middle),
					// bending the picture around the curved face.
					cy = y-a-Math.Abs(a*Math.Sin(thetaS));
					if(cy >= 0.0 && cy < height)
					{
						cx = (thetaS)*c;

						Filter.ClampBilinear(width,height,cx,cy,pPixel,pOrg,bmData2.Stride);

						// Shade 1−d³ over the distance d from the centre column, lifted by a third
						// toward 1: 1 in the middle (left unchanged) and 1/3 at the sides.
						d1d2 = Math.Abs(c-(double)x)/c;
						tc = 1.0-d1d2*d1d2*d1d2;
						tc += (1.0-tc)/3.0; // 暗くしすぎない
						// Only the first and last crop rows are faded, with alpha scaled by y/h.
						if(cy < 1 || cy > height-2)
						{
							arc12 = (double)y/(double)h;
							*(pPixel+3) = (byte)(arc12*(*(pPixel+3)));
						}
						if(tc >= 0 && tc < 1)
						{
							*(pPixel+2) = (byte)(tc*(*(pPixel+2)));
							*(pPixel+1) = (byte)(tc*(*(pPixel+1)));
							*(pPixel+0) = (byte)(tc*(*(pPixel+0)));
						}
					}
					pPixel += pixelSize;
				}
				pPixel += nOffset;
			}

			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);

			// 蓋
			SolidBrush brush = new SolidBrush(
				(autoCylinderColor ? Utility.GetPixel(orgImg,0,0) : info.Color1));
			// The ellipse is 2.2a high, slightly more than the 2a band, and starts at x=-1 to
			// cover the left edge; FillEllipse disposes the brush.
			FillEllipse(dstImg,brush,new Rectangle(-1,0,w+1,(int)(2.2*a)));
			if(type == 2)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
			}

			Utility.DisposeImage(ref orgImg);

			return dstImg;
		}

		/// <summary>
		/// 円錐
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="type">タイプ</param>
		private unsafe Bitmap ApplyCone(Bitmap srcImg,int type)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;

			// 切り出す
			Bitmap orgImg = GetImg(srcImg,width,height);

			if(type == 2)
			{
				// Rotate180FlipX flips the crop vertically, so type 2 produces a cone pointing the
				// other way; the same flip is applied to the result below.
				orgImg.RotateFlip(RotateFlipType.Rotate180FlipX);
				width = orgImg.Width;
				height = orgImg.Height;
			}

			// r is the base radius (π·r equals the width), a is the base ellipse's vertical
			// semi-axis, and h adds a+1 rows for it.
			double r = width/Math.PI; // 底の半径
			double a = 2.0*r/3.0; // 底の扁平率
			int w = 2*(int)r+1; // 幅
			int h = height+(int)a+1; // 高さ

			Bitmap dstImg = MyImage.NewImage(srcImg,w,h); // コピーの生成

			BitmapData bmData = Utility.LockBits(dstImg,
				w,h,ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = Utility.LockBits(orgImg,
				width,height,ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int pixelSize = 4;

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			int y,x;
			double olrlb,urlb,thetaS;
			for(y=0;y<h;y++)
			{
				for(x=0;x<w;x++)
				{
					// Two slanted lines from the apex at (w/2, 0) to the bottom corners; the test
					// keeps the triangle between them, plus one pixel for soft edges.
					olrlb = h-(double)h*(double)x/(w/2); // 左斜め下境界線
					urlb = -h+(double)h*(double)x/(w/2); // 右斜め上境界線
					if(y >= (olrlb-1) && y >= (urlb-1))
					{
						// The row radius xr and ellipse semi-axis xa grow linearly from 0 at the
						// apex to r and a on the last row.
						double xr = r*y/(h-1);
						double xa = a*y/(h-1); // y座標に応じた扁平率
						// On row 0, xr is 0 and the division yields an infinity or NaN; a NaN cy
						// fails the range test, so that pixel is left untouched.
						thetaS = Math.Acos(Math.Min(1,(r-(double)x)/xr));
						double cy = (double)y-Math.Abs(xa*Math.Sin(thetaS));
						if(cy >= 0 && cy < height)
						{
							// Row y samples a centred strip of width width·y/(h−1), since θ·xr
							// spans 0..π·xr; the bottom row uses the full crop width and the apex
							// a single column.
							double cx = (double)width/2.0-((double)width*(double)y/2.0/(h-1))+thetaS*xr;
							Filter.ClampBilinear(width,height,cx,cy,pPixel,pOrg,bmData2.Stride);

							double d1d2 = Math.Abs(r-(double)x)/xr;
							double tc = 1.0-d1d2*d1d2*d1d2;
							tc += (1.0-tc)/3.0; // 暗くしすぎない

							double tc2 = 1.0;
							// Edge antialiasing: alpha fades with how far above the slanted line
							// the pixel is, and at the base with how far cy runs past the last
							// crop row.
							if(x < r && y < olrlb) // 左上
							{
								tc2 = 1.0-(olrlb-(double)y);
							}
							else if(x > r && y < urlb) // 右上
							{
								tc2 = 1.0-(urlb-(double)y);
							}
							else if(cy > height-1)
							{
								tc2 = (double)(height-cy);
							}
							if(tc2 >= 0 && tc2 < 1)
							{
								*(pPixel+3) = (byte)(tc2*(*(pPixel+3)));
							}
							if(tc >= 0 && tc < 1)
							{
								*(pPixel+2) = (byte)(tc*(*(pPixel+2)));
								*(pPixel+1) = (byte)(tc*(*(pPixel+1)));
								*(pPixel+0) = (byte)(tc*(*(pPixel+0)));
							}
						}
					}
					pPixel += pixelSize;
				}
				pPixel += nOffset;
			}

			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);

			if(type == 2)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			// Cones taller than 6:5 are squashed to w×(w·6/5). For example, 300×400 gives w=192
			// and h=464, which is resized to 192×230. If the resize throws, the unscaled image is
			// kept.
			if(h*5 > w*6)
			{
				try
				{
					Bitmap dstImg2 = (new Resize(w,w*6/5,InterpolationMode.Bicubic)).Apply(dstImg);
					Utility.DisposeImage(ref dstImg);
					Utility.DisposeImage(ref orgImg);
					return dstImg2;
				}
				catch(Exception e)
				{
					MyMsgBox.ErrorBoxDev(e);
				}
			}

			Utility.DisposeImage(ref orgImg);

			return dstImg;
		}

		/// <summary>
		/// 楕円を塗りつぶす
		/// </summary>
		/// <param name="bm">ビットマップ</param>
		/// <param name="brush">ブラシ</param>
		/// <param name="rect">矩形</param>
		private void FillEllipse(Bitmap bm,Brush brush,RectangleF rect)
		{
			// The brush is disposed here, so callers must not reuse it; if drawing throws, it is
			// left undisposed.
			try
			{
				Graphics g = Graphics.FromImage(bm);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(brush,rect);
				g.Dispose();
				g = null;
				brush.Dispose();
				brush = null;
			}
			catch(Exception e)
			{
				MyMsgBox.ErrorBoxDev(e);
			}
		}

		/// <summary>
		/// 多角柱
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="type">タイプ</param>
		private unsafe Bitmap ApplyPrism(Bitmap srcImg,int type)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;

								// 底辺	高さ
								//
								// 2		1
								// √3	√3
			double rt3 = Math.Sqrt(3.0);
			// The crop keeps the ratio (2+√3):(1+√3), fitted to the picture: width 373 gives
			// heightT≈273.
			double u = 2.0+rt3;		// 2+√3
			double v = 1.0+rt3;		// 1+√3

			int widthT = width; // 切り出す幅・高さ(台形基準)
			int heightT = (int)(v*width/u);
			if(height < heightT)
			{
				heightT = height;
				widthT = (int)(u*height/v);
			}

			// 切り出す(台形)
			Bitmap orgImg = GetImg(srcImg,widthT,heightT);

			width = orgImg.Width;
			height = orgImg.Height;

			// For widthT 373: r≈199.9, a≈100, b≈86.6, g2≈50, giving a 287×224 output.
			double r = widthT/(1.0+rt3/2.0);		// 台形底辺の長さ(辺＋半辺)=(2＋√3)/2a
			double a = r/2.0;					// 辺
			double b = r*rt3/4.0;					// 半辺
			double g2 = r/4.0;					// dif
			
			int w = (int)(r+b+1.0);		// 切り出す幅
			int h = (int)(r*rt3/2.0+g2+1.0);	// 切り出す高さ

			// Types 2–4 mirror, rotate by 180° or flip the crop vertically; each of these
			// operations is its own inverse, so the same call on the result restores the
			// orientation.
			if(type == 2)
			{
				orgImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			else if(type == 3)
			{
				orgImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if(type == 4)
			{
				orgImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			Bitmap dstImg = MyImage.NewImage(srcImg,w,h); // コピーの生成

			BitmapData bmData = Utility.LockBits(dstImg,
				w,h,ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = Utility.LockBits(orgImg,
				width,height,ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int pixelSize = 4;

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			int y,x;
			float fx,fy;
			double c,u1,p1f1,u0,m,n,t,d;
			for(y=0;y<h;y++)
			{
				// The pointer advances in the loop header so that the continue below still moves
				// to the next pixel.
				for(x=0;x<w;x++,pPixel+=pixelSize)
				{
					fx = (float)x;
					// By default the front face samples straight down, offset by g2, at full
					// brightness.
					fy = (float)(y+g2);
					c = 1;

					u1		= h-rt3*x; // 左
					p1f1	= -r*rt3/2.0+g2+rt3*x;
					u0		= -rt3*(r/2.0+r*rt3/4.0)+rt3*x;
					m		= g2+a/rt3-x/rt3; // 左下線
					n		= h+r/rt3-x/rt3;

					// Above line u1 or p1f1 lies the side face; pixels outside its bounds are
					// skipped and keep what NewImage gave them.
					if(y <= u1-1 || y <= p1f1-1)
					{
						if(x <= a || y >= p1f1 || y <= u0-1 || y <= m-1 || y >= n+1)
						{
							continue;
						}
						t = (y+r*rt3/2.0-g2)/rt3;
						fx = (float)(t+(x-t));
						// fx reduces to x, and fy is sheared upward by (x−t)/(2√3) to slant the
						// side face.
						fy = (float)(y+g2-(x-t)/(2.0*rt3));
						// Side shade runs from 2/3 at x=a up to 1 at x=2a; near the p1f1 edge it
						// is blended toward 1 by d.
						c = (2.0+(x-a)/a)/3.0;
						if(y > p1f1-2)
						{
							d = (p1f1-y);
							if(d > 1)
							{
								d -= 1.0;
							}
							c = d*c+(1.0-d);
						}
					}

					if(fx >= 0 && fx < width && fy >= 0 && fy < height)
					{
						Filter.ClampBilinear(width,height,fx,fy,pPixel,pOrg,bmData2.Stride);
					}

					double tc2 = 1.0;
					// Edge alpha on the left and right outlines, using the same 1-minus-distance
					// rule as the cone.
					if(x < a) // 左
					{
						if(y < u1)
						{
							tc2 = 1.0-(u1-y);
						}
					}
					else if(x > a) // 右
					{
						if(y < u0)
						{
							tc2 = 1.0-(u0-y);
						}
						if(y < m)
						{
							tc2 = 1.0-(m-y);
						}
						if(y > n)
						{
							tc2 = 1.0-(y-n);
						}
					}
					if(tc2 >= 0 && tc2 < 1)
					{
						*(pPixel+3) = (byte)(tc2*(*(pPixel+3)));
					}
					if(c >= 0 && c < 1)
					{
						*(pPixel+2) = (byte)(c*(*(pPixel+2)));
						*(pPixel+1) = (byte)(c*(*(pPixel+1)));
						*(pPixel+0) = (byte)(c*(*(pPixel+0)));
					}
				}
				pPixel += nOffset;
			}

			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);

			Utility.DisposeImage(ref orgImg);

			if(type == 2)
			{
				dstImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			else if(type == 3)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if(type == 4)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			return dstImg;
		}

		/// <summary>
		/// キューブ／キューブ(球)
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="type">タイプ</param>
		/// <param name="isSphere">球</param>
		private unsafe Bitmap ApplyCube(Bitmap srcImg,int type,bool isSphere)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;

			int len = Math.Min(width,height);

			// Integer division: len 300 gives r=150, w=200, s=50.
			float r = len/2;
			int w = 4*len/6; // 切り出す幅・高さ
			float s = len/6;

			Bitmap orgImg = null;
			Bitmap orgImg2 = GetImg(srcImg,len,len);

			// For the sphere variants, only the inscribed ellipse of the square crop is painted
			// into a new image of the same size.
			if(isSphere)
			{
				TextureBrush brush = new TextureBrush(orgImg2);
				orgImg = MyImage.NewImage(srcImg,orgImg2.Width,orgImg2.Height);
				Graphics g = Graphics.FromImage(orgImg);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(brush,0,0,orgImg2.Width,orgImg2.Height);
				g.Dispose();
				g = null;
				brush.Dispose();
				brush = null;

				Utility.DisposeImage(ref orgImg2);
			}
			else
			{
				orgImg = orgImg2;
			}

			if(type == 2)
			{
				orgImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			else if(type == 3)
			{
				orgImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if(type == 4)
			{
				orgImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			Bitmap dstImg = MyImage.NewImage(srcImg,w,w); // コピーの生成

			BitmapData bmData = dstImg.LockBits(new Rectangle(0,0,w,w),
				ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = orgImg.LockBits(new Rectangle(0,0,len,len),
				ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			int y,x;
			float wx,hy;
			double tc;
			for(y=0;y<w;y++)
			{
				for(x=0;x<w;x++)
				{
					// Front face: columns 0..r, with rows r..len of the crop, placed below the
					// s-pixel band.
					if(x < r && y >= s)
					{
						Filter.ClampBilinear(len,len,x,r+(y-s),pPixel,pOrg,bmData2.Stride);
					}
					else if(y >= s-x && y <= s+len-x)
					{
						wx = -1;
						hy = -1;
						tc = 1;

						// 上段の右上
						if(x >= r)
						{
							// The right face stretches s pixels to r source columns (r..len),
							// sheared by x; the shade goes from 2/3 at x=r to 1 at x=r+s.
							wx = r+(x-r)*r/s;
							hy = y-s+x;
							tc = (2.0+(x-r)/s)/3.0;
						}
						// 上段の左
						if(y < s && x+y < w)
						{
							wx = x-s+y;

							hy = y*r/s;
							tc = (2.0+(s-y)/s)/3.0;
						}
						if(wx >= 0 && wx < len && hy >= 0 && hy < len)
						{
							Filter.ClampBilinear(len,len,wx,hy,pPixel,pOrg,bmData2.Stride);
						}
						if(tc >= 0 && tc < 1)
						{
							*(pPixel+2) = (byte)(tc*(*(pPixel+2)));
							*(pPixel+1) = (byte)(tc*(*(pPixel+1)));
							*(pPixel+0) = (byte)(tc*(*(pPixel+0)));
						}
					}
					pPixel += 4;
				}
				pPixel += nOffset;
			}

			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);
			Utility.DisposeImage(ref orgImg);

			if(type == 2)
			{
				dstImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			else if(type == 3)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if(type == 4)
			{
				dstImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			return dstImg;
		}

		/// <summary>
		/// ピラミッド
		/// </summary>
		/// <param name="srcImg">元画像</param>
		private unsafe Bitmap ApplyPyramid(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;

			int w = width; // 切り出す幅・高さ(5:7)
			// The crop ratio is 14:10: a width of 700 gives a height of 500, or the width is
			// derived from the height when the picture is too short.
			int h = 10*width/14;
			if(height < h)
			{
				h = height;
				w = 14*height/10;
			}

			Bitmap orgImg = GetImg(srcImg,w,h);

			width	= orgImg.Width;
			height	= orgImg.Height;

			double r = w/2;

			Bitmap dstImg = MyImage.NewImage(srcImg,w,h); // コピーの生成

			BitmapData bmData = Utility.LockBits(dstImg,
				w,h,ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
			BitmapData bmData2 = Utility.LockBits(orgImg,
				width,height,ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);

			int nOffset = bmData.Stride - (w*4);

			byte* pPixel = (byte*)bmData.Scan0.ToPointer();
			byte* pOrg = (byte*)bmData2.Scan0.ToPointer();

			int y,x;
			float xx,yy;
			double c;
			for(y=0;y<h;y++)
			{
				for(x=0;x<w;x++)
				{
					// Inside the outline whose apex is at (r,0), bounded below by lines of slope
					// ±3/7; 3*x/7 uses integer division.
					if(y >= (r-x) && y >= (x-r) && y <= r+3*x/7 && y <= r+6.0*r/7.0-3*x/7)
					{
						xx = x;
						yy = y;
						c = 1;
						if(x <= r)
						{
							// The left face is shifted up by (r−x)·3/7 and shaded from 0.2 at x=0
							// to 0.9 at x=r; the right face is shaded from 1.0 at x=r to 0.5 at
							// x=2r.
							yy = (float)(y-(r-x)*3.0/7.0);
							c = (2.0+7.0*x/r)/10.0;
						}
						else
						{
							yy = (float)(y-(x-r)*3.0/7.0);
							c = (10.0-5.0*(x-r)/r)/10.0;
						}
						if(xx >= 0 && xx < width && yy >= 0 && yy < height)
						{
							Filter.ClampBilinear(width,height,xx,yy,pPixel,pOrg,bmData2.Stride);
						}
						if(c >= 0 && c < 1)
						{
							*(pPixel+2) = (byte)(c*(*(pPixel+2)));
							*(pPixel+1) = (byte)(c*(*(pPixel+1)));
							*(pPixel+0) = (byte)(c*(*(pPixel+0)));
						}
					}
					pPixel += 4;
				}
				pPixel += nOffset;
			}

			Utility.UnlockBits(dstImg,bmData);
			Utility.UnlockBits(orgImg,bmData2);

			Utility.DisposeImage(ref orgImg);

			try
			{
				// Stretched vertically by 23/20; if this throws, the unstretched image is returned
				// without any report.
				Bitmap dstImg2 = (new Resize(dstImg.Width,dstImg.Height*23/20,InterpolationMode.Bicubic)).Apply(dstImg);
				Utility.DisposeImage(ref dstImg);
				return dstImg2;
			}
			catch
			{
			}

			return dstImg;
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			// Offline, the fields and effectType are used as set; online, shadow and the shape
			// come from info, and autoCylinderColor is forced on.
			EffectType e = this.effectType;
			if(isOnline)
			{
				this.shadow = info.Bool1;
				this.autoCylinderColor = true;
				e = et[info.List1];
			}
			Bitmap dstImg = Apply(srcImg,e);
			// Unless the second flag is set, the shape is drawn over a new image made by
			// MyImage.NewImage with info.Color1, which then replaces the result.
			if(isOnline && !info.Bool2)
			{
				Bitmap bm = MyImage.NewImage(dstImg,info.Color1);
				Graphics g = Graphics.FromImage(bm);
				g.DrawImage(dstImg,0,0);
				g.Dispose();
				Utility.DisposeImage(ref dstImg);
				dstImg = bm;
			}
			return dstImg;
		}

		/// <summary>
		/// 地図
		/// </summary>
		/// <param name="srcImg">元画像</param>
		/// <param name="type">地図タイプ</param>
		public Bitmap Apply(Bitmap srcImg,EffectType type)
		{
			// Cube5–8 are Cube1–4 with the ellipse texture. Any other type, including the MapImage
			// value that Init sets, falls through to cylinder type 1.
			if(type == EffectType.MapSphere)
			{
				return ApplySphere(srcImg);
			}
			else if(type == EffectType.MapCylinder1)
			{
				return ApplyCylinder(srcImg,1);
			}
			else if(type == EffectType.MapCylinder2)
			{
				return ApplyCylinder(srcImg,2);
			}
			else if(type == EffectType.MapCone1)
			{
				return ApplyCone(srcImg,1);
			}
			else if(type == EffectType.MapCone2)
			{
				return ApplyCone(srcImg,2);
			}
			else if(type == EffectType.MapCube1)
			{
				return ApplyCube(srcImg,1,false);
			}
			else if(type == EffectType.MapCube2)
			{
				return ApplyCube(srcImg,2,false);
			}
			else if(type == EffectType.MapCube3)
			{
				return ApplyCube(srcImg,3,false);
			}
			else if(type == EffectType.MapCube4)
			{
				return ApplyCube(srcImg,4,false);
			}
			else if(type == EffectType.MapCube5)
			{
				return ApplyCube(srcImg,1,true);
			}
			else if(type == EffectType.MapCube6)
			{
				return ApplyCube(srcImg,2,true);
			}
			else if(type == EffectType.MapCube7)
			{
				return ApplyCube(srcImg,3,true);
			}
			else if(type == EffectType.MapCube8)
			{
				return ApplyCube(srcImg,4,true);
			}
			else if(type == EffectType.MapPrism1)
			{
				return ApplyPrism(srcImg,1);
			}
			else if(type == EffectType.MapPrism2)
			{
				return ApplyPrism(srcImg,2);
			}
			else if(type == EffectType.MapPrism3)
			{
				return ApplyPrism(srcImg,3);
			}
			else if(type == EffectType.MapPrism4)
			{
				return ApplyPrism(srcImg,4);
			}
			else if(type == EffectType.MapPyramid)
			{
				return ApplyPyramid(srcImg);
			}
			return ApplyCylinder(srcImg,1);
		}
	}
}
