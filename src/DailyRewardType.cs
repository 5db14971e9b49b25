/// <summary>
/// Names the daily reward kinds; members take integer values from 0 in declaration order.
/// </summary>
public enum DailyRewardType {
  ExtraLife,
  Cylinder,
  DefaultShip,
  Coins
}
