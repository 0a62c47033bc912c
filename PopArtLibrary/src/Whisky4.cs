/*
 * Builds a striped poster around the source. A canvas 1.5 times the source size is filled with a
 * gradient from OpenCSV(4) and copied flipped vertically. Four black bands on the canvas are then
 * keyed out as transparent when the canvas is drawn over that copy, so alternate strips show the
 * mirrored gradient. The source is centered with yellow and blue borders, a green rectangle is
 * outlined near the edge, and a white outside frame is added before ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Whisky4 : Filter
	{
		public override void Init()
		{
			effectType = EffectType.Whisky4;
			info.Initialize(effectType, false, false, true);
		}
		public override IFilter Clone()
		{
			return Clone(new Whisky4());
		}
		public Whisky4()
		{
			Init();
		}
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap canvas = MyImage.NewImage(srcImg, srcImg.Width*3/2, srcImg.Height*3/2);
			Graphics g = Graphics.FromImage(canvas);
			g.Clear(Color.White);
			MCGradient mcGradient = new MCGradient();
			((Filter)mcGradient).OpenCSV(4);
			mcGradient.Draw(g, new RectangleF(0, 0, canvas.Width, canvas.Height));
			Bitmap dstImg = (Bitmap)canvas.Clone();
			// Rotating 180 and flipping on X amounts to a vertical flip.
			dstImg.RotateFlip(RotateFlipType.Rotate180FlipX);
			// The width is split into nine strips, and strips 1, 3, 5 and 7 are blacked out on the
			// canvas only; the flipped copy was taken earlier and has no bands.
			int d = dstImg.Width/9;
			for(int i=0; i<4; i++)
			{
				g.FillRectangle(Brushes.Black, (2*i+1)*d, 0, d, dstImg.Height);
			}
			g.Dispose();
			g = null;
			
			g = Graphics.FromImage(dstImg);
			ImageAttributes attributes = new ImageAttributes();
			// Black becomes transparent, so the flipped gradient shows through the four bands.
			attributes.SetColorKey(Color.Black, Color.Black);
			g.DrawImage(canvas, new Rectangle(0, 0, dstImg.Width, dstImg.Height), 0, 0, dstImg.Width, dstImg.Height, GraphicsUnit.Pixel, attributes);
			Utility.DisposeImage(ref canvas);
			attributes.Dispose();
			attributes = null;
			
			// The border unit is 1/50 of the source's shorter side, at least 1.
			d = Math.Max(1, Math.Min(srcImg.Width, srcImg.Height)/50);
			// 3/18 of a canvas 1.5 times wider is a quarter of the source width, for example 200
			// px for an 800 px source, which centers it.
			int x = dstImg.Width*3/18;
			int y = dstImg.Height*3/18;
			int w = srcImg.Width;
			int h = srcImg.Height;
			SolidBrush brush = new SolidBrush(Color.FromArgb(60, 88, 160));
			// The yellow ring is 2d wide outside the source and the blue ring d wide.
			g.FillRectangle(Brushes.Yellow, x-2*d, y-2*d, w+4*d, h+4*d);
			g.FillRectangle(brush, x-d, y-d, w+2*d, h+2*d);
			brush.Dispose();
			Rectangle rect = new Rectangle(x, y, w, h);
			MyImage.Clear(dstImg, rect);
			g.DrawImage(srcImg, rect, 0, 0, w, h, GraphicsUnit.Pixel);
			
			x = dstImg.Width/36;
			y = x;
			w = dstImg.Width-2*x;
			h = dstImg.Height-2*y;
			Pen pen = new Pen(Color.FromArgb(62, 160, 82), d/2);
			g.DrawRectangle(pen, x, y, w, h);
			pen.Dispose();
			g.Dispose();
			g = null;
			
			// The white frame width is 1/20 of the source's shorter side.
			d = Math.Min(srcImg.Width, srcImg.Height)/20;
			OutsideFrame outsideFrame = new OutsideFrame(d, d, Color.White);
			Bitmap framed = outsideFrame.Apply(dstImg);
			outsideFrame.Dispose();
			outsideFrame = null;
			Utility.DisposeImage(ref dstImg);
			return ApplyBrush(srcImg, framed);
		}
	}
}
