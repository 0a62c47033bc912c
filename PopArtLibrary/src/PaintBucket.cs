/*
 * Selects pixels that match the color under startPoint within a per-channel tolerance, either as
 * one connected region (CONTINUOUS) or across the whole image. Selected pixels are then painted
 * with a solid color or a brush, blended by opacity, or made transparent. pixelsChecked records
 * the selection: 2 for selected, 1 for tested and rejected, 0 for unvisited. REMOVE_BACKGROUND
 * disposes the painted copy, so only that public mask remains as the product. Apply sets scan0 and
 * stride for LinearFloodFill4 and CheckPixel while the output bitmap is locked, so those two
 * methods are only valid inside that window.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class PaintBucket: Filter
	{
		Color color=Color.White;
		Point startPoint;		
		/// <summary>
		/// Both constructors set all four entries to the same value. mincolor and maxcolor hold the
		/// accepted range in R, G, B, A order around the start pixel.
		/// </summary>
		int[] tolerance=new int[4];
		int[] mincolor=new int[4];
		int[] maxcolor=new int[4];
		
		Brush brush;		
		FloodModeType floodMode;
		bool transparent;

		public byte[,] pixelsChecked;
		Size bmpsize;
		unsafe byte* scan0;
		int stride;


		public override void Init()
		{
		}

		public override IFilter Clone()
		{
			// The clone keeps its mode, and the brush object is shared by reference rather than
			// rebuilt.
			PaintBucket clone=effectType==EffectType.REMOVE_BACKGROUND
				? new PaintBucket(StartPoint, floodMode, tolerance[0])
				: new PaintBucket(StartPoint, PaintColor, floodMode, tolerance[0], Opacity, transparent);
			clone.aBrush=brush;
			return clone;
		}
		
		public PaintBucket(Point pt, Color color, FloodModeType floodMode, int toleranceARGB, int opacity, bool makeTransparent)
		{
			effectType=EffectType.PAINT_BUCKET;
			StartPoint=pt;
			PaintColor=color;
			this.floodMode=floodMode;
			tolerance[0]=toleranceARGB;
			tolerance[1]=toleranceARGB;
			tolerance[2]=toleranceARGB;
			tolerance[3]=toleranceARGB;
			transparent=makeTransparent;
			Opacity=opacity;
		}

		//remove-background effect
		public PaintBucket(Point pt, FloodModeType floodMode, int toleranceARGB)
		{
			effectType=EffectType.REMOVE_BACKGROUND;
			StartPoint=pt;
			this.floodMode=floodMode;
			tolerance[0]=toleranceARGB;
			tolerance[1]=toleranceARGB;
			tolerance[2]=toleranceARGB;
			tolerance[3]=toleranceARGB;
		}
		
		public Brush aBrush
		{
			get { return brush; }
			set { brush = value; }
		}

		public Point StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}
		public Color PaintColor
		{
			get { return color; }
			set { color = value; }
		}
		public int Opacity
		{
			get { return opacity; }
			set { opacity = value; }
		}
		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int width=srcImg.Width;
			int height=srcImg.Height;
			Bitmap output=(Bitmap)srcImg.Clone();

			// A start point outside the image returns an unchanged copy.
			if(startPoint.X<0 || startPoint.X>=width || startPoint.Y<0 || startPoint.Y>=height) return output;

			BitmapData srcData=Utility.LockBits(output, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			scan0=(byte*)srcData.Scan0.ToPointer();
			stride=srcData.Stride;
			byte* src=scan0+stride*startPoint.Y+4*startPoint.X;
			Color color=Color.FromArgb(*(src+3), *(src+2), *(src+1), *(src)); //the start color
			// For example, start R 200 with tolerance 30 accepts 170..230. The bounds can pass
			// below 0 or above 255, which leaves that side effectively open.
			mincolor[0]=color.R- tolerance[0];
			mincolor[1]=color.G- tolerance[1];
			mincolor[2]=color.B- tolerance[2];
			mincolor[3]=color.A- tolerance[3];
			maxcolor[0]=color.R+ tolerance[0];
			maxcolor[1]=color.G+ tolerance[1];
			maxcolor[2]=color.B+ tolerance[2];
			maxcolor[3]=color.A+ tolerance[3];

			// Marked in place as the fill runs; the extra row and column lie outside every loop
			// here.
			pixelsChecked=new byte[width+1, height+1];
			if(floodMode==FloodModeType.CONTINUOUS)
			{
				bmpsize=new Size(width, height);
				LinearFloodFill4(startPoint.X, startPoint.Y);
			}
			else //flood the whole image at once
			{
				Utility.UnlockBits(output, srcData);
				srcData=Utility.LockBits(output, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				int space=srcData.Stride-width*4;
				byte* p=(byte*)srcData.Scan0.ToPointer();
				for(int y=0; y<height; y++)
				{
					for(int x=0; x<width; x++)
					{
						// Marks every matching pixel regardless of whether it connects to the
						// start point.
						if(CheckPixel(p)) pixelsChecked[x, y]=2;
						p+=4;
					}
					p+=space;
				}
			}

			Utility.UnlockBits(output, srcData);
			if(effectType==EffectType.REMOVE_BACKGROUND) Utility.DisposeImage(ref output);
			else if(brush==null || transparent) //cannot paint transparent color in brush
			{
				// Solid-color path, also taken for transparency. A transparent fill zeroes alpha
				// and leaves RGB as it is.
				srcData=Utility.LockBits(output, width, height, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
				int space=srcData.Stride-width*4;
				byte* dst=(byte*)srcData.Scan0.ToPointer();
				for(int y=0; y<height; y++)
				{
					for(int x=0; x<width; x++)
					{
						if(pixelsChecked[x, y]==2)
						{
							if(transparent) *(dst+3)=0;
							else
							{								
								// A partial opacity blends each channel linearly: opacity 40 with
								// color R 200 over an existing 100 gives (8000+6000)/100=140.
								if(opacity==100)
								{
									*(dst+2)=(byte)this.color.R;
									*(dst+1)=(byte)this.color.G;
									*dst=(byte)this.color.B;
									*(dst+3)=(byte)this.color.A;
								}
								else
								{
									*(dst+2)=(byte)((opacity*this.color.R+(100-opacity)*(*(dst+2)))/100);
									*(dst+1)=(byte)((opacity*this.color.G+(100-opacity)*(*(dst+1)))/100);
									*(dst)=(byte)((opacity*this.color.B+(100-opacity)*(*(dst)))/100);
									*(dst+3)=(byte)((opacity*this.color.A+(100-opacity)*(*(dst+3)))/100);
								}
							}
						}
						dst+=4;
					}
					dst+=space;
				}
				Utility.UnlockBits(output, srcData);
			}
			else //paint with brush
			{
				// Filling a whole copy of the source with the brush gives a per-pixel brush color,
				// which is then copied or blended only where the mask is 2.
				Bitmap brushImg=(Bitmap)srcImg.Clone();
				Graphics g=Graphics.FromImage(brushImg);
				g.FillRectangle(brush, 0, 0, width, height);
				g.Dispose(); g=null;
				srcData=Utility.LockBits(output, width, height, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
				BitmapData srcData2=Utility.LockBits(brushImg, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				int space=srcData2.Stride-width*4;
				byte* src2=(byte*)srcData2.Scan0.ToPointer();
				byte* dst=(byte*)srcData.Scan0.ToPointer();
				for(int y=0; y<height; y++)
				{
					for(int x=0; x<width; x++)
					{
						if(pixelsChecked[x, y]==2)
						{
							if(transparent) *(dst+3)=0;
							else
							{						
								if(opacity==100)
								{
									*(dst+2)=*(src2+2);
									*(dst+1)=*(src2+1);
									*(dst)=*(src2);
									*(dst+3)=*(src2+3);
								}
								else
								{
									*(dst+2)=(byte)((opacity**(src2+2)+(100-opacity)*(*(dst+2)))/100);
									*(dst+1)=(byte)((opacity**(src2+1)+(100-opacity)*(*(dst+1)))/100); 
									*(dst)=(byte)((opacity**(src2)+(100-opacity)*(*(dst)))/100);
									*(dst+3)=(byte)((opacity**(src2+3)+(100-opacity)*(*(dst+3)))/100);
								}
							}
						}
						src2+=4;
						dst+=4;
					}
					src2+=space;
					dst+=space;
				}
				Utility.UnlockBits(output, srcData);
				Utility.UnlockBits(brushImg, srcData2); 
				Utility.DisposeImage(ref brushImg);
			}

			return output;
		}

		private unsafe void LinearFloodFill4(int x, int y)
		{			
			// Marks the seed, then extends along its row left and right and along its column up
			// and down, stopping at the image edge or at an already marked pixel. It then recurses
			// into unvisited neighbours above and below the row span and left and right of the
			// column span.
			byte* ptr=scan0+stride*y+4*x;			
			pixelsChecked[x, y]=2;

			//look at neighbors
			//1. Go up to the beginning of the horizontal line
			int cnt=x;
			byte* ptr2=ptr;
			while(true)
			{
				cnt--; ptr2-=4;
				// Already marked pixels end the scan without being retested; a failing pixel gets
				// 1 so later passes skip it.
				if(cnt<0 || pixelsChecked[cnt, y]>0) break;
				if(CheckPixel(ptr2)) pixelsChecked[cnt, y]=2;
				else { pixelsChecked[cnt, y]=1; break; }
			}
			// Steps back onto the last accepted pixel. For example, seed x 10 with pixels 9 and 8
			// matching and 7 failing ends the loop at 7, so xLeft is 8.
			cnt++;
			int xLeft=cnt;

			//2. Go down to the end of the horizontal line
			cnt=x;
			ptr2=ptr;
			while(true)
			{
				cnt++; ptr2+=4;
				if(cnt>=bmpsize.Width || pixelsChecked[cnt, y]>0) break;
				if(CheckPixel(ptr2)) pixelsChecked[cnt, y]=2;
				else { pixelsChecked[cnt, y]=1; break; }
			}
			cnt--;
			int xRight=cnt;
			
			//3. Go up to the beginning of the vertical line
			cnt=y; ptr2=ptr;
			while(true)
			{
				// Row pointers are rebuilt from stride on each step; the pointer is only read
				// after the bounds check.
				cnt--; ptr2=scan0+stride*cnt+4*x;
				if(cnt<0 || pixelsChecked[x, cnt]>0) break;
				if(CheckPixel(ptr2)) pixelsChecked[x, cnt]=2;
				else { pixelsChecked[x, cnt]=1; break; }
			}
			cnt++;
			int yTop=cnt;

			//4. Go down to the end of the vertical line
			cnt=y; ptr2=ptr;
			while(true)
			{
				cnt++; ptr2=scan0+stride*cnt+4*x;
				if(cnt>=bmpsize.Height || pixelsChecked[x, cnt]>0) break;
				if(CheckPixel(ptr2)) pixelsChecked[x, cnt]=2;
				else { pixelsChecked[x, cnt]=1; break; }
			}
			cnt--;
			int yBottom=cnt;

			//5. Move to the next horizontal or vertical pixel
			//top and bottom pixels
			for(int i=xLeft; i<=xRight; i++)
			{
				// Only neighbours still at 0 are tested, so each pixel is checked at most once
				// from here.
				if(y>0 && pixelsChecked[i, y-1]==0)
					if(CheckPixel(scan0+stride*(y-1)+4*i)) LinearFloodFill4(i, y-1);
					else pixelsChecked[i, y-1]=1;

				if(y<bmpsize.Height-1 && pixelsChecked[i, y+1]==0)
					if(CheckPixel(scan0+stride*(y+1)+4*i)) LinearFloodFill4(i, y+1);
					else pixelsChecked[i, y+1]=1;
			}
			//left and right pixels
			for(int j=yTop; j<=yBottom; j++)
			{
				if(x>0 && pixelsChecked[x-1, j]==0)
					if(CheckPixel(scan0+stride*j+4*(x-1))) LinearFloodFill4(x-1, j);
					else pixelsChecked[x-1, j]=1;

				if(x<bmpsize.Width-1 && pixelsChecked[x+1, j]==0)
					if(CheckPixel(scan0+stride*j+4*(x+1))) LinearFloodFill4(x+1, j);
					else pixelsChecked[x+1, j]=1;
			}
		}

		private unsafe bool CheckPixel(byte* ptr)
		{
			// When the start alpha minus tolerance is at most 1, any pixel with alpha 0 or 1
			// matches whatever its RGB.
			if(*(ptr+3)<=1 && mincolor[3]<=1) return true; //consider transparent colors as the same
			// Memory order is B, G, R, A, so mincolor[0] (R) is compared with byte offset 2.
			if(*(ptr+2)<mincolor[0] || *(ptr+2)>maxcolor[0]) return false;
			if(*(ptr+1)<mincolor[1] || *(ptr+1)>maxcolor[1]) return false;
			if(*(ptr)<mincolor[2] || *(ptr)>maxcolor[2]) return false;
			if(*(ptr+3)<mincolor[3] || *(ptr+3)>maxcolor[3]) return false;
			return true;
		}
	}
}
