/*
 * Carries either a single histogram position or a min–max range. Position reads the same field as
 * Min, so the one-argument constructor leaves Max at 0.
 */
using System;

namespace PopArtLibrary
{
	public class HistogramEventArgs : EventArgs
	{
		private int min;
		private int max;

		public HistogramEventArgs(int pos)
		{
			min = pos;
		}

		public HistogramEventArgs(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		public int Min
		{
			get { return min; }
		}

		public int Max
		{
			get { return max; }
		}

		public int Position
		{
			get { return min; }
		}
	}
}
