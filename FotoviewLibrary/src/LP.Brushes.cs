//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	public partial class LP
	{
		//===========================================================================================
		/// <summary>
		/// The effects the effect brush and FadeToEffect offer: the filters FilterCollection builds
		/// from their number alone, in the order of their numbers; the fade and the pen are left
		/// out, since neither is a picture effect of its own.
		/// </summary>
		public static EffectType[] BrushEffectTypes()
		{
			// A new array is built on each call, so a caller may sort or change its copy without
			// affecting later calls. Adding an entry here makes the effect appear in both the
			// effect brush and FadeToEffect.
			return new EffectType[]
			{
				EffectType.POPART_COUPE, EffectType.BASIC_EFFECT, EffectType.BrooklynBridge, EffectType.BrooklynBridge3,
				EffectType.Guns, EffectType.KarenKain, EffectType.MildredScheel, EffectType.POPART_WILLYBRANDT,
				EffectType.AdvancedMultiply, EffectType.ContentAwareScale, EffectType.GalleryWrap, EffectType.eOffset,
				EffectType.BUDDHA_1, EffectType.Buddha2, EffectType.MARTINI, EffectType.IDE_EFFECT_NEON_ART,
				EffectType.EndlessSummer, EffectType.YesWeCan, EffectType.BevelEdges, EffectType.MapImage, EffectType.ePhotobend,
				EffectType.Misc_Photo, EffectType.BlackPencil, EffectType.ColorAccent, EffectType.PopArtDiscoLights,
				EffectType.Graffiti, EffectType.photomosaic_simple, EffectType.ePsychedelic, EffectType.eSolarize,
				EffectType.STAINED_GLASS, EffectType.StreetArtStencil, EffectType.ThresholdLines, EffectType.UrbanInk,
				EffectType.ReduceColors, EffectType.BrickWall, EffectType.COLORED_CIRCLES, EffectType.RandomSizedDots,
				EffectType.Rays, EffectType.RetroPopSquares, EffectType.RetroSquares, EffectType.Bulge, EffectType.Fold,
				EffectType.INSIDE_OUT, EffectType.PolarCoordinates, EffectType.Ripple, EffectType.Shift, EffectType.Scew,
				EffectType.SPHERE_ONLINE_1, EffectType.Swirl, EffectType.TIME_WARP, EffectType.Squares, EffectType.vignette,
				EffectType.POPART_TETRIS, EffectType.KaleidoscopeColormap6, EffectType.KaleidoscopeDouble, EffectType.KALEIDOSCOPEPATTERN,
				EffectType.KaleidoscopeSeamlessTile, EffectType.ArcadeStyle, EffectType.MazeFromClipArt, EffectType.Pacman,
				EffectType.PopArtCubism, EffectType.Impressionism, EffectType.eKlee, EffectType.MondriaanMosaic,
				EffectType.POINTILLISM, EffectType.PolaroidPhoto, EffectType.Mirror, EffectType.BloodSplatters,
				EffectType.Rain, EffectType.Rainbow, EffectType.SNOW, EffectType.Stars, EffectType.WaterDrop,
				EffectType.PopArtBackgroundOfDollarBills_, EffectType.POPART_BLUEPRINT, EffectType.CloudsPortrait,
				EffectType.DiscoBall, EffectType.DollarBill, EffectType.DrosteEffect, EffectType.MoneySky, EffectType.POPART_NIGHTVISION,
				EffectType.OldPhoto, EffectType.OutOfBounds, EffectType.TiltShift, EffectType.BROKEN_GLASS, EffectType.ImageOnFire,
				EffectType.edgePreserve_Sobel_gray_wind, EffectType.PopArtMosaicTiles, EffectType.PaintingOnCrackedWall,
				EffectType.ReliefMap, EffectType.SeamlessBackground, EffectType.SeamlessTile, EffectType.eTypoEffect,
				EffectType.SolidColor, EffectType.ContentAwareFill, EffectType.Whisky4, EffectType.Whisky2, EffectType.AboriginalArt
			};
		}
	}
}
