/// <summary>
/// Names the two in-app purchase kinds, ExtraLifes10 and NoAds, which take values 0 and 1.
/// </summary>
public enum PurchaseType {
  ExtraLifes10,
  NoAds
}
