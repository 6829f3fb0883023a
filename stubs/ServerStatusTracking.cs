// Stand-in for the maker's node-status service (Torrimex.Navsuite.ServerStatusTracking): the
// master node and the media server come from the executable's appSettings, the last master
// status is whatever was recorded here, and no other machine is asked.
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.ServerStatusTracking
{
    public interface IPaneContentManager
    {
    }

    public class NodeConfigHelper
    {
        public static readonly NodeConfigHelper Instance = new NodeConfigHelper();

        private string _MasterNode = ConfigurationManager.AppSettings["MasterNode"];

        /// <summary>
        /// Read from appSettings; a caller may set it afterwards.
        /// </summary>
        public string MasterNode
        {
            get { return _MasterNode; }
            set { _MasterNode = value; }
        }

        public bool IsMaster
        {
            get { return string.Equals(MasterNode, Environment.MachineName, StringComparison.OrdinalIgnoreCase); }
        }
    }

    public class MediaServerAvailabilityHandler
    {
        public static readonly MediaServerAvailabilityHandler Instance = new MediaServerAvailabilityHandler();

        public string MediaServer
        {
            get { return ConfigurationManager.AppSettings["MediaServer"]; }
        }
    }

    public class MasterStatusChangedEventArgs : EventArgs
    {
        public MasterStatusChangedEventArgs(string masterNode, bool masterAnswers)
        {
            MasterNode = masterNode;
            MasterAnswers = masterAnswers;
        }

        public string MasterNode { get; private set; }
        public bool MasterAnswers { get; private set; }
    }

    public class NodeStatusRegister
    {
        public static readonly NodeStatusRegister Instance = new NodeStatusRegister();

        /// <summary>
        /// The last master status reported; null until one is recorded.
        /// </summary>
        public MasterStatusChangedEventArgs LastMasterStatusChangedEventArgs { get; set; }
    }

    public static class MasterStatusDialog
    {
        /// <summary>
        /// Opens the master status window without blocking, owned by the owner when it is a window.
        /// </summary>
        public static void ShowMasterStatusDialog(MasterStatusChangedEventArgs status, IPaneContentManager owner)
        {
            Label lblStatus = new Label();
            lblStatus.Dock = DockStyle.Fill;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            lblStatus.Text = status == null
                ? LT.Get("No master status has been received")
                : string.Format(LT.Get("MASTER IS {0}"), status.MasterNode) + Environment.NewLine
                  + LT.Get(status.MasterAnswers ? "Master is answering" : "Master is not answering");
            Form dialog = new Form();
            dialog.Text = LT.Get("Master Status");
            dialog.ClientSize = new Size(320, 120);
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.Controls.Add(lblStatus);
            dialog.Show(owner as Form);
        }
    }
}
