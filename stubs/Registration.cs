//===========================================================================================
// STAND-IN for the licence check, which needs the maker's key scheme that is not part of this
// code. It refuses every name and key, so every program stays unregistered. No key exists.
//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	public class Registration
	{
		//===========================================================================================
		/// <summary>
		/// Reads the stored registration into sv: there is none, so sv is unregistered.
		/// </summary>
		public void GetRegCode(StaticVariables sv)
		{
			sv.regName = "";
			sv.regType = RegistrationType.UNREGISTERED;
		}
		//===========================================================================================
		/// <summary>
		/// Checks a name and key and registers sv when they match: no key matches.
		/// </summary>
		public bool Register(StaticVariables sv, string name, string key)
		{
			GetRegCode(sv);
			return false;
		}
	}
}
