//===========================================================================================
using System.Collections.Generic;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Gives the controls of a form or control the tab order in which they are read: row by
	/// row from the top, left to right within a row, each container's controls in turn.
	/// </summary>
	public class SortTabIndex
	{
		//===========================================================================================
		public void Sort(Control parent)
		{
			List<Control> controls = new List<Control>();
			foreach (Control c in parent.Controls) controls.Add(c);
			controls.Sort((a, b) => a.Top.CompareTo(b.Top));

			// A control whose top lies in the upper half of a row's first control joins that row
			// (a label beside a button sits a few pixels lower).
			int index = 0;
			for (int first = 0; first < controls.Count; )
			{
				int end = first + 1;
				while (end < controls.Count && controls[end].Top < controls[first].Top + controls[first].Height / 2) end++;
				List<Control> row = controls.GetRange(first, end - first);
				row.Sort((a, b) => a.Left.CompareTo(b.Left));
				foreach (Control c in row)
				{
					c.TabIndex = index++;
					Sort(c);
				}
				first = end;
			}
		}
	}
}
