/// <summary>
/// Names the ad kinds the game handles: banner, rewarded and interstitial.
/// </summary>
public enum AdType {
  Banner,
  Rewarded,
  Interstitial
}
