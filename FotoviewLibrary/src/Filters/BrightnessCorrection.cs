//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Adds AdjustValue (-1..1, a fraction of full scale) to every colour channel: 0.5 lifts
	/// each channel by 128, -1 makes the image black.
	/// </summary>
	public class BrightnessCorrection : Filter
	{
		/// <summary>
		/// The offset is held here rather than in info, and the AdjustValue setter keeps it within
		/// -1..1.
		/// </summary>
		double adjustValue;

		//===========================================================================================
		public BrightnessCorrection(double adjustValue)
		{
			Init();
			// The value goes through the property, so the argument is clamped: 1.5 is stored as
			// 1.0.
			AdjustValue = adjustValue;
		}
		//===========================================================================================
		public override void Init()
		{
			// No dialog parameters are registered. The class never assigns effectType, so it is
			// passed as it stands.
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			// The clone is built from the current offset, because info does not carry it.
			return base.Clone(new BrightnessCorrection(adjustValue));
		}
		//===========================================================================================
		public double AdjustValue
		{
			get { return adjustValue; }
			set { adjustValue = Utility.Clamp(value, -1.0, 1.0); }
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// The fraction becomes channel units before it is added. For example, 0.2 adds 51, so
			// 200 becomes 251.
			byte[] table = Utility.Table(v => v + adjustValue * 255);
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
