/*
 * Sets up the controls and random settings for a tessellation filter with three variants:
 * triangles, hexagons and a default variant for any other effect type. The constructor stores the
 * effect type and then calls Init, which fills the shared info object with that variant's
 * controls. RandomValues and the preset methods then write values into that same info object, so
 * Init has to run first. Presets are semicolon-separated strings loaded through info.Open. They
 * are either picked at random from the variant's own array or chosen by index through Preset.
 */
using System.Drawing;
using System.Windows.Forms;

using FotoviewLibrary;

namespace PopArtLibrary
{
	public partial class Tessellation : Filter
	{
		/// <summary>
		/// Upper bound passed as the last argument to info.Initialize in all six branches of Init.
		/// </summary>
		public const int MAX_SIZE = 40;

		/// <summary>
		/// Triangles presets (10 entries). RandomValues picks one of them when not online. Init's
		/// online preset list ranges over indices 0 to preset1.Length - 1, which is 0 to 9 here.
		/// </summary>
		string[] preset1 = { "20;#840a0a;#6bdae9;5", "10;#840a0a;#cbdae9;6", "15;#840a0a;#9b0fa2;5", "10;#0a846c;#7c126c;4", "10;#7c3c3c;#575e8c;6",
							"10;#0a8421;#5e8c67;5", "30;#1e0a84;#828c5e;4", "20;#5d808c;#81fad6;4", "20;#126c7c;#b3ec44;5", "20;#2f7c12;#d316db;5"};

		/// <summary>
		/// Hexagons presets (15 entries), so the online preset list for that variant ranges from 0
		/// to 14.
		/// </summary>
		string[] preset2 = { "6;#000000;#FFFFFF;6", "12;#000000;#FFFFFF;2", "7;#000000;#FFFFFF;9", "16;#000000;#FFFFFF;4", "8;#000000;#FFFFFF;7",
							"6;#340606;#FFFFFF;6", "12;#180D31;#FFFFFF;2", "7;#000F00;#FFFFFF;9", "16;#063400;#FFFFFF;4", "8;#5d0033;#FFFFFF;7",
							"30;#DF0202;#cb11ff;6", "20;#5faf0f;#119eff;2", "15;#ff9111;#22ffa1;9", "10;#ffa29f;#2b2dff;4", "15;#000000;#cb11ff;7"};

		/// <summary>
		/// Presets for every other effect type (21 entries), giving an online preset list range of
		/// 0 to 20.
		/// </summary>
		string[] preset3 = { "30;#DF0202;#cb11ff;6", "20;#DF0202;#cb11ff;4", "20;#DF0202;#cb11ff;6", "30;#DF0202;#369369;6", "30;#DF0202;#369369;4", "6;#DF0202;#00FF00;9", "6;#DF0202;#00FF00;6", "6;#DF0202;#00FF00;4",
							"20;#DF0202;#000000;4", "20;#DF0202;#FFFFFF;6", "20;#DF0202;#FFFFFF;4", "20;#DF0202;#FFFFFF;2",
							"20;#DF0202;#000000;6", "20;#DF0202;#000000;4", "20;#DF0202;#000000;2",
							"20;#DF0202;#ff22aa;6", "20;#DF0202;#ff22aa;4", "20;#DF0202;#ff22aa;2",
							"20;#DF0202;#aaaaaa;6", "20;#DF0202;#aaaaaa;4", "20;#DF0202;#aaaaaa;2"};

		public Tessellation(EffectType effectType)
		{
			// Must be set before Init runs, because Init branches on it to choose the control
			// layout.
			this.effectType = effectType;
			Init();
		}

