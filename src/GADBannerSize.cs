/// <summary>
/// Values start at 1, so default(GADBannerSize) is 0 and names no size.
/// </summary>
public enum GADBannerSize {
  /**
	 * Mobile Marketing Association (MMA) banner ad size (320x50 density-independent
	 * pixels).
	 */
  BANNER = 1,
  /**
     * Smart banner ad size. The width is set to fill all available space.
     */
  SMART_BANNER = 2,
  FULL_BANNER = 3, //Full Banner Image 
  LEADERBOARD = 4, //Banner Leaderboard 
  /**
	 * IAB medium rectangle ad format (300x250 density-independent pixels).
	 */
  MEDIUM_RECTANGLE = 5,
}
