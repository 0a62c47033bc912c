//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of every filter: its identity, its parameters and the overridable steps.
	/// </summary>
	public class Filter : IFilter
	{
		public EffectType effectType;
		public FilterInfo info = new FilterInfo();
		public Random rand = new Random();

		//===========================================================================================
		public virtual void Init()
		{
		}
		//===========================================================================================
		public virtual IFilter Clone()
		{
			return (IFilter)MemberwiseClone();
		}
		//===========================================================================================
		public virtual Bitmap Apply(Bitmap srcImg)
		{
			return (Bitmap)srcImg.Clone();
		}
		//===========================================================================================
		public EffectType GetEffectType()
		{
			return effectType;
		}
		//===========================================================================================
		public FilterInfo GetFilterInfo()
		{
			return info;
		}
	}
}
