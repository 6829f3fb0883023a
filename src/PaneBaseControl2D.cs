/*
 * Pane that, when no dialog is open, sets focus handling to a 2D policy over the pane panel and
 * the application menu; while dialogs are open it keeps the base behaviour.
 */
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;

using Torrimex.Toolkit.BaseClasses;

namespace Torrimex.Navsuite.Applications.Common
{
    public class PaneBaseControl2D : PaneBaseControl
    {
        #region Methods
        protected override void SetFocusableControls()
        {
            if (HasOpenDialogs)
            {
                base.SetFocusableControls();
            }
            else
            {
                // The policy is set before the focusable controls are registered, and the menu's
                // focus is initialised last.
                _PaneFocusManager.SetPolicy(new FocusPolicy2D(1, 3000));

                _PaneFocusManager.SetFocusableControls(true,
                    pnlPane,
                    _ApplicationMenu);

                _ApplicationMenu.InitFocus();
            }
        }
        #endregion
    }
}
