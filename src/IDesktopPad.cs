using WeifenLuo.WinFormsUI.Docking;

namespace RdClient
{
    /// <summary>
    /// A docked pad that shows one remote desktop session
    /// </summary>
    internal interface IDesktopPad
    {
        event StatusUpdateHandler StatusUpdate;

        event ConnectionStateUpdateHandler ConnectionStateUpdate;

        string TabText { get; set; }

        void Show();

        void Show(DockPanel dockPanel);

        void Connect();

        void Disconnect();

        void SendCtrlAltDel();

        void TakeScreenshot();

        void Close();
    }
}
