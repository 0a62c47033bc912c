//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A maze of Int1 pixel cells in walls of Color1 with a shadow Int2 pixels deep, one maze
	/// over the whole image: on a plain Color2 ground, or over the picture with Bool1.
	/// </summary>
	public class MazeGenerator : MazeBase
	{
		//===========================================================================================
		public MazeGenerator()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.MazeGenerator;
			// The arguments fill the parameters in order: Int1 is the cell size (5..200, default
			// 20), Int2 is the shadow depth (0..50), Bool1 shows the picture, Color1 is the walls
			// and Color2 is the ground.
			info.Initialize(effectType, false, true, true,
				new IntParameter(LanguageItem.squareSize, 20, 5, 200, LanguageItem.px, "px"),
				new IntParameter(LanguageItem.shadowDepth, 0, 0, 50, LanguageItem.Pixels, "px"),
				new BoolParameter(LanguageItem.showBackground, false, LanguageItem.IMAGE), null,
				new ColorParameter(LanguageItem.wallsColor, Color.Black, LanguageItem.outlineColor),
				new ColorParameter(LanguageItem.mazeBackground, Color.White, LanguageItem.backgroundColor));
			// The filter is marked as having layers only after info.Initialize has set up the
			// parameters.
			info.HasLayers = true;
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new MazeGenerator());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// Without a language, the default one is used, so both Apply overloads go through the
			// same maze code.
			return Apply(srcImg, LanguageType.eDefaultLanguage);
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg, LanguageType language)
		{
			// Int1 is passed twice, so the cells are as wide as they are high. The negation means
			// Bool1's default of false passes true. Color2 is given for all three ground colours
			// and Color1 for both wall colours; ApplyMaze draws the result.
			return ApplyMaze(srcImg, language, info.Int1, info.Int1, info.Int2, true, !info.Bool1, true,
				info.Color2, info.Color2, info.Color2, info.Color1, info.Color1, 1, 9);
		}
	}
}
