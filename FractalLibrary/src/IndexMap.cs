/*
 * Holds two width-by-height grids of doubles, indexed [x, y]: one of index values and one of size
 * values. Clone copies them cell by cell, and Dispose drops both arrays.
 */
namespace FractalLibrary
{
	/// <summary>
	/// Summary description for IndexMap.
	/// </summary>
	public class IndexMap
	{
		public int width;
		public int height;
		public double[,] indexMap;
		public double[,] sizeMap;

		/// <summary>
		/// Leaves width and height at zero and both arrays null.
		/// </summary>
		protected IndexMap()
		{
				
		}
		
		public IndexMap(int width, int height)
		{
			this.width = width;
			this.height = height;
			indexMap = new double[width,height];
			sizeMap = new double[width,height];
		}
		public int Width
		{
			get
			{
				return width;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
		}

		//*** Get a copy of the mask map (or null).
		public IndexMap Clone()
		{
			// Any exception while copying makes Clone return null, for example reading arrays that
			// Dispose has already set to null.
			try
			{
				IndexMap copy = new IndexMap(width,height);
				for(int i=0; i<width; i++)
				for(int j=0; j<height; j++)
				{
					copy.indexMap[i,j] = indexMap[i,j];
					copy.sizeMap[i,j] = sizeMap[i,j];
				}
				return copy;
			}
			catch {}
			return null;
		}

		public void Dispose()
		{
			if (indexMap != null)
			{
				indexMap = null;
			}
			if (sizeMap != null)
			{
				sizeMap = null;
			}

		}
	}
}
