namespace WELNEVEL.OSOSPlugin.Model
{
    /// <summary>
    /// Tells whether the edited geometry's changes have been saved or are still pending.
    /// </summary>
    public enum StatusEditorGeometry
    {
        /// <summary>
        /// Change has been saved.
        /// </summary>
        Saved,

        /// <summary>
        /// The modification has not been saved.
        /// </summary>
        Unsaved
    }
}
