/*
 * Event handlers and helpers for the main graphing window. Keypad buttons and typing build an
 * expression in txtExpression. AddExpression closes its parentheses and moves it into the checked
 * list listFunctions. Checking items or changing styles arms timerRefresh, and its tick copies
 * every view option and color into expPlotter and re-adds the checked expressions. The shared
 * updating flag lets handlers reached through programmatic changes return early instead of feeding
 * back into the plotter. The colors array holds curve colors in slots 0–9 and background, axes,
 * grid and font colors in slots 10–13, indexed the same way by SetColor, UpdateControls,
 * LoadSettings and SaveSettings.
 */
#region Using directives

using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using AdobeColorPicker;
using FotoviewLibrary;

#endregion

namespace GraphingLibrary
{
	public partial class FormMain : Form
	{
		#region Window management
		
		/// <summary>
		/// Enter with non-empty text adds the expression. A letter typed right after a digit gets a
		/// '*' inserted, so typing 'x' after "2" gives "2*x" with the caret after x. Otherwise the
		/// letters before the caret plus the new key are checked as a function name, and a
		/// completed name gets its '(' added. Setting e.Handled stops the box from inserting the
		/// key a second time.
		/// </summary>
		private void txtExpression_KeyPress( object sender, KeyPressEventArgs e )
		{
			try
			{
				if(e.KeyChar == '\r' && txtExpression.Text.Length > 0)
				{
					AddExpression();
				}

				if(char.IsLetter(e.KeyChar))
				{
					int i = txtExpression.SelectionStart;
					if(i > 0)
					{
						// The text is inserted at SelectionStart, and the caret is moved past both
						// inserted characters.
						if(char.IsDigit(txtExpression.Text[i-1]))
						{
							txtExpression.Text = txtExpression.Text.Insert(i, "*" + e.KeyChar);
							i += 2;
							txtExpression.SelectionStart = i;
							e.Handled = true;
						}
						else
						{
							// Scans back from the caret to the start of the run of letters. The
							// pos++ after the loop steps forward from the non-letter, or from -1,
							// onto the first letter.
							string s = string.Empty;
							int pos = i-1;
							for(; pos>=0; pos--)
							{
								if(!char.IsLetter(txtExpression.Text[pos]))
								{
									break;
								}
							}

							pos++;
							if(pos<i)
							{
								s = txtExpression.Text.Substring(pos, i-pos) + e.KeyChar;
							}
							// For example, with "si" before the caret and 'n' typed, s is "sin".
							// If IsFunction accepts it, "n(" is inserted and the caret moves past
							// the parenthesis.
							if(this.IsFunction(s))
							{
								txtExpression.Text = txtExpression.Text.Insert(i, e.KeyChar.ToString() + "(");
								i += 2;
								txtExpression.SelectionStart = i;
								e.Handled = true;
							}
						}
					}
				}

			}
			catch( Exception exc )
			{
				// Errors are reported through MyMsgBox rather than passed on to the WinForms event
				// loop.
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}
		}

		/// <summary>
		/// Selecting an item copies its text into the edit box for editing. An index of -1 means
		/// nothing is selected.
		/// </summary>
		private void listFunctions_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( listFunctions.SelectedIndex != -1 )
			{
				txtExpression.Text = listFunctions.Items[listFunctions.SelectedIndex].ToString();
			}
		}
		#endregion

		#region Expressions

		/// <summary>
		/// Rebuilds the box one character at a time and colors each character by parenthesis depth.
		/// Each '(' advances the color before it is appended, and each ')' is colored before the
		/// depth drops, so a matched pair shares a color. In "a(b)", 'a' is black and "(b)" is
		/// blue. Select(i, 1) relies on the box being emptied first, so that character i lands at
		/// index i. Errors are swallowed.
		/// </summary>
		private void WriteText( string text )
		{
			try
			{
				// This local palette shadows the form's colors field, so nesting colors don't
				// follow the user's curve colors.
				Color[] colors = {Color.Black,
								  Color.Blue,
								  Color.Green,
								  Color.Red,
								  Color.Lime,
								  Color.Cyan,
								  Color.Magenta,
								  Color.Yellow };
				int index = 0;
				txtExpression.Text = "";

				for( int i = 0; i < text.Length; i++ )
				{
					if( text[i] == '(' )
					{
						index++;
						// Past the eighth color the depth color wraps back to black.
						if( index == colors.Length )
						{
							index = 0;
						}
					}
					txtExpression.AppendText( text[i].ToString() );
					txtExpression.Select( i, 1 );
					txtExpression.SelectionColor = colors[index];

					if( text[i] == ')' )
					{
						index--;
						// A surplus ')' would drive the depth negative, so it is clamped to the
						// outermost color.
						if( index < 0 )
						{
							index = 0;
						}
					}
				}
			}
			catch{}
		}
		#endregion
	
