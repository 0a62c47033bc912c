//===========================================================================================
// The small enums the filters and brushes name.
//===========================================================================================
namespace FotoviewLibrary
{
	/// <summary>How a filter is used by the effect brush.</summary>
	public enum EffectBrushType
	{
		ModifyCurrentImage,
		AreaBrush,
		IDE_BRUSHTYPE_RECTANGLE,
		OTHER,
	}

	/// <summary>The tip of a painting brush.</summary>
	public enum BrushTipType
	{
		ROUND,
		Round = ROUND,
		Sharp_circle,
		CUSTOM,
		Factors = CUSTOM,
	}

	/// <summary>How the paint bucket decides which pixels belong to the filled area.</summary>
	public enum FloodModeType
	{
		CONTINUOUS,
		COLORDIST,
		Diff,
	}

	/// <summary>Directions in the order of Utility.GetDirection: up, down, left, right.</summary>
	public enum DirectionType
	{
		Horizontal,
		Vertical,
		Left,
		Right,
	}

	public enum GalleryWrapType
	{
		Wrap,
		WrapSwap,
		Balloon,
	}

	public enum BackgroundType
	{
		Background,
		Wood,
		Paper,
		Clouds,
	}

	public enum LichStyle
	{
		Flat,
		DotsMedium,
		LinesDiagonal,
	}

	public enum TransitionEffect
	{
		ToLeft,
		ToRight,
		ToUp,
		ToDown,
		ToUpLeft,
		ToCorner,
		ToCross,
		ToHorizontal,
		ToVertical,
		ToXstraight,
		LeftRight,
		LeftRightInv,
		RightLeft,
		RightLeftInv,
		UpDown,
		UpDownInv,
		DownUp,
		DownUpInv,
		HStretch,
		VStretch,
	}
}
