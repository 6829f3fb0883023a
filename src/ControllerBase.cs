using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Summary description for ControllerBase.
    /// </summary>
    public class ControllerBase : IDisposable
    {
        /// <summary>
        /// Public field shared by subclasses. Dispose sets it to null, so handlers must not run
        /// after disposal.
        /// </summary>
        public PaneBaseControl _pane;
        private DateTime _SliderCancelTime;
        /// <summary>
        /// ControllerBase
        /// </summary>
        [StrongNameIdentityPermissionAttribute(SecurityAction.Demand, PublicKey = "00240000048000009400000006020000002400005253413100040000010001006F1F6A263BACCEBA23AA9400DDE9354FE7779BF2CB7B79813971BCD9A66FB23692ACA9BC3786937DBF9FAC296E6C407C4EB3B71DFD8703A10311512639EF1A18B557EC1D8E2984EDA208E4C0D41B8D779552CB4795B0958EDECE2F0969A297CA6DCEA5D1A3DB09FB9CCB0D044BBDA1654CCFFDEBF8EF5A0E0DDB57885F4394C0")]
        public ControllerBase()
        {
        }
        #region Set-up Functions
        /// <summary>
        /// HookUpEvents
        /// </summary>
        public virtual void HookUpEvents()
        {
        }
        
        /// <summary>
        /// SetUpApplicationMenu
        /// </summary>
        public virtual void SetUpApplicationMenu(MenuController menuController)
        {
        }
        
        /// <summary>
        /// SetUpDialogs
        /// </summary>
        public virtual void SetUpDialogs(MenuController menuController)
        {
        }
        #endregion
        #region Event Functions
        /// <summary>
        /// PaneCloseDialog
        /// </summary>
        protected virtual void PaneCloseDialog(Object sender, MultiChangedEventArgs e)
        {
            PaneCloseDialog();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// PaneCloseDialog
        /// </summary>
        protected virtual void PaneCloseDialog()
        {
            _pane.CloseDialog();
        }
        /// <summary>
        /// PaneCloseDialog
        /// </summary>
		protected virtual void PaneCloseDialog(bool b)
		{
			_pane.CloseDialog(b);
		}
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose() calls this method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            _pane = null;
        }
        #endregion

        /// <summary>
        /// For use in sub classes. Will start a slider that will continue updating until 'CancelSlider' is called.
        /// </summary>
        protected void StartSlider()
        {
            // A cancel time one year ahead keeps every slider update active until CancelSlider is
            // called.
            _SliderCancelTime = DateTime.Now.AddYears(1);
        }

        /// <summary>
        /// For use in sub classes. This will stop all pending slider updates calls that were made from StartSlider.
        /// </summary>
        protected void CancelSlider()
        {
            _SliderCancelTime = DateTime.Now;
        }

        /// <summary>
        /// An update is active only when its timestamp is earlier than the last cancel time, so
        /// events raised before CancelSlider still pass.
        /// </summary>
        protected bool SliderStillActive(ValueChangedEventArgs e)
        {
            return e.TimeStamp < _SliderCancelTime;
        }

        /// <summary>
        /// A non-zero value wins. A null or zero value falls back to a leading number in the button
        /// text, so "-2,5 dB" gives the match "-2,5".
        /// </summary>
        protected void InitSlider(MultiButton btn, object value)
        {
            float sliderValue;
            if (value != null)
            {
                sliderValue = Convert.ToSingle(value);
                if (sliderValue != 0)
                {
                    btn.SliderValue = sliderValue;
                    return;
                }
            }
            string txt = btn.AdditionalButtonText;
            Match match = new Regex(@"^\-?\d+([\.\,]\d+)?").Match(txt);
            if (match.Success)
            {
                // A comma or a point is read as the decimal separator, whatever the culture.
                sliderValue = Convert.ToSingle(match.Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                btn.SliderValue = sliderValue;
            }
        }
    }
}
