/*
 * Paints pen strokes by stamping a shape at each point, drawn by one of three helper effects
 * chosen by the colour-scheme list setting. Init registers the pen's parameters. DrawShape then
 * copies the pen's size, stretch, angle and colours into the chosen helper's settings and hands
 * the drawing to it. The helpers are kept in fields and reused, so each call overwrites their
 * settings instead of creating new effects.
 */
using System.Drawing;

using FotoviewLibrary;

namespace PopArtLibrary
{
	public class RetroPen : MagicPen
	{
		/// <summary>
		/// These helper effects are shared by every DrawShape call, and their info is rewritten on
		/// each call, so no setting carries over from the previous stamp.
		/// </summary>
		private ColoredCircles coloredCircles = new ColoredCircles();
		private RetroPopCircles retroPopCircles = new RetroPopCircles(EffectType.DivisionistSpaceLines);
		private RetroPopSquares retroPopSquares = new RetroPopSquares();

		public RetroPen()
		{
			Init();
		}

		public override void Init()
		{
			effectType = EffectType.RetroPopTriangles;

			Spacing = 10;

			// The list parameter's five entries become List1 values 0 to 4, which DrawShape reads.
			// Values 0, 1 and 2 pick a fixed helper, while 3 and 4 pick one at random for each
			// stamp.
			info.Initialize(effectType, true, true, true,
				new IntParameter(LanguageItem.Size, 100, 10, 1000, LanguageItem.Pixels, "px"),
				new IntParameter(LanguageItem.Stretch, 4, 1, 20, LanguageItem.Smallest, ""),
				new IntParameter(LanguageItem.Angle, 45, 0, 360, LanguageItem.Degrees, ""),
				null, null, null,
				new BoolParameter(LanguageItem.ColoredDots, false, LanguageItem.ColoredArtDots),
				new BoolParameter(LanguageItem.AutomaticRotation, false, LanguageItem.AutomaticRotationDots),
				null, null, null, null,
				new ColorParameter(Color.White, LanguageItem.WhiteColor),
				new ColorParameter(Color.FromArgb(0, 114, 153), LanguageItem.Color1),
				new ColorParameter(Color.FromArgb(186, 216, 10), LanguageItem.Color2),
				new ColorParameter(Color.FromArgb(255, 128, 0), LanguageItem.Color3),
				new ColorParameter(Color.FromArgb(153, 0, 0), LanguageItem.Color4),
				new ColorParameter(Color.FromArgb(255, 255, 128), LanguageItem.Color5),
				new ListParameter(LanguageItem.ColorScheme, 0, LanguageItem.Scheme, "", false, LanguageItem.Scheme1, LanguageItem.Scheme2, LanguageItem.Scheme3, LanguageItem.Scheme4, LanguageItem.Custom1),
				null, null);

			Preview = false;
		}

		public override IFilter Clone()
		{
			return base.Clone(new RetroPen());
		}

		public override void DrawShape(Graphics g, float x, float y, int w)
		{
			try
			{
				// When List1 is 3 or 4, k picks the helper: 0 gives coloured circles, 1 gives
				// retro circles, and any other value gives squares.
				int k = Utility.Rand(rand, 3);
				// With the last scheme (List1 4), rotation is decided at random for each stamp.
				// Otherwise the AutomaticRotation checkbox (Bool2) is used.
				bool automaticRotation = (info.List1 == 4) ? (Utility.Rand(rand, 100) > 50) : info.Bool2;

				if (info.List1 == 0 || ((info.List1 == 3 || info.List1 == 4) && k == 0))
				{
					coloredCircles.info.Int1 = info.Int1;
					coloredCircles.info.Int2 = info.Int2;
					coloredCircles.info.Int3 = info.Int3;
					coloredCircles.info.Bool1 = false;
					coloredCircles.info.Bool2 = automaticRotation;
					coloredCircles.info.Color1 = info.Color1;
					coloredCircles.info.Color2 = info.Color2;
					coloredCircles.info.Color3 = info.Color3;
					coloredCircles.info.Color4 = info.Color4;
					coloredCircles.info.Color5 = info.Color5;
					coloredCircles.info.Color6 = info.Color6;
					// Subtracting w / 2 turns the centre point into a top-left corner. Because w /
					// 2 is integer division, w = 7 at x = 20 gives 17.
					coloredCircles.DrawShape(g, null, x - w / 2, y - w / 2, w);
				}
				else if (info.List1 == 1 || ((info.List1 == 3 || info.List1 == 4) && k == 1))
				{
					retroPopCircles.info.Int1 = info.Int1;
					retroPopCircles.info.Int2 = info.Int2;
					retroPopCircles.info.Int3 = info.Int3;
					retroPopCircles.info.Bool1 = false;
					retroPopCircles.info.Bool2 = automaticRotation;
					retroPopCircles.info.Color1 = info.Color1;
					retroPopCircles.info.Color2 = info.Color2;
					retroPopCircles.info.Color3 = info.Color3;
					retroPopCircles.info.Color4 = info.Color4;
					retroPopCircles.info.Color5 = info.Color5;
					retroPopCircles.info.Color6 = info.Color6;
					retroPopCircles.DrawShape(g, null, x - w / 2, y - w / 2, w);
				}
				else
				{
					// Squares take only the size, not stretch or angle. Bool2 is forced to true,
					// and the rotation flag arrives inverted in Bool3.
					retroPopSquares.info.Int1 = info.Int1;
					retroPopSquares.info.Bool1 = false;
					retroPopSquares.info.Bool2 = true;
					retroPopSquares.info.Bool3 = !automaticRotation;
					retroPopSquares.info.Color1 = info.Color1;
					retroPopSquares.info.Color2 = info.Color2;
					retroPopSquares.info.Color3 = info.Color3;
					retroPopSquares.info.Color4 = info.Color4;
					retroPopSquares.info.Color5 = info.Color5;
					retroPopSquares.info.Color6 = info.Color6;
					retroPopSquares.DrawShape(g, null, x - w / 2, y - w / 2, w);
				}
			}
			catch { }
		}
	}
}
