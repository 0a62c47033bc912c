/*
 * Filter that turns or mirrors an image by a RotateFlipType fixed at construction: the constructor
 * stores it and runs Init to choose the effect code, and Apply turns a copy and hands source and
 * copy to ApplyBrush.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Turns or mirrors the image (Bitmap.RotateFlip); each turn the registry offers has its code.
	/// </summary>
	public class RotateFlip : Filter
	{
		private RotateFlipType rotateFlipType;

		public RotateFlip(RotateFlipType rotateFlipType)
		{
			this.rotateFlipType = rotateFlipType;
			Init();
		}

		public override void Init()
		{
			// A RotateFlipType with no case here leaves effectType as it was before Init.
			switch (rotateFlipType)
			{
				case RotateFlipType.RotateNoneFlipX: effectType = (EffectType)583; break;
				case RotateFlipType.Rotate180FlipX: effectType = (EffectType)584; break;
				case RotateFlipType.Rotate180FlipNone: effectType = (EffectType)589; break;
				case RotateFlipType.Rotate270FlipNone: effectType = (EffectType)590; break;
				case RotateFlipType.Rotate90FlipNone: effectType = (EffectType)591; break;
			}
			info.Initialize(effectType, false, false, false);
		}

		public override IFilter Clone()
		{
			return Clone(new RotateFlip(rotateFlipType));
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Clone(srcImg);
			// A 90 or 270 degree turn swaps width and height, so the copy's size then differs from
			// srcImg's.
			dstImg.RotateFlip(rotateFlipType);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
