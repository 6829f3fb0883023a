/*
 * Pane shown in place of an unavailable application; it holds notice lines, marks itself
 * unavailable, and logs the notices as a warning when processing begins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Applications.Common
{
	public sealed class AppNotAvailableForm : PaneBaseControl
	{
		#region Private & Protected
        private Label lblMessage;
        #endregion

        #region Constructors
        public AppNotAvailableForm(string[] notices) 
        {
            Notices = notices;
            Available = false;
        }

		#endregion

		#region Over-ridden Methods
        public override void BeginProcessing()
        {
            base.BeginProcessing();

            // A set sub-sub type replaces the constructor's notices with its '|'-separated parts,
            // e.g. "A||B" gives three lines with an empty middle one.
            if (null != PaneSubSubType)
            {
                Notices = PaneSubSubType.Split('|');
            }
            TraceLogFilter.Default.WriteLine(
                System.Diagnostics.TraceLevel.Warning,
                "## App not available: {0}", string.Join("|", Notices));
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlPane.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPane
            // 
            this.pnlPane.Controls.Add(this.lblMessage);
            this.pnlPane.Controls.SetChildIndex(this.lblMessage, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderRight, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderTop, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderBottom, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderLeft, 0);
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(168, 208);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(125, 13);
            this.lblMessage.TabIndex = 11;
            this.lblMessage.Text = Torrimex.Toolkit.LanguageTranslation.LT.Get("Application Not Available");
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AppNotAvailableForm
            // 
            this.Name = "AppNotAvailableForm";
            this._HelpProvider.SetShowHelp(this, false);
            this.pnlPane.ResumeLayout(false);
            this.pnlPane.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
	}
}