		#region Plotter
		
		/// <summary>
		/// Matches case-insensitively, and returns true only when text equals an entry of
		/// strFunctions and no other entry starts with it. If the list held both "sin" and "sinh",
		/// "sin" would return false, so no '(' is added while a longer name is still possible. A
		/// duplicate entry also makes the result false, because the copy starts with the same text.
		/// </summary>
		private bool IsFunction(string text)
		{
			int index = -1;
			string s = text.ToLower();
			
			for(int i=0; i<strFunctions.Length; i++)
			{
				if(strFunctions[i].ToLower() == s)
				{
					index = i;
					break;
				}
			}
			if(index == -1)
			{
				return false;
			}
			
			for(int i=0; i<strFunctions.Length; i++)
			{
				if(i!=index)
				{
					if(strFunctions[i].ToLower().StartsWith(s))
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Strips spaces. A trailing '(' gets "x)", so "sin(" becomes "sin(x)". Missing ')' are
		/// then appended and the result is written back to the box. If Expression reports the text
		/// invalid and the user answers No, the text stays in the box for correction. Otherwise it
		/// is added to listFunctions as checked and the box is cleared.
		/// </summary>
		private void AddExpression()
		{
			string text = txtExpression.Text.Replace(" ", "");

			if( text.EndsWith("(") )
			{
				text += "x)";
			}
			txtExpression.Text = CompleteParenthesis(text);
			
			// Text that was only spaces is empty here, so nothing is added.
			if(txtExpression.Text.Length>0)
			{
				string expression = txtExpression.Text;
				IEvaluatable exp = new Expression(expression);
				if(!exp.IsValid)
				{
					if(MyMsgBox.AskYesNo(this, LP.Text( staticVariables.language, LanguageItem.Exp_IsIncorrect ), staticVariables) == DialogResult.No)
					{
						return;
					}
				}

				listFunctions.Items.Add(expression, true);
				txtExpression.Text = string.Empty;
			}
		}

		/// <summary>
		/// Counts '(' and ')' and pads the end with the difference. For "sin(x+(1", count1 is 2 and
		/// count2 is 0, giving "sin(x+(1))". With more ')' than '(', the target width is below
		/// Length and PadRight returns the text unchanged. The width can't go negative, because
		/// every ')' counted is part of Length.
		/// </summary>
		private string CompleteParenthesis(string exp )
		{
			int count1 = 0;
			int count2 = 0;

			for( int i = 0; i < exp.Length; i++ )
			{
				if( exp[i] == '(' )
				{
					count1++;
				}
				else if( exp[i] == ')' )
				{
					count2++;
				}
			}
			exp = exp.PadRight( exp.Length + count1 - count2, ')' );
			return exp;
		}
		
		/// <summary>
		/// Defers the redraw to the timer's tick. Repeated calls before the tick lead to one
		/// RefreshPlotter, since the tick handler disables the timer again. Nothing is scheduled
		/// while updating is set.
		/// </summary>
		private void SetTimer()
		{
			if( updating == true )
			{
				return;
			}
			timerRefresh.Enabled = true;
		}
		
		private void timerRefresh_Tick(object sender, EventArgs e)
		{
			RefreshPlotter();
		}

		/// <summary>
		/// Disables the timer first, then copies each view toggle, style and color from the
		/// controls into expPlotter. It clears the plotter and re-parses every checked list item
		/// into a new Expression. Curve colors follow the position among checked items, not the
		/// list index: the third checked item gets colors[2]. The expression history is recorded
		/// outside the try, and the saved cursor is restored.
		/// </summary>
		private void RefreshPlotter()
		{
			Cursor cursor = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				timerRefresh.Enabled = false;

				expPlotter.Grid = btnViewGrid.Checked;
				expPlotter.Axes = btnViewAxes.Checked;
				expPlotter.MultiplesOfPi = btnMultiplesOfPi.Checked;
				expPlotter.Labels = btnViewLabels.Checked;
				expPlotter.Legend = btnViewLegend.Checked;
				expPlotter.Derivative = btnViewDerivative.Checked;
				expPlotter.MaintainAspectRatio = chkMaintainAspectRatio.Checked;
				
				// NumericUpDown.Value is a decimal, and the cast truncates it to whole pixels.
				expPlotter.PenWidth = (int)penWidth.Value;
				expPlotter.AutoAxesColor = chkAutoAxesColor.Checked;
				expPlotter.Dash = chkDashes.Checked;
				expPlotter.BackgroundColor = btnBackgroundColor.BackColor;
				expPlotter.ColorXYAxes = btnColorXYAxes.BackColor;
				expPlotter.GridColor = btnViewGridColor.BackColor;
				expPlotter.FontColor = btnFontColor.BackColor;

				expPlotter.RemoveAllExpressions();

				int index = -1;
				int checkedCount = 0;
				for( int i = 0; i < listFunctions.Items.Count; i++ )
				{
					if( listFunctions.CheckedIndices.Contains(i) )
					{
						expPlotter.AddExpression( new Expression((string)listFunctions.Items[i]), colors[checkedCount % COLOR_LENGTH], true );

						// The title uses the first checked item, replaced by the selected item if
						// that one is also checked. With nothing checked, only the base title is
						// shown.
						if(index == -1 || listFunctions.SelectedIndex == i)
						{
							index = i;
						}
						checkedCount++;
					}
				}

				if( index == -1 )
				{
					this.Text = "Fotoview Graphing 2.1";
				}
				else
				{
					this.Text = "Fotoview Graphing 2.1 - " + listFunctions.Items[index].ToString();
				}

				expPlotter.Invalidate();
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}

			// updateHistory is set by listFunctions_ItemCheck, so list check changes are recorded
			// as expression history.
			if(updateHistory)
			{
				UpdateHistory(HisAction.EXPRESSIONS);
			}

			this.Cursor = cursor;
		}

		/// <summary>
		/// WinForms raises ItemCheck before the check state changes. Deferring the refresh to the
		/// timer lets RefreshPlotter read CheckedIndices after the new state is in place.
		/// </summary>
		private void listFunctions_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if(updating)
			{
				return;
			}

			updateHistory = true;
			this.SetTimer();
		}

		private void penWidth_ValueChanged(object sender, EventArgs e)
		{
			SetTimer();
		}
		#endregion

		#region Buttons events
		
		private void ExpText(string text)
		{
			ExpText(text, true);
		}

		/// <summary>
		/// Appends keypad text at the end of the box, regardless of the caret. On an empty box, a
		/// leading binary operator gets "x" in front ("^2" becomes "x^2"), and a leading "."
		/// becomes "0.". '-' is not in the list, so it can start a negative value. With
		/// checkExpression set, a '*' is inserted between juxtaposed terms.
		/// </summary>
		private void ExpText(string text, bool checkExpression)
		{
			if( text.Length == 0 )
			{
				return;
			}

			try
			{
				string s1 = text;
				string exp = txtExpression.Text;
				if( exp.Length == 0 )
				{
					string s = text.Substring(0, 1);
					if("/*+^%".Contains(s))
					{
						s1 = "x" + text;
					}
					else if(s == ".")
					{
						s1 = "0" + text;
					}
				}
				else if(checkExpression)
				{
					char c = exp[exp.Length-1];
					char c1 = text[0];
					// A digit gets '*' only after a letter or ')': "x" plus "2" gives "x*2", but
					// "1" plus "2" gives "12". Any other text gets '*' after a letter, a digit or
					// ')': "2" plus "sin(" gives "2*sin(".
					if( char.IsDigit(c1) == true )
					{
						if( char.IsDigit(c) == false && (char.IsLetterOrDigit(c) == true || c == ')') )
						{
							s1 = "*" + text;
						}
					}
					else if( char.IsLetterOrDigit(c) == true || c == ')' )
					{
						s1 = "*" + text;
					}
				}

				// The caret moves to the end and the box regains focus, so typing continues after
				// the appended text.
				txtExpression.Text = txtExpression.Text + s1;
				txtExpression.SelectionStart = txtExpression.TextLength;
				txtExpression.Focus();
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}
		}

		private void btnClear_Click( object sender, EventArgs e )
		{
			txtExpression.Text = "";
		}

		private void btnEquals_Click( object sender, EventArgs e )
		{
			AddToList();
		}

		private void btnDec0_Click( object sender, EventArgs e )
		{
			this.ExpText( "0" );
		}

		private void btnDec1_Click( object sender, EventArgs e )
		{
			this.ExpText( "1" );
		}

		private void btnDec2_Click( object sender, EventArgs e )
		{
			this.ExpText( "2" );
		}

		private void btnDec3_Click( object sender, EventArgs e )
		{
			this.ExpText( "3" );
		}

		private void btnDec4_Click( object sender, EventArgs e )
		{
			this.ExpText( "4" );
		}

		private void btnDec5_Click( object sender, EventArgs e )
		{
			this.ExpText( "5" );
		}

		private void btnDec6_Click( object sender, EventArgs e )
		{
			this.ExpText( "6" );
		}

		private void btnDec7_Click( object sender, EventArgs e )
		{
			this.ExpText( "7" );
		}

		private void btnDec8_Click( object sender, EventArgs e )
		{
			this.ExpText( "8" );
		}

		private void btnDec9_Click( object sender, EventArgs e )
		{
			this.ExpText("9");
		}

		private void btnX_Click(object sender, EventArgs e)
		{
			this.ExpText("x");
		}

		/// <summary>
		/// Operators, parentheses and the point pass false, so they never receive an implicit '*'.
		/// The empty-box prefixes still apply to them.
		/// </summary>
		private void btnDivision_Click(object sender, EventArgs e)
		{
			this.ExpText("/", false);
		}

		private void btnMultiply_Click(object sender, EventArgs e)
		{
			this.ExpText("*", false);
		}

		private void btnMinus_Click(object sender, EventArgs e)
		{
			this.ExpText("-", false);
		}

		private void btnPlus_Click(object sender, EventArgs e)
		{
			this.ExpText("+", false);
		}

		private void btnMod_Click( object sender, EventArgs e )
		{
			this.ExpText( "%", false );
		}

		private void btnPow_Click(object sender, EventArgs e)
		{
			this.ExpText("^", false);
		}

		private void btnXX_Click(object sender, EventArgs e)
		{
			this.ExpText("^2", false);
		}

		private void btnXXX_Click(object sender, EventArgs e)
		{
			this.ExpText("^3", false);
		}

		private void btnLeftParenthesis_Click(object sender, EventArgs e)
		{
			this.ExpText("(", false);
		}

		private void btnRightParenthesis_Click(object sender, EventArgs e)
		{
			this.ExpText(")", false);
		}

		private void btnPoint_Click(object sender, EventArgs e)
		{
			this.ExpText(".", false);
		}

		private void btnSqrt_Click(object sender, EventArgs e)
		{
			this.ExpText("sqrt(");
		}

		private void btnExp_Click(object sender, EventArgs e)
		{
			this.ExpText("exp(");
		}

		private void btnLn_Click(object sender, EventArgs e)
		{
			this.ExpText("ln(");
		}

		private void btnLog_Click(object sender, EventArgs e)
		{
			this.ExpText("log(");
		}

		private void btnSin_Click(object sender, EventArgs e)
		{
			this.ExpText("sin(");
		}

		private void btnCos_Click(object sender, EventArgs e)
		{
			this.ExpText("cos(");
		}

		private void btnTan_Click(object sender, EventArgs e)
		{
			this.ExpText("tan(");
		}

		private void btnAsin_Click(object sender, EventArgs e)
		{
			this.ExpText("arcsin(");
		}

		private void btnAcos_Click(object sender, EventArgs e)
		{
			this.ExpText("arccos(");
		}

		private void btnAtan_Click(object sender, EventArgs e)
		{
			this.ExpText("arctan(");
		}

		private void btnPi_Click(object sender, EventArgs e)
		{
			this.ExpText("pi");
		}

		private void btnE_Click(object sender, EventArgs e)
		{
			this.ExpText("e");
		}
		#endregion
		
		#region Colors
		/// <summary>
		/// One ColorPickerForm is created and reused. On reuse it is refreshed with Init and given
		/// the button's current color. On OK, the color goes to both the button and colors[index],
		/// a layout history entry is recorded, and a redraw is scheduled. Cancel leaves both
		/// unchanged.
		/// </summary>
		private void SetColor(int index, Button button)
		{
			try
			{
				if( ColorPickerForm == null )
				{
					ColorPickerForm = new ColorPickerForm( button.BackColor, staticVariables );
				}
				else
				{
					ColorPickerForm.Init(staticVariables);
					ColorPickerForm.PrimaryColor = button.BackColor;
				}
	
				if( ColorPickerForm.ShowDialog() == DialogResult.OK )
				{
					button.BackColor = ColorPickerForm.PrimaryColor;
					colors[index] = ColorPickerForm.PrimaryColor;
					UpdateHistory(HisAction.LAYOUT);
					SetTimer();
				}
			}
			catch(Exception e)
			{
				MyMsgBox.ErrorBox(this, e, staticVariables);
			}
		}

		private void btnColor1_Click(object sender, EventArgs e)
		{
			this.SetColor(0, btnColor1);
		}

		private void btnColor2_Click(object sender, EventArgs e)
		{
			this.SetColor(1, btnColor2);
		}

		private void btnColor3_Click(object sender, EventArgs e)
		{
			this.SetColor(2, btnColor3);
		}

		private void btnColor4_Click(object sender, EventArgs e)
		{
			this.SetColor(3, btnColor4);
		}

		private void btnColor5_Click(object sender, EventArgs e)
		{
			this.SetColor(4, btnColor5);
		}

		private void btnColor6_Click(object sender, EventArgs e)
		{
			this.SetColor(5, btnColor6);
		}

		private void btnColor7_Click(object sender, EventArgs e)
		{
			this.SetColor(6, btnColor7);
		}

		private void btnColor8_Click(object sender, EventArgs e)
		{
			this.SetColor(7, btnColor8);
		}

		private void btnColor9_Click(object sender, EventArgs e)
		{
			this.SetColor(8, btnColor9);
		}

		private void btnColor10_Click(object sender, EventArgs e)
		{
			this.SetColor(9, btnColor10);
		}

		/// <summary>
		/// Slots 10–13 hold the background, axes, grid and font colors, in the order UpdateControls
		/// reads them.
		/// </summary>
		private void btnBackgroundColor_Click( object sender, EventArgs e )
		{
			this.SetColor(10, btnBackgroundColor);
		}

		private void btnColorXYAxes_Click( object sender, EventArgs e )
		{
			this.SetColor(11, btnColorXYAxes);
		}

		private void btnViewGridColor_Click( object sender, EventArgs e )
		{
			this.SetColor(12, btnViewGridColor);
		}
		
		private void btnFontColor_Click(object sender, EventArgs e)
		{
			this.SetColor(13, btnFontColor);
		}

		/// <summary>
		/// Applies the change and repaints at once instead of going through the timer.
		/// RefreshPlotter copies the same checkbox later, so both paths agree.
		/// </summary>
		private void chkAutoAxesColor_CheckedChanged(object sender, EventArgs e)
		{
			expPlotter.AutoAxesColor = chkAutoAxesColor.Checked;
			expPlotter.Invalidate();
		}

		#endregion
		
		#region More properties
		
		private void chkDashes_CheckedChanged( object sender, EventArgs e )
		{
			expPlotter.Dash = chkDashes.Checked;
			expPlotter.Invalidate();
		}
		#endregion

		#region File menu
		/// <summary>
		/// A new about form is created for each showing and disposed once its dialog closes.
		/// </summary>
		private void menuAbout_Click( object sender, EventArgs e )
		{
			try
			{
				formAbout = new FormAbout( staticVariables );
				formAbout.Loading = "";
				this.formAbout.ShowDialog();
				formAbout.Dispose();
				formAbout = null;
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}
		}

		private void menuHelpHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}
		
