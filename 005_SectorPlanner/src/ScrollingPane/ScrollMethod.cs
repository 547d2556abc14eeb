namespace ScrollingPane
{
	/// <summary>
	/// Summary description for ScrollMethod.
	/// </summary>
	public enum ScrollMethod{
        /// <summary>
        /// Up, Down, Left and Right give a direction of travel, while Appear and the fades show
        /// content in place.
        /// </summary>
        Appear,
        Up,
        Down,
        Left,
        Right,
        FadeIn,
        FadeOut
    }

    /// <summary>
    /// An event that tells listeners that all scrolling has finished.
    /// </summary>
    public delegate void ScrollFinishedEvent();
}
