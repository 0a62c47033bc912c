/*
 * Turns a clip-art silhouette, or the source image when no clip art is set, into a maze drawn by
 * the inherited ApplyMaze. The clip-art list can arrive through the constructor or the
 * ClipArtItems setter, and both routes reset the range of the Int3 index to fit it. Apply paints
 * the selected shape in black on a white canvas the size of the source. It passes that canvas on
 * with the square size, wall settings, five colours and the number of fill colours.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using System.Collections.Generic;
using ColorSpace;

namespace PopArtLibrary
{
	public class MazeFromClipArt : MazeBase
	{
		/// <summary>
		/// This list is shared by reference, because Clone hands the same list to the copy.
		/// </summary>
		private List<ClipArtItem> clipArtItems;
		
		public override void Init()
		{
			effectType = EffectType.MazeFromClipArt;
			info.Initialize(effectType,
			                false,   // preview
			                true,  // Run Again
			                true, // Param
			                new IntParameter(LanguageItem.squareSize, 20, 5, 200, LanguageItem.px, "px"),	// Square Size
			                new IntParameter(LanguageItem.backgroundSize, 5, 1, 100, LanguageItem.shadowDepth, "px"),	// Background Size
			                new IntParameter(LanguageItem.clipArtShape, 0, 0, Int32.MaxValue, LanguageItem.index),	// Clip-Art index
			                null,
			                null,
			                null,
			                new BoolParameter(LanguageItem.duplicatesRemove, true, LanguageItem.preventDuplicates),	// Duplicates remove
			                new BoolParameter(LanguageItem.mazeBackground, true, LanguageItem.showBackground),							// Background
			                new BoolParameter(LanguageItem.duplicatesFill, false, LanguageItem.keepSameColoredNeighbors),	// DuplicatesFill
			                null,
			                null,
			                null,
			                new ColorParameter(LanguageItem.background, Color.White, LanguageItem.backgroundColor),
			                new ColorParameter(LanguageItem.mazeColor1, Color.FromArgb(144, 53, 114), LanguageItem.colorsOfRegion1),	// Color1
			                new ColorParameter(LanguageItem.mazeColor2, Color.FromArgb(207, 106, 136), LanguageItem.colorsOfRegion2),	 // Color2
			               	new ColorParameter(LanguageItem.outlineColor, Color.Black, LanguageItem.wallsColor),								// Color4
			               	new ColorParameter(LanguageItem.textColor, Color.FromArgb(208, 208, 208), LanguageItem.colorOfText),								// Color5
			               	null,
			               	new ListParameter(LanguageItem.colorFill, 0, LanguageItem.order, "", false, LanguageItem.oneColor, LanguageItem.twoColors, LanguageItem.threeColors, LanguageItem.fourColors),	// Color fill number
			               	null,
			               	null);
			info.Maximized = true;
			info.HasLayers = true;
		}
		
		
		
		public override IFilter Clone()
		{
			return Clone(new MazeFromClipArt(clipArtItems));
		}
		
		public override void RandomValues()
		{
			base.RandomValues();
			
			// Square size falls between 6 and 40, with Int2 a third of it (2 to 13).
			info.Int1 = 6 + rand.Next(5 * 7);
			info.Int2 = info.Int1 / 3;
			info.Bool1 = rand.Next(100) < 75;
			info.Bool2 = rand.Next(100) < 75;

			int tmp = Utility.Rand(rand, 100);
			// The four colour schemes are: light regions with dark walls and text, the reverse, a
			// random five-colour palette over all colour slots, or walls and text at half the
			// brightness of Color3.
			if (tmp > 80)
			{
				info.Color2 = PMS.GetLightColor(rand);
				info.Color3 = PMS.GetLightColor(rand);
				info.Color4 = PMS.GetDarkColor(rand);
				info.Color5 = PMS.GetDarkColor(rand);
			}
			else if (tmp > 60)
			{
				info.Color2 = PMS.GetDarkColor(rand);
				info.Color3 = PMS.GetDarkColor(rand);
				info.Color4 = PMS.GetLightColor(rand);
				info.Color5 = PMS.GetLightColor(rand);
			}
			else if (tmp > 40)
			{
				Color[] palette = MyPaletteList.RandomPalette(rand, 5);
				for (int n = 0; n < 5; n++)
				{
					info.colorPar[n].Value = palette[n];
				}
			}
			else
			{
				info.Color4 = Color.FromArgb(info.Color3.R / 2, info.Color3.G / 2, info.Color3.B / 2);
				info.Color5 = info.Color4;
			}
			
			// One time in three, both regions share one colour.
			if (rand.Next(100) < 33)
			{
				info.Color3 = info.Color2;
			}
		}

		public override int GetParamCount()
		{
			return 5 * 8;
		}
		
		public override int GetParamMainIndex()
		{
			return 0;
		}
		
		/// <summary>
		/// Presets start from random values, then fix square size 9 and Int2 3 with both switches
		/// on. List1 cycles through the four fill options as index runs from 0 to 39.
		/// </summary>
		public override void SetParam(int index)
		{
			RandomValues();
			info.Int1 = 9;
			info.Int2 = 3;
			info.Bool1 = true;
			info.Bool2 = true;
			info.List1 = index % 4;
		}

		public override string GetParamName(int language, int index)
		{
			// The name is built after applying the preset, so calling this rewrites the filter's
			// settings with fresh random colours.
			SetParam(index);
			return info.TextList1(language);
		}

		public List<ClipArtItem> ClipArtItems
		{
			set { clipArtItems = value; ClampClipArtIndex();}
		
		}
		
		public MazeFromClipArt()	{ Init(); }
		public MazeFromClipArt(List<ClipArtItem>  clipArtItems) { Init(); ClipArtItems = clipArtItems; }
		
		public void ClampClipArtIndex()
		{
			if (clipArtItems != null)
			{
				info.intPar[2].Minimum = 0;
				// The index range follows the list, so with 12 items Int3 may be 0 to 11.
				info.intPar[2].Maximum = clipArtItems.Count - 1;
				info.Int3 = info.Int3; // clamp
			}
		}

		////////////////////////////////////////////
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			return Apply(srcImg, LanguageType.English);
		}
		
		public override Bitmap Apply(Bitmap srcImg, LanguageType language)
		{	
			Bitmap tmp = srcImg;
			// Without clip art, the source itself is turned into the maze.
			if (clipArtItems != null && clipArtItems.Count > 0)
			{
				ClampClipArtIndex();
				
				tmp = MyImage.NewImage(srcImg, Color.White);
				
				Graphics gr = Graphics.FromImage(tmp);
				// The shape fills a box inset by a twentieth of each side and sized at nine
				// tenths, so a 400-pixel-wide image gets a 20-pixel margin and a 360-pixel shape.
				GraphicsPath gp = ShapeProvider.GetGraphicsPath(clipArtItems[info.Int3].gp, tmp.Width / 20, tmp.Height / 20, tmp.Width * 9 / 10, tmp.Height * 9 / 10, 0);
				gr.FillPath(Brushes.Black, gp);
				gp.Dispose(); gp = null;
				gr.Dispose(); gr = null;
			}
			
			// List1 counts from 0, while ApplyMaze's colour count starts at 1.
			Bitmap res = ApplyMaze(tmp, language, info.Int1, info.Int1, info.Int2, 
								   info.Bool1, info.Bool2, info.Bool3, 
			                       info.Color1, info.Color2, info.Color3, info.Color4, info.Color5,
			                       info.List1 + 1, 0);
			
			// Only the canvas made here is disposed; the source belongs to the caller.
			if (clipArtItems != null && clipArtItems.Count > 0)
			{
				Utility.DisposeImage(ref tmp);
			}
			return res;
		}
	}
}
