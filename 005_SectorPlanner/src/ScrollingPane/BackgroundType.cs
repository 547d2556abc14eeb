namespace ScrollingPane{
	/// <summary>
	/// Summary description for BackgroundType.
	/// </summary>
	public enum BackgroundType{
        /// <summary>
        /// Selects how the pane background is filled: gradient, single colour or image.
        /// </summary>
        Gradient,
        SolidColour,
        Image
    }
}
