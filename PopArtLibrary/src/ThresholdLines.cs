/*
 * Reduces an image to two colors by a threshold and lays grid lines over it. Optionally the
 * edge-preserving blur runs first, and the threshold then works in place on the blurred copy.
 * Otherwise the threshold makes a new bitmap. Grid lines follow, the source alpha is copied back,
 * and ApplyBrush finishes the result.
 */
using System.Drawing;
using ColorSpace;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class ThresholdLines : Filter
	{
		public override void Init()
		{
			effectType = EffectType.ThresholdLines;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.IntLevel, LanguageItem.PrsBlurLevel),
				new IntParameter(LanguageItem.GridLines, 3, 1, 50, LanguageItem.GridSpaceInfo, "px"),
				new BoolParameter(LanguageItem.Blur, true, LanguageItem.brighter_info),
				null,
				new ColorParameter(LanguageItem.Forecolor, Color.Black, LanguageItem.FillColor),
				new ColorParameter(LanguageItem.Backcolor, Color.White, LanguageItem.backcolor_info));
		}

		public override void RandomValues()
		{
			info.Color1 = PMS.GetDarkColor(rand);
			info.Color2 = PMS.RandomColor(rand, false);
		}

		public override IFilter Clone()
		{
			return Clone(new ThresholdLines());
		}

		public override int GetParamCount()
		{
			return 20;
		}

		public override int GetParamMainIndex()
		{
			return 9;
		}

		public override void SetParam(int index)
		{
			// Presets run the threshold from 50 to 145 in steps of 5, and main index 9 gives 95.
			// The colors are drawn afresh on every call, so a preset's name stays fixed while its
			// colors do not.
			info.Int1 = 50 + 5 * index;
			info.Bool1 = true;
			info.Color1 = PMS.GetDarkColor(rand);
			info.Color2 = PMS.RandomColor(rand, false);
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}

		private EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();
		public ThresholdLines()
		{
			Init();
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			var threshold = new Threshold(info.Int1, info.Color1, info.Color2, false, false);

			Bitmap dstImg;

			if (info.Bool1)
			{
				dstImg = edgePreservingBlur.Apply(srcImg);
				threshold.Apply(ref dstImg);
			}
			else
			{
				dstImg = threshold.Apply(srcImg);
			}

			// The lines use the same color that was passed to the threshold as its second color,
			// with Int2 as the spacing.
			GridLines grid = new GridLines(info.Int2, info.Color2);
			grid.Apply(ref dstImg);

			// This is copied last, after the threshold and the grid have written their pixels, so
			// the result keeps the source's transparency.
			MyImage.CopyAlpha(srcImg, dstImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
