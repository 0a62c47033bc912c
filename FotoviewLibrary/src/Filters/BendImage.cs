//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Bends the picture like a sheet of paper lifted along an arc: the rows or columns are
	/// shifted by up to Int1 quarters of a percent of the picture's size. List1 (a DirectionType)
	/// picks the arc: Horizontal bows the top and bottom edges up in the middle, Vertical bows the
	/// left and right edges, Left and Right lift that side only. The uncovered area is
	/// transparent with Bool1, else Color1.
	/// </summary>
	public class BendImage : Filter
	{
		//===========================================================================================
		public BendImage()
		{
			Init();
		}
		//===========================================================================================
		public BendImage(int bend, DirectionType direction)
		{
			Init();
			info.Int1 = bend;
			info.List1 = (int)direction;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.BendImage;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Strength, 20, 0, 100, LanguageItem.Percent, ""),
				new BoolParameter(LanguageItem.Transparent, true, LanguageItem.TransparencyHint),
				new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.Background),
				new ListParameter(LanguageItem.Direction, 0, LanguageItem.DIRECTION_NOTE, "", false,
					LanguageItem.Horizontal, LanguageItem.Vertical, LanguageItem.Left, LanguageItem.Right));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new BendImage());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			DirectionType direction = (DirectionType)info.List1;
			// Vertical shifts the rows sideways; the other directions shift the columns up or down.
			bool rows = direction == DirectionType.Vertical;
			int along = rows ? h : w, across = rows ? w : h;
			double depth = Math.Min(across - 1, across * info.Int1 / 400.0);
			double scale = across / (across - depth);

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					// t runs along the bent edge from 0 to 1; lift is how far that slice is raised.
					double t = ((rows ? y : x) + 0.5) / along, lift;
					if (direction == DirectionType.Left) lift = (1 - t) * (1 - t);
					else if (direction == DirectionType.Right) lift = t * t;
					else lift = 1 - (2 * t - 1) * (2 * t - 1);
					double pos = ((rows ? x : y) + 0.5 - depth * (1 - lift)) * scale - 0.5;
					if (rows) CornerPin.Put(dst, src, srcData.Stride, w, h, pos, y, info.Bool1, info.Color1);
					else CornerPin.Put(dst, src, srcData.Stride, w, h, x, pos, info.Bool1, info.Color1);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
