using UnityEngine;

//namespaces are not required for such class
public static class GameGlobalParams {
		
	//check this asset to force the project to use this parameters
	public static readonly float OxygenDefaultValue = 20.0f + 0.0f; //monkey protection
	public static readonly float CoinDefaultSpeed = 4f + 0;
    public static readonly float DefaultHeroSpeed = 3.8f + 0;
    public static readonly float OxygenFromBubble = 20.0f + 0.0f; //monkey protection
    public static readonly int CoinsPerCylinder = 50 + 0;
    public static readonly int CoinsPerCylindersBigPack = 250 + 0;
    public static readonly int CylindersInBigPack = 10 + 0;
	//can be made not readonly
	public static readonly int OxygenFromCylinder = 20 + 0;
	public static float DefaultRocketSpeed = 4f;
    public static float DefaultRocketTurnSpeed = 95f;

    public static readonly float BubblesSpawnTimespan = 8f + 0;
    public static readonly float DefaultHeroTurnSpeed = 336.0f + 0.0f; //monkey protection
    public static readonly float MetersPerUnit = 4f + 0;

	public static float MetersToUnits(float meters) {
		return meters / MetersPerUnit;
	}

	public static float UnitsToMeters(float units) {
		return units * MetersPerUnit;
	}

}
