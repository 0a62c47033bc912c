/*
 * Draws a clip-art shape chosen by clipIndex from a shared clipArtItems list in one of several
 * layouts picked by effectType. CutOut1 makes a source-textured border with the shape cut from the
 * source inside white. CutOut2 lays a source-textured, drop-shadowed shape over a grayscale copy.
 * The Camera types paint a two-tone flat background with an outlined shape. The remaining grid
 * types build a 3x3 board of colored tiles, each holding the shape. The choice is stored in
 * String1 as the item's fontFamily and character, and ClipArtName maps that string back to an
 * index when a saved filter is opened. Without a list Apply returns a plain copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class TomSlaughter : Filter
	{
		public List<ClipArtItem> clipArtItems = null;
		public int clipIndex = 0;
		/// <summary>
		/// These tools are shared by all drawing methods, and Camera and DrawHats reset their
		/// colors before each use.
		/// </summary>
		SolidBrush brush1 = new SolidBrush(Color.Black);
		SolidBrush brush2 = new SolidBrush(Color.White);
		Pen pen = new Pen(Color.Black, 5);
		
		public override void Init()
		{
			// The copy constructor assigns clipArtItems before calling Init, so there the default
			// string is computed from the copied index.
			info.Initialize(effectType, true, true, false, new StringParameter(ClipArtName));
		}
		public override void AfterOpen()
		{
			// A loaded name that matches no item leaves both clipIndex and String1 as they were.
			ClipArtName = info.String1;
		}
		
		public override void RandomValues()
		{
			if(clipArtItems!=null)clipIndex = Utility.Rand(rand, clipArtItems.Count);
		}
		public override IFilter Clone()
		{
			// The copy shares the same clipArtItems list and takes the source's clamped index.
			return new TomSlaughter(this);
		}
		public TomSlaughter(EffectType  effectType)
		{
			this.effectType = effectType;
			Init();
		}
		public TomSlaughter(TomSlaughter tomSlaughter)
		{
			this.effectType = tomSlaughter.effectType;
			this.clipArtItems = tomSlaughter.clipArtItems;
			this.ClipArtIndex = tomSlaughter.ClipArtIndex;
			Init();
		}
		
		public static bool IsTomSlaughter(EffectType type)
		{
			if((type == EffectType.FourSlaughterGrid) ||
			   (type == EffectType.FourSlaughterGridHat2) ||
			   (type == EffectType.TomSlaughterCamera3) ||
			   (type == EffectType.TomSlaughterCamera2) ||
			   (type == EffectType.TomSlaughterCamera1) ||
			   (type == EffectType.CutOut1) ||
			   (type == EffectType.CutOut2))return true;
			
			return false;
		}
		public int ClipArtIndex
		{
			get
			{
				// Reading the index clamps it and refreshes String1, which also covers values
				// written directly by SetParam.
				SetClipIndex(clipIndex);
				return clipIndex;
			}
			set{SetClipIndex(value);}
		}
		void SetClipIndex(int index)
		{
			if(clipArtItems!=null)
			{
				// The index is clamped to 0..Count-1, and String1 is rebuilt from the item it
				// lands on.
				clipIndex = Utility.Clamp(index, 0, clipArtItems.Count-1);
				info.String1 = clipArtItems[clipIndex].fontFamily + " " + clipArtItems[clipIndex].character;
			}
		}
		string ClipArtName
		{
			get
			{
				SetClipIndex(clipIndex);
				return info.String1;
			}
			set
			{
				if(clipArtItems!=null)
				{
					for(int i=0; i<clipArtItems.Count; i++)
					{
						// The first item whose composed name matches wins.
						if(clipArtItems[i].fontFamily + " " + clipArtItems[i].character == value)
						{
							this.clipIndex = i;
							info.String1 = value;
							return;
						}
					}
				}
			}
		}
		public override Bitmap Apply(Bitmap srcImg)
		{
			if(clipArtItems == null)return (Bitmap)srcImg.Clone();
			if(effectType == EffectType.CutOut1)return CutOut1(srcImg);
			if(effectType == EffectType.CutOut2)return CutOut2(srcImg);
			if(effectType == EffectType.TomSlaughterCamera1 || effectType == EffectType.TomSlaughterCamera2 || effectType == EffectType.TomSlaughterCamera3) return Camera(srcImg);
			return ApplySlaughter(srcImg);
		}
		Bitmap CutOut1(Bitmap srcImg)
		{
			Bitmap dstImg = (Bitmap)srcImg.Clone();
			Graphics g = Graphics.FromImage(dstImg);
			SolidBrush brush = new SolidBrush(Color.White);
			TextureBrush textureBrush = new TextureBrush(srcImg);
			// The inset unit is 1/25 of the shorter side, at least 1, for example 24 for a 600 px
			// side. Bands are drawn at insets d (source texture) and 2d (white), and the shape is
			// drawn at 3d.
			float d = Math.Max(1, Math.Min(dstImg.Width, dstImg.Height)/25);
			float dY = d;
			GraphicsPath gp = ShapeProvider.GetGraphicsPath(clipArtItems[clipIndex].gp, 3*d, 3*dY, dstImg.Width-6*d, dstImg.Height-6*dY,0,false,false,false);
			// Rectangles are drawn without smoothing, and antialiasing is turned on only for the
			// shape's edge.
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			g.Clear(Color.White);
			g.FillRectangle(textureBrush, d, dY, dstImg.Width-2*d, dstImg.Height-2*dY);
			g.FillRectangle(brush, 2*d, 2*dY, dstImg.Width-4*d, dstImg.Height-4*dY);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// The texture brush tiles the source from the origin, so the shape shows the source
			// pixels at their own positions.
			g.FillPath(textureBrush, gp);
			g.Dispose();
			g = null;
			brush.Dispose();
			brush = null;
			textureBrush.Dispose();
			textureBrush = null;
			gp.Dispose();gp = null;
			return dstImg;
		}
		Bitmap CutOut2(Bitmap srcImg)
		{
			Bitmap gray = new Grayscale().Apply(srcImg);
			Bitmap mask = MyImage.NewImage(gray);
			int minSize = Math.Max(1, Math.Min(gray.Width, gray.Height));
			float d = minSize/25f;
			GraphicsPath gp = ShapeProvider.GetGraphicsPath(clipArtItems[clipIndex].gp, d, d, gray.Width-2*d, gray.Height-2*d,0,false,false,false);
			
			Graphics g = Graphics.FromImage(mask);
			TextureBrush textureBrush = new TextureBrush(srcImg);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.FillPath(textureBrush, gp);
			g.Dispose();
			g = null;
			
			DropShadow dropShadow = new DropShadow();
			// Shadow settings grow with image size, for example a 500 px shorter side gives 6, 6
			// and 65.
			dropShadow.info.Int1 = 4+ minSize/200;
			dropShadow.info.Int2 = 4+ minSize/200;
			dropShadow.info.Int3 = 40+ minSize/20;
			// The offset is read from the mask before the shadow is applied and drawn at its
			// negation, so the shadowed shape lands where it was cut.
			Point offset = dropShadow.OrgImagePosition(mask);
			dropShadow.Apply(ref mask);
			
			g = Graphics.FromImage(gray);
			g.DrawImage(mask, -offset.X, -offset.Y);
			g.Dispose();
			g = null;
			Utility.DisposeImage(ref mask);
			textureBrush.Dispose();
			textureBrush = null;
			gp.Dispose();
			gp = null;
			return gray;
		}
		Bitmap Camera(Bitmap srcImg)
		{
			int w = srcImg.Width;
			int h = srcImg.Height;
			// The lower half, from y = h/2 down, is painted with brush1 over the cleared
			// background.
			int w1 = h/2;
			
			Bitmap dstImg = (Bitmap)srcImg.Clone();
			Graphics g = Graphics.FromImage(dstImg);
			g.SmoothingMode = SmoothingMode.None;
			if(effectType == EffectType.TomSlaughterCamera1)
			{
				g.Clear(Color.FromArgb(0,118,190));
				brush1.Color = Color.FromArgb(255,40,0);
				brush2.Color = Color.White;
			}
			else if(effectType == EffectType.TomSlaughterCamera2)
			{
				g.Clear(Color.FromArgb(255, 213, 12));
				brush1.Color = Color.FromArgb(255, 61,25);
				brush2.Color = Color.FromArgb(107,110,117);
			}
			else if(effectType == EffectType.TomSlaughterCamera3)
			{
				g.Clear(Color.FromArgb(44,206,133));
				brush1.Color = Color.FromArgb(255, 160, 0);
				brush2.Color = Color.White;
			}
			g.FillRectangle(brush1, 0, w1, w, h-w1);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int dW = w/10;
			int dH = h/10;
			GraphicsPath gp = ShapeProvider.GetGraphicsPath(clipArtItems[clipIndex].gp, dW, dH, w-2*dW, h-2*dH,0,false,false,false);
			// The outline width scales with size, for example (800+600)/200 = 7 px, and is never
			// below 1.
			pen.Width = Math.Max(1,(w+h)/200);
			pen.LineJoin = LineJoin.Round;
			g.FillPath(brush2, gp);
			g.DrawPath(pen, gp);
			
			gp.Dispose();
			gp = null;
			g.Dispose();
			g = null;
			return dstImg;
		}
		Bitmap ApplySlaughter(Bitmap srcImg)
		{
			// Each tile is w by h as given by Utility.MaxImageSize, so the canvas is 3w by 3h.
			Size imgSize = Utility.MaxImageSize(srcImg.Width, srcImg.Height,3,3);
			int w = imgSize.Width;
			int h = imgSize.Height;
			Bitmap dstImg = MyImage.NewImage(srcImg, 3*w, 3*h, Color.White);
			Graphics g = Graphics.FromImage(dstImg);
			Color blue = Color.FromArgb(71,107,178);
			Color orange = Color.FromArgb(229,92,45);
			Color yellow = Color.FromArgb(247,234,17);
			Color green = Color.FromArgb(132,204,193);
			Color gray = Color.FromArgb(178,178,178);
			Color dimGray = Color.FromArgb(205,205,205);
			Color orange1 = Color.FromArgb(204,102,52);
			Color yellow1 = Color.FromArgb(246,221,98);
			Color black1 = Color.FromArgb(0,0,0);
			Color white1 = Color.FromArgb(255,255,255);
			Color green1 = Color.FromArgb(143,191,152);
			Color gray1 = Color.FromArgb(178,178,178);
			Color orange2 = Color.FromArgb(234,152,34);
			Color yellow2 = Color.FromArgb(246,221,98);
			// FourSlaughterGridHat2 uses one nine-tile palette and every other grid type uses the
			// second. The tiles are ordered left to right, then top to bottom.
			if(effectType == EffectType.FourSlaughterGridHat2)
			{
				DrawHats(g, orange, dimGray, 0,0,w,h);
				DrawHats(g, dimGray, orange, w,0,w,h);
				DrawHats(g, green, orange, w*2,0,w,h);
				DrawHats(g, black1, blue, 0,h,w,h);
				DrawHats(g, yellow, black1, w,h,w,h);
				DrawHats(g, orange, gray, w*2,h,w,h);
				DrawHats(g, blue, black1, 0,h*2,w,h);
				DrawHats(g, orange2, blue, w,h*2,w,h);
				DrawHats(g, black1, white1, w*2,h*2,w,h);
			}
			else
			{
				DrawHats(g, black1, blue, 0,0,w,h);
				DrawHats(g, green1, dimGray, w,0,w,h);
				DrawHats(g, yellow1, blue, w*2,0,w,h);
				DrawHats(g, white1, black1, 0,h,w,h);
				DrawHats(g, orange1, white1, w,h,w,h);
				DrawHats(g, black1, white1, w*2,h,w,h);
				DrawHats(g, gray1, blue, 0,h*2,w,h);
				DrawHats(g, yellow2, orange1, w,h*2,w,h);
				DrawHats(g, blue, dimGray, w*2,h*2,w,h);
			}
			g.Dispose();
			g = null;
			return dstImg;
		}
		void DrawHats(Graphics g, Color c1, Color c2, int x, int y, int w, int h)
		{
			// A failure on one tile is reported through ErrorBoxDev, and the remaining tiles are
			// still drawn.
			try
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				brush1.Color = c1;
				g.FillRectangle(brush1, x, y, w, h);
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				// The shape is inset by a tenth of the tile on each side.
				int dW = w/10;
				int dH = h/10;
				GraphicsPath gp = ShapeProvider.GetGraphicsPath(clipArtItems[clipIndex].gp, x+dW, y+dH, w-2*dW, h-2*dH,0,false,false,false);
				brush2.Color = c2;
				g.FillPath(brush2, gp);
				gp.Dispose();
				gp = null;
			}
			catch (Exception err)
			{
				MyMsgBox.ErrorBoxDev(err);
			}
		}
		#region IFilter interface 구현
		public override int GetParamCount()
		{
			return 60;
		}
		public override int GetParamMainIndex()
		{
			return 0;
		}
		public override void SetParam(int index)
		{
				// The index is stored without clamping or updating String1; SetClipIndex does both
				// the next time ClipArtIndex or ClipArtName is read.
				this.clipIndex = index;
		}
		#endregion
	}
}