		private void btnHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}
		
		/// <summary>
		/// The help page path is built from the startup folder and the name of the current language
		/// value, then opened through Utility.StartProcess.
		/// </summary>
		public static void ShowHelp(EffectType effectType = EffectType.GRAPHING)
		{
			Utility.StartProcess(Application.StartupPath + @"\Graphing\Help\help" + staticVariables.language.ToString() + ".htm");
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void menuPageSetup_Click(object sender, EventArgs e)
		{
			try
			{
				pageSetupDialog.Document = printDocument;
				pageSetupDialog.ShowDialog();
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, LanguageItem.PrinterSetup, staticVariables);
			}
		}

		/// <summary>
		/// Preview installs a PreviewPrintController, while Print installs a
		/// StandardPrintController. Each path sets its own controller rather than relying on
		/// whichever was used last.
		/// </summary>
		private void menuPrintPreview_Click(object sender, EventArgs e)
		{
			try
			{
				printPreviewDialog.Icon = Settings.ICON_PRINT_PREVIEW;
				printPreviewDialog.Document = printDocument;
				printPreviewDialog.SetBounds(0, 0, 800, 600);
				printDocument.PrintController = new PreviewPrintController();
				printPreviewDialog.ShowDialog();
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, LanguageItem.PrinterSetup, staticVariables);
			}
		}

		private void menuPrint_Click(object sender, EventArgs e)
		{
			Print();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			this.Print();
		}
		
		private void Print()
		{
			try
			{
				printDialog.Document = printDocument;
				printDialog.UseEXDialog = true;
				DialogResult result = printDialog.ShowDialog();
				if(result == DialogResult.OK)
				{
					// StandardPrintController prints without the default status dialog.
					printDocument.PrintController = new StandardPrintController();
					printDocument.Print();
				}
			}
			catch(Exception e)
			{
				MyMsgBox.ErrorBox(this, e, staticVariables);
			}
		}

		/// <summary>
		/// Output is always a single page, with the plotter drawn into the page's margin bounds.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			e.HasMorePages = false;

			try
			{
				Graphics graphics = e.Graphics;
				Rectangle rect = e.MarginBounds;

				expPlotter.Draw(graphics, rect, true, true);
			}
			catch(Exception exc)
			{
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}
		}
		#endregion

		/// <summary>
		/// Copies DEFAULT_COLORS slot by slot, which requires it to be at least as long as colors.
		/// It then resets pen width, axes color mode, dashes and font, records layout history, and
		/// pushes the colors onto the buttons. The redraw is left to the caller, as
		/// menuDefaultValues_Click does with SetTimer.
		/// </summary>
		private void DefaultValues()
		{
			for(int i=0; i<colors.Length; i++)
			{
				colors[i] = DEFAULT_COLORS[i];
			}

			penWidth.Value = 2;
			chkAutoAxesColor.Checked = false;
			chkDashes.Checked = true;

			expPlotter.FontStyle = Fonts.GetFont("Arial", 8);

			UpdateHistory(HisAction.LAYOUT);
			UpdateControls();
		}

		/// <summary>
		/// Raises updating while the color buttons change, so any handler reached meanwhile returns
		/// early. It restores the previous value rather than false, so a caller already in updating
		/// mode stays in it. The fixed slot numbers must match those passed to SetColor.
		/// </summary>
		private void UpdateControls()
		{
			bool bUpdating = updating;
			updating = true;
			try
			{
				btnColor1.BackColor = colors[0];
				btnColor2.BackColor = colors[1];
				btnColor3.BackColor = colors[2];
				btnColor4.BackColor = colors[3];
				btnColor5.BackColor = colors[4];
				btnColor6.BackColor = colors[5];
				btnColor7.BackColor = colors[6];
				btnColor8.BackColor = colors[7];
				btnColor9.BackColor = colors[8];
				btnColor10.BackColor = colors[9];
				btnBackgroundColor.BackColor = colors[10];
				btnColorXYAxes.BackColor = colors[11];
				btnViewGridColor.BackColor = colors[12];
				btnFontColor.BackColor = colors[13];
			}
			catch(Exception e)
			{
				MyMsgBox.ErrorBox(this, e, staticVariables);
			}

			updating = bUpdating;
		}
		
		#region File

		/// <summary>
		/// Expressions are stored as "Expression0", "Expression1" and so on, bounded by
		/// "ExpressionCount". Empty texts are skipped, so the list can end up shorter than the
		/// count. Each color slot falls back to its DEFAULT_COLORS entry. An exception stops the
		/// load where it occurred, and values set before that point remain applied.
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				txtExpression.Text = settings.GetString( "Expression", @"" );

				listFunctions.Items.Clear();
				int count = settings.GetInt32( "ExpressionCount", 0 );
				for( int i = 0; i < count; i++ )
				{
					string text = settings.GetString( "Expression" + i.ToString(), @"" );
					bool check = settings.GetBoolean( "ExpressionChecked" + i.ToString(), true );
					if( text.Length > 0 )
					{
						listFunctions.Items.Add( text, check );
					}
				}

				for(int i=0; i<colors.Length; i++)
				{
					colors[i] = settings.GetColor( "Color" + i.ToString(), DEFAULT_COLORS[i] );
				}

				// A stored value outside penWidth's Minimum..Maximum range makes NumericUpDown
				// throw, which ends the load here.
				penWidth.Value = settings.GetInt32( "PenWidth", 2 );
				chkAutoAxesColor.Checked = settings.GetBoolean( "AutoAxesColor", false );
				chkDashes.Checked = settings.GetBoolean( "Dashes", true );

				expPlotter.FontStyle = Fonts.GetFont(settings.GetString( "FontFamily", "Arial" ), 
					settings.GetInt32( "FontSize", 8 ),
					Fonts.GetFontStyle(settings.GetBoolean( "Bold", false ), settings.GetBoolean( "Italic", false ),
						settings.GetBoolean( "Underline", false ), settings.GetBoolean( "Strikeout", false )),
					GraphicsUnit.Point);

				panelLeft.Dock = settings.GetBoolean( "DockLeft", true ) ? DockStyle.Left : DockStyle.Right;

				// The menu item and the toolbar button for each view option are set from the same
				// key, so they start in agreement.
				menuViewGrid.Checked = btnViewGrid.Checked = settings.GetBoolean( "ViewGrid", true );
				menuViewAxes.Checked = btnViewAxes.Checked = settings.GetBoolean( "ViewAxes", true );
				menuMultiplesOfPi.Checked = btnMultiplesOfPi.Checked = settings.GetBoolean( "MultiplesOfPi", true );
				menuViewLabels.Checked = btnViewLabels.Checked = settings.GetBoolean( "ViewLabels", true );
				menuViewLegend.Checked = btnViewLegend.Checked = settings.GetBoolean( "ViewLegend", true );
				menuViewDerivative.Checked = btnViewDerivative.Checked = settings.GetBoolean( "ViewDerivative", false );
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBoxDev(this, exc, staticVariables);
			}
		}

		/// <summary>
		/// Writes the same keys LoadSettings reads. LoadSettings stops at ExpressionCount, so
		/// entries left from a longer earlier list are not read back. View flags are taken from the
		/// menu items, which LoadSettings keeps equal to the buttons.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
				settings.SetString( "Expression", txtExpression.Text );
				settings.SetInt32("ExpressionCount", listFunctions.Items.Count );
				for( int i = 0; i < listFunctions.Items.Count; i++ )
				{
					settings.SetString( "Expression" + i.ToString(), listFunctions.Items[i].ToString() );
					settings.SetBoolean("ExpressionChecked" + i.ToString(), listFunctions.CheckedIndices.Contains(i));
				}
				for(int i=0; i<colors.Length; i++)
				{
					settings.SetColor("Color" + i.ToString(), colors[i]);
				}

				settings.SetInt32( "PenWidth", (int)penWidth.Value );
				settings.SetBoolean( "AutoAxesColor", chkAutoAxesColor.Checked );
				settings.SetBoolean( "Dashes", chkDashes.Checked );
				settings.SetBoolean( "DockLeft", panelLeft.Dock == DockStyle.Left );

				settings.SetBoolean("ViewGrid", menuViewGrid.Checked);
				settings.SetBoolean("ViewAxes", menuViewAxes.Checked);
				settings.SetBoolean("MultiplesOfPi", menuMultiplesOfPi.Checked);
				settings.SetBoolean("ViewLabels", menuViewLabels.Checked);
				settings.SetBoolean("ViewLegend", menuViewLegend.Checked);
				settings.SetBoolean("ViewDerivative", menuViewDerivative.Checked);
				
				Font font = expPlotter.FontStyle;
				settings.SetString("FontFamily", font.FontFamily.Name);
				// The size is truncated to whole points, so an 8.5 pt font is saved as 8.
				settings.SetInt32("FontSize", (int)font.SizeInPoints);
				settings.SetBoolean("Bold", font.Bold);
				settings.SetBoolean("Italic", font.Italic);
				settings.SetBoolean("Underline", font.Underline);
				settings.SetBoolean("Strikeout", font.Strikeout);
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBoxDev(this, exc, staticVariables);
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// The chosen family, size and style are rebuilt as a point-based font for the plotter. The
		/// dialog is disposed whether the user confirms or cancels.
		/// </summary>
		private void btnFont_Click( object sender, EventArgs e )
		{
			try
			{
				FontDialog dlg = new FontDialog();
				dlg.Font = expPlotter.FontStyle;
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					Font font = dlg.Font;
					this.expPlotter.FontStyle = Fonts.GetFont(font.FontFamily.Name, font.Size, font.Style, GraphicsUnit.Point);
					SetTimer();
				}
				dlg.Dispose();
				dlg = null;
			}
			catch( Exception exc )
			{
				MyMsgBox.ErrorBox(this, exc, staticVariables);
			}
		}
		#endregion

		private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.SaveSettings();
		}

		/// <summary>
		/// Shows the visible range rounded to two decimals, so a StartX of -3.14159 appears as
		/// -3.14. Setting updating keeps chkMaintainAspectRatio_CheckedChanged from writing the
		/// plotter's own value back to it. The flag is then reset to false, not to its prior value.
		/// </summary>
		private void expPlotter_ScaleChanged(object sender, EventArgs e)
		{
			updating = true;
			try
			{
				rangePanel.Text = "X:  [" + Math.Round(expPlotter.StartX, 2) + " - " + Math.Round(expPlotter.EndX, 2) + "]    Y:  [" + Math.Round(expPlotter.StartY, 2) + " - " + Math.Round(expPlotter.EndY, 2) + "]";
				chkMaintainAspectRatio.Checked = expPlotter.MaintainAspectRatio;
			}
			catch(Exception e1)
			{
				MyMsgBox.ErrorBox(this, e1, staticVariables);
			}
			updating = false;
		}

		/// <summary>
		/// View changes inside the plotter are recorded as plotter history.
		/// </summary>
		private void expPlotter_HistoryChanged(object sender, EventArgs e)
		{
			UpdateHistory(HisAction.PLOTTER);
		}

		private void chkMaintainAspectRatio_CheckedChanged(object sender, EventArgs e)
		{
			if(updating)
			{
				return;
			}

			expPlotter.MaintainAspectRatio = chkMaintainAspectRatio.Checked;
			expPlotter.Invalidate();
		}
		
		/// <summary>
		/// DefaultValues only updates controls and history, so SetTimer is needed to redraw the
		/// plot.
		/// </summary>
		private void menuDefaultValues_Click(object sender, EventArgs e)
		{
			DefaultValues();
			SetTimer();
		}
		
		private void menuEnglish_Click( object sender, EventArgs e )
		{
			Language(LanguageType.English, true);
		}
		
		private void menuFrench_Click(object sender, EventArgs e)
		{
			Language(LanguageType.French, true);
		}
		
		private void menuGerman_Click(object sender, EventArgs e)
		{
			Language(LanguageType.German, true);
		}

		private void menuSpanish_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Spanish, true);
		}

		private void menuItalian_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Italian, true);
		}

		private void menuPortuguese_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Portuguese, true);
		}

		private void menuRussian_Click( object sender, EventArgs e )
		{
			Language(LanguageType.Russian, true);
		}

		private void menuDutch_Click( object sender, EventArgs e )
		{
			Language(LanguageType.Dutch, true);
		}

		private void menuPolish_Click( object sender, EventArgs e )
		{
			Language(LanguageType.Polish, true);
		}
	}
}
