//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of the maze filters. ApplyMaze lays a grid of cells over the picture, sorts the
	/// cells into colorCount brightness levels and carves a random maze through each area of
	/// equal level, so the picture's shapes become the maze's layout.
	/// </summary>
	public class MazeBase : Filter
	{
		/// <summary>
		/// A strip of 16 pixel wide wall tiles (embedded resource folder + "stones.png"), cut into
		/// tiles; stone is the chosen tile, 1-based. Without the strip walls are drawn as lines.
		/// </summary>
		protected Bitmap stones;
		protected string folder = "PopArtLibrary.Resources.";
		protected int TILE_COUNT = 12;
		protected Bitmap[] tiles = new Bitmap[12];
		protected int stone = 1;

		const int TILE_WIDTH = 16;

		//===========================================================================================
		/// <summary>
		/// cellWidth x cellHeight pixel cells; depth: offset of the walls' shadow in pixels;
		/// drawWalls: draw the walls; fillBackground: paint the cells in the level colours (from
		/// color1 for the darkest level to color2 for the lightest) on background, otherwise the
		/// picture shows through; crossLevels: passages may cross from one level to another;
		/// notePosition: 0..8 a place in a 3 x 3 grid for the level caption in textColor, 9 none,
		/// 10 a random place.
		/// </summary>
		public unsafe Bitmap ApplyMaze(Bitmap srcImg, LanguageType language, int cellWidth, int cellHeight, int depth,
			bool drawWalls, bool fillBackground, bool crossLevels,
			Color background, Color color1, Color color2, Color wallColor, Color textColor, int colorCount, int notePosition)
		{
			int width = srcImg.Width, height = srcImg.Height;
			int cw = Math.Max(2, cellWidth), ch = Math.Max(2, cellHeight);
			int cols = Math.Max(1, width / cw), rows = Math.Max(1, height / ch);
			int ox = (width - cols * cw) / 2, oy = (height - rows * ch) / 2;
			int levels = Utility.Clamp(colorCount, 1, 4);

			// The brightness level of every cell.
			int[,] level = new int[cols, rows];
			long[,] sum = new long[cols, rows];
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			for (int y = 0; y < rows * ch && y + oy < height; y++)
			{
				byte* p = (byte*)srcData.Scan0 + (y + oy) * srcData.Stride + ox * 4;
				for (int x = 0; x < cols * cw && x + ox < width; x++, p += 4)
					sum[x / cw, y / ch] += p[0] + p[1] + p[2];
			}
			Utility.UnlockBits(srcImg, srcData);
			for (int x = 0; x < cols; x++)
				for (int y = 0; y < rows; y++)
					level[x, y] = Math.Min(levels - 1, (int)(sum[x, y] / (3 * cw * ch)) * levels / 256);

			// The maze: a random depth-first walk from every cell not yet reached, drawn from the
			// seed in Int6 (an undeclared slot, so Clone copies it): preview and OK give one maze.
			Random rand = new Random(info.Int6);
			bool[,] openRight = new bool[cols, rows], openDown = new bool[cols, rows], seen = new bool[cols, rows];
			int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, 1, -1 };
			Stack<Point> stack = new Stack<Point>();
			for (int sy = 0; sy < rows; sy++)
				for (int sx = 0; sx < cols; sx++)
				{
					if (seen[sx, sy]) continue;
					seen[sx, sy] = true;
					stack.Push(new Point(sx, sy));
					while (stack.Count > 0)
					{
						Point c = stack.Peek();
						List<int> ways = new List<int>();
						for (int d = 0; d < 4; d++)
						{
							int nx = c.X + dx[d], ny = c.Y + dy[d];
							if (nx >= 0 && ny >= 0 && nx < cols && ny < rows && !seen[nx, ny] && (crossLevels || level[nx, ny] == level[c.X, c.Y]))
								ways.Add(d);
						}
						if (ways.Count == 0) { stack.Pop(); continue; }
						int w = ways[Utility.Rand(rand, ways.Count)];
						Point n = new Point(c.X + dx[w], c.Y + dy[w]);
						if (w == 0) openRight[c.X, c.Y] = true;
						else if (w == 1) openRight[n.X, n.Y] = true;
						else if (w == 2) openDown[c.X, c.Y] = true;
						else openDown[n.X, n.Y] = true;
						seen[n.X, n.Y] = true;
						stack.Push(n);
					}
				}

			Bitmap dstImg = fillBackground ? MyImage.NewImage(srcImg, background) : MyImage.Clone(srcImg);
			Graphics g = Graphics.FromImage(dstImg);
			if (fillBackground)
			{
				using (SolidBrush brush = new SolidBrush(color1))
					for (int x = 0; x < cols; x++)
						for (int y = 0; y < rows; y++)
						{
							float f = levels == 1 ? 0 : level[x, y] / (levels - 1f);
							brush.Color = Color.FromArgb((int)(color1.R + (color2.R - color1.R) * f), (int)(color1.G + (color2.G - color1.G) * f), (int)(color1.B + (color2.B - color1.B) * f));
							g.FillRectangle(brush, ox + x * cw, oy + y * ch, cw, ch);
						}
			}

			Bitmap wallImg = null;
			if (drawWalls)
			{
				// The walls: the top and left side of every cell that has no passage there, and
				// the right and bottom border.
				GraphicsPath walls = new GraphicsPath();
				int t = Math.Max(1, Math.Min(cw, ch) / 5);
				for (int x = 0; x <= cols; x++)
					for (int y = 0; y <= rows; y++)
					{
						if (x < cols && (y == 0 || y == rows || !openDown[x, y - 1]))
							walls.AddRectangle(new Rectangle(ox + x * cw - t / 2, oy + y * ch - t / 2, cw + t, t));
						if (y < rows && (x == 0 || x == cols || !openRight[x - 1, y]))
							walls.AddRectangle(new Rectangle(ox + x * cw - t / 2, oy + y * ch - t / 2, t, ch + t));
					}
				wallImg = MyImage.NewImage(srcImg, MyImage.TransparentColor);
				Graphics wg = Graphics.FromImage(wallImg);
				if (depth > 0)
				{
					wg.TranslateTransform(depth, depth);
					using (SolidBrush shadow = new SolidBrush(Color.FromArgb(128, wallColor.R / 2, wallColor.G / 2, wallColor.B / 2)))
						wg.FillPath(shadow, walls);
					wg.ResetTransform();
				}
				Bitmap tile = Tile();
				using (Brush brush = tile != null ? (Brush)new TextureBrush(tile) : new SolidBrush(wallColor))
					wg.FillPath(brush, walls);
				wg.Dispose();
				walls.Dispose();
				g.DrawImage(wallImg, 0, 0, width, height);
			}

			if (notePosition == 10) notePosition = Utility.Rand(rand, 9);
			if (notePosition >= 0 && notePosition < 9)
			{
				string text = LP.Text((int)language, LanguageItem.Level) + " 1";
				using (Font font = Fonts.GetArialFont(Math.Max(8, 3 * ch / 2), FontStyle.Bold, GraphicsUnit.Pixel))
				using (SolidBrush brush = new SolidBrush(textColor))
				{
					StringAlignment[] align = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
					StringFormat format = Fonts.GetStringFormat(align[notePosition % 3], align[notePosition / 3]);
					g.DrawString(text, font, brush, new RectangleF(ox + cw, oy + ch, cols * cw - 2 * cw, rows * ch - 2 * ch), format);
				}
			}
			g.Dispose();

			layerInfo.Clear();
			if (wallImg != null && info.HasLayers && exportLayers && !isPreview)
				layerInfo.Add(new LayerInfo(wallImg, LP.Name((int)language, effectType), 0, 0, 0));
			else Utility.DisposeImage(ref wallImg);
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		/// <summary>
		/// A random choice also draws a new maze.
		/// </summary>
		public override void RandomValues()
		{
			base.RandomValues();
			info.Int6 = rand.Next();
		}
		//===========================================================================================
		// The chosen wall tile, cut from the strip once.
		Bitmap Tile()
		{
			if (stones == null || TILE_COUNT <= 0) return null;
			int i = Utility.Clamp(stone - 1, 0, TILE_COUNT - 1);
			if (tiles[i] == null) tiles[i] = MyImage.Clone(stones, new Rectangle(i * TILE_WIDTH, 0, TILE_WIDTH, stones.Height));
			return tiles[i];
		}
	}
}
