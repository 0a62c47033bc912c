//===========================================================================================
// STAND-IN for ordering: the maker's web shop and billing are not part of this code. Order
// answers unpaid and makes no purchase.
//===========================================================================================
using System.Windows.Forms;

namespace FotoviewLibrary
{
	public static partial class Utility
	{
		//===========================================================================================
		/// <summary>
		/// Says that ordering is not available here and answers unpaid (false).
		/// </summary>
		public static bool Order(int language)
		{
			MessageBox.Show("Ordering is not available in this version. Nothing has been purchased.", "Fotoview", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
	}
}
