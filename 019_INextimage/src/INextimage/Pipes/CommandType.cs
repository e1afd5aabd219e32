namespace INextimage.Pipes {
    /// <summary>
    /// Values are sent by name, so renaming a member breaks the peer while reordering does not.
    /// </summary>
    public enum CommandType {
        Unknown,
        RemoteGetInfo,
        RemoteSetTask,
        RemoteSetPreset,
        RemoteSetFavoritePreset,
        RemoteSetBatchMode,
        RemoteSetPreviewMode,
        RemoteSetSetMode,
        RemoteScan,
        RemotePrint,
        RemoteCancel,
        RemoteDelete,
        RemoteDeleteSet,
        RemoteRescan,
        RemoteMessageClicked
    }

    /// <summary>
    /// Payload for RemoteSetFavoritePreset, sent as JSON in Data.
    /// </summary>
    public struct FavoritePresetOptions {
        public enum OperationType {
            Add,
            Remove
        };

        public OperationType Operation;
        public string Preset;
    }
}
