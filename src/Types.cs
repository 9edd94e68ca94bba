namespace RdClient
{
    /// <summary>
    /// The protocol a connection opens with.
    /// </summary>
    internal enum DefaultType
    {
        Unknown,
        Auto,
        RDP,
        HyperV,
        VNC
    }

    /// <summary>
    /// How a desktop pad is shown; the Editor casts its combo index to it.
    /// </summary>
    internal enum WindowMode
    {
        Embedded,
        Maximized,
        Fullscreen
    }

    /// <summary>
    /// Where remote audio plays; the Editor casts its combo index to it.
    /// </summary>
    internal enum AudioMode
    {
        PlayOnClient,
        PlayOnServer,
        DoNotPlay
    }

    internal enum EditMode
    {
        Add,
        Copy,
        Edit
    }

    internal enum ConnectionState
    {
        Ready,
        Connecting,
        Connected,
        Disconnected
    }

    internal enum MessageLevel
    {
        Information,
        Warning,
        Error
    }

    internal enum NodeType
    {
        Root,
        Folder,
        Desktop
    }

    /// <summary>
    /// Hyper-V's RequestStateChange values.
    /// </summary>
    internal enum RequestedState : uint
    {
        Running = 2,
        Stopping = 4,
        Saved = 6,
        FastSaved = 32779
    }

    /// <summary>
    /// Hyper-V's EnabledState values.
    /// </summary>
    internal enum EnabledState : ushort
    {
        Unknown = 0,
        Enabled = 2,
        Disabled = 3
    }

    internal enum RequestCheckpointOperation
    {
        CreateSnapshot,
        ApplySnapshot,
        DeleteSnapshot
    }

    internal delegate void StatusUpdateHandler(StatusUpdateArgs e);

    internal delegate void PropertiesUpdateHandler(object sender, PropertiesUpdateArgs e);

    internal delegate void ChangeLanguageHandler();

    internal delegate void ConnectionStateUpdateHandler(RdTreeView.RdNode node, ConnectionState state);
}