		public override void Init()
		{
			// The online layout passes an extra true flag to the first two colour parameters and
			// to the brush-size list, and it adds a preset list parameter. The offline layout
			// passes null in that slot instead.
			if (isOnline)
			{
				// In every variant, size defaults to 8 within 1 to 100. Hexagons add a second
				// boolean for contouring squares. Brush size defaults to 1 in 1 to 10 for
				// triangles, 2 in 1 to 10 for hexagons, and 4 in 2 to 20 for other variants.
				if (effectType == EffectType.Tessellation_Triangles) info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), null, null, null, null,
																				new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark, true), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint, true), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 1, 1, 10, LanguageItem.BrushSizeHint, "", true), new ListParameter(LanguageItem.Preset, 0, 0, preset1.Length - 1, LanguageItem.PresetHint, ""), MAX_SIZE);
				else if (effectType == EffectType.Tessellation_Hexagons) info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), new BoolParameter(LanguageItem.ContouringSquares, false, LanguageItem.ContouringSquaresHint), null, null, null,
																				 new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark, true), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint, true), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 2, 1, 10, LanguageItem.BrushSizeHint, "", true), new ListParameter(LanguageItem.Preset, 0, 0, preset2.Length - 1, LanguageItem.PresetHint, ""), MAX_SIZE);
				else info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), null, null, null, null,
																				new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark, true), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint, true), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 4, 2, 20, LanguageItem.BrushSizeHint, "", true), new ListParameter(LanguageItem.Preset, 0, 0, preset3.Length - 1, LanguageItem.PresetHint, ""), MAX_SIZE);
			}
			else
			{
				// Same slots as the online layouts, but without the extra flags and with null
				// where the preset list would go.
				if (effectType == EffectType.Tessellation_Triangles) info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), null, null, null, null,
																				new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 1, 1, 10, LanguageItem.BrushSizeHint, ""), null, MAX_SIZE);
				else if (effectType == EffectType.Tessellation_Hexagons) info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), new BoolParameter(LanguageItem.ContouringSquares, false, LanguageItem.ContouringSquaresHint), null, null, null,
																				 new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 2, 1, 10, LanguageItem.BrushSizeHint, ""), null, MAX_SIZE);
				else info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.Size, 8, 1, 100, LanguageItem.SizeHint, ""), null, null, null, null, new BoolParameter(LanguageItem.ContouringStars, false, LanguageItem.ContouringStarsHint), null, null, null, null,
																				new ColorParameter(LanguageItem.Color1, Color.Black, LanguageItem.Dark), new ColorParameter(LanguageItem.Color2, Color.White, LanguageItem.Color2Hint), new ColorParameter(LanguageItem.Stars, Color.LightGray, LanguageItem.StarsHint), null, null, new ListParameter(LanguageItem.BrushSize, 4, 2, 20, LanguageItem.BrushSizeHint, ""), null, MAX_SIZE);
			}
		}

		public override void RandomValues()
		{
			if (isOnline)
			{
				// Online, every parameter is randomised first. Int1 and Bool1 are then
				// overwritten, so their values from info.RandomValues never survive.
				info.RandomValues(rand);
				info.Int1 = Utility.Rand(rand, 4, 9);
				info.Bool1 = false;
			}
			else if (effectType == EffectType.Tessellation_Triangles)
			{
				// Offline, a whole random preset for the variant is loaded, then Int1 is replaced
				// with a fresh random value from the range given.
				info.Open(preset1[Utility.Rand(rand, preset1.Length)]);
				info.Int1 = Utility.Rand(rand, 4, 7);
			}
			else if (effectType == EffectType.Tessellation_Hexagons)
			{
				info.Open(preset2[Utility.Rand(rand, preset2.Length)]);
				// The hexagons variant draws Int1 from a wider range, 2 to 9, than the other
				// offline branches, which use 4 to 7.
				info.Int1 = Utility.Rand(rand, 2, 9);
			}
			else
			{
				info.Open(preset3[Utility.Rand(rand, preset3.Length)]);
				info.Int1 = Utility.Rand(rand, 4, 7);
			}
			// Runs on every path, so both colours always end up random. Whatever the opened preset
			// or info.RandomValues set for them is overwritten. Color1 comes from the dark-colour
			// picker.
			info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
			info.Color2 = ColorSpace.PMS.RandomColor(rand, false);
		}
		
		public override IFilter Clone()
		{
			// A fresh instance of the same variant runs Init in its constructor before being
			// passed to the base Clone.
			return Clone(new Tessellation(effectType));
		}

		public override int GetParamCount()
		{
			// GetParamMainIndex returns the last valid index of this count, and SetParam and
			// GetParamName take indices from 0 up to that index.
			return Preset.Length;
		}

		public override int GetParamMainIndex()
		{
			return Preset.Length - 1;
		}

		public override void SetParam(int index)
		{
			// Replaces the values currently held by info with those parsed from the chosen preset
			// string.
			info.Open(Preset[index]);
		}

		public override string GetParamName(int language, int index)
		{
			// The preset is loaded first so the label is read from its values. As a side effect,
			// info keeps that preset afterwards, so asking for a name also changes the filter's
			// current settings.
			SetParam(index);
			// Triangles are labelled with the text of Int1 alone.
			if (effectType == EffectType.Tessellation_Triangles) return info.TextInt1(language);
			// For variants other than the triangles, the name also includes the first list
			// parameter's text, so presets that share a size can still be told apart.
			return info.TextInt1(language) + ", " + info.listPar[0].Text(language);
		}
	}
}
