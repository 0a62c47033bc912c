//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of the filters that move the image corners. info.points[i, 0] holds corner i (top
	/// left, top right, bottom left, bottom right) in hundredths of a percent of the image size,
	/// 0..Max.
	/// </summary>
	public class BasicDistort : Filter
	{
		public const int Max = 10000;

		//===========================================================================================
		/// <summary>
		/// Puts the corners back on the image corners.
		/// </summary>
		public virtual void InitPoints()
		{
			if (info.points == null) return;
			SetPointF(0, 0, 0);
			SetPointF(1, Max, 0);
			SetPointF(2, 0, Max);
			SetPointF(3, Max, Max);
		}
		//===========================================================================================
		public void SetPointF(int index, PointF point)
		{
			info.points[index, 0] = point;
		}
		//===========================================================================================
		public void SetPointF(int index, float x, float y)
		{
			SetPointF(index, new PointF(x, y));
		}
		//===========================================================================================
		/// <summary>
		/// Point i in pixels of a width x height image.
		/// </summary>
		public PointF CalculatePoint(PointF[,] points, int index, int width, int height)
		{
			return new PointF(points[index, 0].X * width / Max, points[index, 0].Y * height / Max);
		}
	}
}
