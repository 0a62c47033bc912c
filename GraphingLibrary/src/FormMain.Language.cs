/*
 * Switches the form's display language. Language stores the chosen language in the shared
 * staticVariables, sets the toolbar flag image and the menu check marks, and saves the choice
 * through settings. It then rewrites menu captions, tooltips and label texts with strings from one
 * LP instance. The firstTime flag forces a full pass even when the language is unchanged, so
 * captions can be applied at startup. staticVariables is static, so its language setting is shared
 * by every FormMain in the process. Two click handlers move panelLeft to the left or right edge of
 * the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FotoviewLibrary;

namespace GraphingLibrary
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created once, when the class is first used, for the PLOTTER program type and the
        /// application's startup folder; Language reads and writes its languageType.
        /// </summary>
        public static FotoviewLibrary.StaticVariables staticVariables = new FotoviewLibrary.StaticVariables(FotoviewLibrary.ProgramType.PLOTTER, Application.StartupPath);
        public static FotoviewLibrary.StaticVariables staticPasVariables = null;

        /// <summary>
        /// When lang equals the current languageType and firstTime is false, this returns at once
        /// without touching controls or settings. If any line throws, the error is shown through
        /// MyMsgBox.ErrorBox and the captions after the failing line keep their old text.
        /// </summary>
        void Language(LanguageType lang, bool firstTime)
        {
            try
            {
                if (staticVariables.languageType == lang && !firstTime)
                {
                    return;
                }
                // Stored before the branches below, which all read staticVariables.languageType
                // rather than lang.
                staticVariables.languageType = lang;
                // Takes the flag image for btnLanguage from the matching language menu item; any
                // value not tested here, including ENGLISH, falls through to the English image.
                if (staticVariables.languageType == LanguageType.GERMAN)
                {
                    btnLanguage.Image = menuGerman.Image;
                }
                else if (staticVariables.languageType == LanguageType.FRENCH)
                {
                    btnLanguage.Image = menuFrench.Image;
                }
                else if (staticVariables.languageType == LanguageType.SPANISH)
                {
                    btnLanguage.Image = menuSpanish.Image;
                }
                else if (staticVariables.languageType == LanguageType.ITALIAN)
                {
                    btnLanguage.Image = menuItalian.Image;
                }
                else if (staticVariables.languageType == LanguageType.PORTUGUESE)
                {
                    btnLanguage.Image = menuPortuguese.Image;
                }
                else if (staticVariables.languageType == LanguageType.DUTCH)
                {
                    btnLanguage.Image = menuDutch.Image;
                }
                else if (staticVariables.languageType == LanguageType.RUSSIAN)
                {
                    btnLanguage.Image = menuRussian.Image;
                }
                else if (staticVariables.languageType == LanguageType.POLISH)
                {
                    btnLanguage.Image = menuPolish.Image;
                }
                else
                {
                    btnLanguage.Image = menuEnglish.Image;
                }
                // When languageType is one of these nine values, exactly one item ends up checked;
                // for any other value none is checked.
                menuEnglish.Checked = staticVariables.languageType == LanguageType.ENGLISH;
                menuDutch.Checked = staticVariables.languageType == LanguageType.DUTCH;
                menuGerman.Checked = staticVariables.languageType == LanguageType.GERMAN;
                menuFrench.Checked = staticVariables.languageType == LanguageType.FRENCH;
                menuSpanish.Checked = staticVariables.languageType == LanguageType.SPANISH;
                menuPortuguese.Checked = staticVariables.languageType == LanguageType.PORTUGUESE;
                menuItalian.Checked = staticVariables.languageType == LanguageType.ITALIAN;
                menuRussian.Checked = staticVariables.languageType == LanguageType.RUSSIAN;
                menuPolish.Checked = staticVariables.languageType == LanguageType.POLISH;

                // Repaints the form at once so the new flag and check marks show before the wait
                // cursor appears for the relabelling below.
                Refresh();
                Cursor = Cursors.WaitCursor;
                // Saves the integer value of staticVariables.language under the Language key; the
                // same property, not languageType, is also passed to LP.
                settings.SetInt32("Language", (int)staticVariables.language);
                // One LP instance serves every lookup below: MenuName and Name take an EffectType,
                // while Text takes a LanguageItem.
                LP lp = new LP(staticVariables.language);
                menuFile.Text = lp.MenuName(EffectType.FILE);
                menuOpen.Text = lp.Name(EffectType.PEF_OPEN);
                menuSave.Text = lp.MenuName(EffectType.MESSAGE_SAVE);
                menuSaveImage.Text = lp.MenuName(EffectType.BMP_IMAGE_SAVE);
                menuPageSetup.Text = lp.MenuName(EffectType.PAGE_SETUP);
                menuPrint.Text = lp.MenuName(EffectType.PRINT);
                menuPrintPreview.Text = lp.MenuName(EffectType.PRINT_PREVIEW);
                menuRecentFiles.Text = lp.MenuName(EffectType.RECENT_FILES);
                menuClearList.Text = lp.MenuName(EffectType.GLOBAL_CLEAR_RECENT_LIST);
                menuExit.Text = lp.MenuName(EffectType.CLOSE);

                btnOpen.ToolTipText = lp.Name(EffectType.PEF_OPEN);
                btnSave.ToolTipText = lp.Name(EffectType.MESSAGE_SAVE);
                btnSaveImage.ToolTipText = lp.Name(EffectType.BMP_IMAGE_SAVE);
                btnPrint.ToolTipText = lp.Name(EffectType.PRINT);

                menuEdit.Text = lp.MenuName(EffectType.EDIT);
                menuUndo.Text = lp.MenuName(EffectType.UNDO);
                menuRedo.Text = lp.MenuName(EffectType.REDO);
                menuCopy.Text = lp.MenuName(EffectType.GLOBA_COPY_IMAGE);
                // The chained assignment gives the menu item and its toolbar button the same
                // string; the view, zoom and function commands below follow the same pattern.
                menuRefresh.Text = btnRefresh.ToolTipText = lp.Text(LanguageItem.REFRESH);
                btnCopy.ToolTipText = lp.Name(EffectType.GLOBA_COPY_IMAGE);
                btnUndo.ToolTipText = lp.Name(EffectType.UNDO);
                btnRedo.ToolTipText = lp.Name(EffectType.REDO);

                menuView.Text = lp.MenuName(EffectType.VIEW);
                // Only the side name is translated; the word Dock is a fixed literal prepended to
                // it.
                menuDockLeft.Text = "Dock " + lp.Text(LanguageItem.LEFT);
                menuDockRight.Text = "Dock " + lp.Text(LanguageItem.RIGHT);
                menuViewGrid.Text = btnViewGrid.ToolTipText = lp.Name(EffectType.VIEW_GRID);
                menuViewAxes.Text = btnViewAxes.ToolTipText = lp.Name(EffectType.VIEW_AXES);
                menuMultiplesOfPi.Text = btnMultiplesOfPi.ToolTipText = lp.Name(EffectType.MULTIPLES_OF_PI);
                menuViewLegend.Text = btnViewLegend.ToolTipText = lp.Name(EffectType.VIEW_LEGEND);
                menuViewDerivative.Text = btnViewDerivative.ToolTipText = lp.Name(EffectType.VIEW_DERIVATIVE);
                menuDefaultValues.Text = lp.Name(EffectType.DEFAULT_VALUES);
                menuZoomIn.Text = btnZoomIn.ToolTipText = lp.Name(EffectType.ZOOM_IN_XY);
                menuZoomOut.Text = btnZoomOut.ToolTipText = lp.Name(EffectType.ZOOM_OUT_XY);
                menuZoomInX.Text = btnZoomInX.ToolTipText = lp.Name(EffectType.ZOOM_IN_X);
                menuZoomOutX.Text = btnZoomOutX.ToolTipText = lp.Name(EffectType.ZOOM_OUT_X);
                menuZoomInY.Text = btnZoomInY.ToolTipText = lp.Name(EffectType.ZOOM_IN_Y);
                menuZoomOutY.Text = btnZoomOutY.ToolTipText = lp.Name(EffectType.ZOOM_OUT_Y);

                menuFunctions.Text = lp.MenuName(EffectType.FUNCTIONS);
                menuFunctionsClearList.Text = btnClearList.ToolTipText = lp.Name(EffectType.CLEAR_LIST);
                menuRemove.Text = btnRemove.ToolTipText = lp.MenuName(EffectType.REMOVE);
                menuCheckAll.Text = btnCheckAll.ToolTipText = lp.Name(EffectType.CHECK_ALL);
                menuUncheckAll.Text = btnUncheckAll.ToolTipText = lp.Name(EffectType.UNCHECK_ALL);
                menuExamples.Text = btnExamples.ToolTipText = lp.Name(EffectType.FUNCTION_EXAMPLES);

                // menuHelp and menuHelpHelp share one caption.
                menuHelp.Text = menuHelpHelp.Text = lp.MenuName(EffectType.HELP);

                menuLanguage.Text = lp.MenuName(EffectType.LANGUAGE);
                // Each language has two menu items, for example menuEnglish and menuEnglish2, and
                // both get the same caption.
                menuEnglish.Text = menuEnglish2.Text = lp.MenuName(EffectType.ENGLISH_LANGUAGE);
                menuGerman.Text = menuGerman2.Text = lp.MenuName(EffectType.GERMAN_LANGUAGE);
                menuFrench.Text = menuFrench2.Text = lp.MenuName(EffectType.FRENCH_LANGUAGE);
                menuSpanish.Text = menuSpanish2.Text = lp.MenuName(EffectType.SPANISH_LANGUAGE);
                menuItalian.Text = menuItalian2.Text = lp.MenuName(EffectType.ITALIAN_LANGUAGE);
                menuPortuguese.Text = menuPortuguese2.Text = lp.MenuName(EffectType.PORTUGUESE_LANGUAGE);
                menuDutch.Text = menuDutch2.Text = lp.MenuName(EffectType.DUTCH_LANGUAGE);
                menuAbout.Text = lp.MenuName(EffectType.ABOUT_US);

                btnLanguage.ToolTipText = lp.Name(EffectType.LANGUAGE);
                btnHelp.ToolTipText = lp.Name(EffectType.HELP);


                chkMaintainAspectRatio.Text = lp.Text(LanguageItem.MAINTAIN_ASPECT_RATIO);
                lblLineWidth.Text = lp.Text(LanguageItem.LINE_WIDTH);
                lblBackground.Text = lp.Text(LanguageItem.BACK_GROUND);
                lblXYAxes.Text = lp.Text(LanguageItem.X_Y_AXES);
                lblGrid.Text = lp.Text(LanguageItem.GRID);
                chkDashes.Text = lp.Text(LanguageItem.DASHES);
                lblFont.Text = lp.Text(LanguageItem.COORDINATES_FONT);
                lblGraphColors.Text = lp.Text(LanguageItem.GRAPH_COLORS);
                commentPanel.Text = lp.Text(LanguageItem.COMMENT_TIPS);
            }
            catch (Exception ex)
            {
                // Reports the error with the shared staticVariables and then lets execution
                // continue to the cursor reset.
                MyMsgBox.ErrorBox(this, ex, staticVariables);
            }
            // Runs after both success and a caught exception, so the wait cursor does not stay on;
            // the early return above exits before the cursor is ever changed.
            Cursor = Cursors.Default;
        }

        #region menuDockLeft_Click
        /// <summary>
        /// Docking panelLeft on the left here, or on the right in the next handler, moves it to
        /// that side of the form whatever its name says.
        /// </summary>
        private void menuDockLeft_Click(object sender, EventArgs e)
        {
            panelLeft.Dock = DockStyle.Left;
        }
        #endregion
        #region menuDockRight_Click
        private void menuDockRight_Click(object sender, EventArgs e)
        {
            panelLeft.Dock = DockStyle.Right;
        }

        #endregion
    }

}
