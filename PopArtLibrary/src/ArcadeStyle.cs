/*
 * Builds a maze effect from tiles cut out of an embedded stones strip, and maps its settings onto
 * the shared maze renderer. Init loads the strip and works out the tile count from it. That count
 * bounds the stone list and sizes the preset grid. SetParam and GetParamName step through the
 * presets as pairs of stone and note position. Apply puts the chosen stone into the stone field
 * and then hands the grid sizes, flags and colors to ApplyMaze.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using System.Reflection;

namespace PopArtLibrary
{
	public class ArcadeStyle : MazeBase
	{
		public override void Init()
		{
			var assem = Assembly.GetExecutingAssembly();
			stones = MyImage.FromResource(assem, $"{folder}stones.png");

			if (stones != null)
			{
				// Each tile is 16 pixels wide, so a 192-pixel strip gives 12 tiles. If the
				// resource does not load, the count and the tile array are not assigned here.
				TILE_COUNT = stones.Width / 16;
				tiles = new Bitmap[TILE_COUNT];
			}

			effectType = EffectType.ArcadeStyle;
			info.Initialize(effectType, false, true, true,
				new IntParameter(LanguageItem.Width, 10, 5, 200, LanguageItem.times),
				new IntParameter(LanguageItem.SizeY, 10, 5, 200, LanguageItem.times_AS),
				null, null, null, null,
				new BoolParameter(LanguageItem.drawInside, true, LanguageItem.drawInside_desc),
				new BoolParameter(LanguageItem.endlessLevel, true, LanguageItem.AS_endlessLevelDesc),
				null, null, null, null,
				new ColorParameter(LanguageItem.Backcolor, Color.FromArgb(0, 128, 255), LanguageItem.backcolor_info),
				new ColorParameter(LanguageItem.AS_color2, Color.FromArgb(0, 192, 0), LanguageItem.AS_color2Desc),
				new ColorParameter(LanguageItem.brightColor, Color.FromArgb(255, 255, 0), LanguageItem.brightColorDesc),
				null, null, null,
				new ListParameter(LanguageItem.AS_stones, 12, 1, TILE_COUNT, LanguageItem.AS_stone1Desc),
				new ListParameter(LanguageItem.AS_notePosition, 9, LanguageItem.AS_note_default,
					"", false,
					LanguageItem.AS_topLeft, LanguageItem.AS_top, LanguageItem.AS_topRight, LanguageItem.AS_left, LanguageItem.center,
					LanguageItem.AS_right, LanguageItem.AS_bottomLeft, LanguageItem.AS_bottom, LanguageItem.AS_bottomRight,
					LanguageItem.AS_none, LanguageItem.AS_random),
				null);

			info.Maximized = true;
			info.HasLayers = true;
		}

		public override IFilter Clone()
		{
			return Clone(new ArcadeStyle());
		}

		public override void RandomValues()
		{
			base.RandomValues();

			// Both grid sizes fall between 5 and 20. Half of the time the second size simply
			// copies the first.
			info.Int1 = 5 + rand.Next(16);
			if (rand.Next(100) < 50)
			{
				info.Int2 = info.Int1;
			}
			else
			{
				info.Int2 = 5 + rand.Next(16);
			}

			info.Bool1 = true;
			if (rand.Next(100) < 50)
			{
				info.Color1 = Color.Black;
			}
		}

		public ArcadeStyle()
		{
			Init();
		}

		public override int GetParamCount()
		{
			// There is one preset for each stone paired with each entry of the note-position list.
			// That list holds eleven items: nine positions, none and random.
			return 11 * TILE_COUNT;
		}

		public override int GetParamMainIndex()
		{
			return 0;
		}

		public override void SetParam(int index)
		{
			RandomValues();

			info.Int1 = 10;
			info.Int2 = 10;
			info.Bool1 = true;
			info.Bool2 = true;

			// Splits a flat preset index into a stone and a note position. With 12 tiles, index 25
			// gives stone 1 and position 2. Both lines need TILE_COUNT to be above zero.
			info.List1 = index % TILE_COUNT;
			info.List2 = index / TILE_COUNT;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextList12(language);
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			return Apply(srcImg, LanguageType.EN);
		}

		public override Bitmap Apply(Bitmap srcImg, LanguageType language)
		{
			// The stone goes through this field rather than as an argument, so it is set before
			// ApplyMaze runs.
			stone = info.List1;

			return ApplyMaze(srcImg, language, info.Int1, info.Int2, 1,
				info.Bool1, info.Bool2, false, info.Color1, info.Color2, Color.Black, Color.Black,
				info.Color3, 4, info.List2);
		}
	}
}
