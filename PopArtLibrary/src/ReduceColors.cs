/*
 * Maps every pixel of a copy of the image to the nearest colour in a palette that MyPalette builds
 * from the source for Int1 colours, then passes the result to ApplyBrush.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
	public class ReduceColors : Filter
	{
		public override void Init()
		{
			effectType = EffectType.ReduceColors;
			info.Initialize(effectType,
			                false, // preview
			                false, // run again
			                true, //params
			                new IntParameter(LanguageItem.numberMax, 10, 1, 20, LanguageItem.Colors));	// numberColors
		}

		public override IFilter Clone()
		{
			return Clone(new ReduceColors());
		}
		public ReduceColors() { Init(); }

		public override int GetParamCount()
		{
			return 10 * 2;
		}

		public override int GetParamMainIndex()
		{
			return 10 * 2 - 1;
		}

		/// <summary>
		/// Presets give 1 to 20 colours; the main one, index 19, gives 20.
		/// </summary>
		public override void SetParam(int index)
		{
			info.Int1 = 1 + index;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}

		////////////////////////////////////////////////////

		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int[] MaxR, MaxG, MaxB;

			HSB[] hsbOut1 = null;

			MaxR = new int[3]; MaxG = new int[3]; MaxB = new int[3];

			int[] nh = new int[] { -1, -1, -1 };
			
			Color[] cols = MyPalette.GetPallette(srcImg, info.Int1,
			                                    ref hsbOut1,
			                                    ref MaxR, ref MaxG, ref MaxB, ref nh);

			Bitmap res = (Bitmap)srcImg.Clone();

			int width = res.Width, height = res.Height;

			BitmapData bitmapData = Utility.LockBits(res, width, height);
			// Pixels are walked four bytes at a time, and offset skips any stride padding at the
			// end of each row.
			int offset = bitmapData.Stride - width * 4;
			byte* ptr = (byte*) bitmapData.Scan0.ToPointer();

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Bytes sit in blue, green, red order, so ptr[2] is red; the fourth byte is
					// left unchanged.
					Color col = MyColor.GetNearestColor(cols, ptr[2], ptr[1], ptr[0]);
					ptr[2] = col.R;
					ptr[1] = col.G;
					ptr[0] = col.B;

					ptr += 4;
				}
				ptr += offset;
			}
			Utility.UnlockBits(res, bitmapData);
			
			return ApplyBrush(srcImg, res);
		}
	}
}
