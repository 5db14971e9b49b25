/*
 * Places a single gold line a fixed distance ahead of the hero and moves it farther each time the
 * hero crosses it. Each crossing pays out coins that fly to the on-screen coin counter.
 * ToStartState must run before Enable or Disable, because it is what creates the line. Start
 * converts the UI counter's screen position into a camera-parented target point, which the
 * MovingTargetableBehaviour coins then move toward.
 */
using UnityEngine;

public class GoldLinesController : MonoBehaviour 
{
	[SerializeField]
	private GameObject prefab;

	[SerializeField]
	private Transform heroTransform;

	[SerializeField]
	private GameObject coinMovingTargetablePrefab;

	public static GoldLinesController Instance { get; private set; }

	private GoldLineBehaviour line;

	[SerializeField]
	private RectTransform targetForCoinsUI;

	private Transform targetForMovingTargetableCoins;
	// Use this for initialization

	private void Awake()
	{
		if (Instance != null)
		{
			throw new System.Exception();
		}
		Instance = this;
	}

	void Start () 
	{
		targetForMovingTargetableCoins = new GameObject("TargetForMovingTargetableCoins").transform;
		targetForMovingTargetableCoins.SetParent(Camera.main.transform);
		// Parented to the camera, the target keeps its screen spot as the camera moves. The depth
		// is the camera's distance to world z 0 when the camera is not rotated.
		targetForMovingTargetableCoins.position = Camera.main.ScreenToWorldPoint(new Vector3(targetForCoinsUI.position.x, targetForCoinsUI.position.y, -Camera.main.transform.position.z));
	}

	public void Disable()
	{
		line.gameObject.SetActive(false);
	}

	public void Enable()
	{
		line.gameObject.SetActive(true);
	}

	public void ToStartState(Vector3 startHeroPos)
	{
		float firstLevel = 100;
		Vector3 pos = getInitLinePos(startHeroPos, firstLevel);
		// The line is created once and reused; later starts move it back, drop old listeners and
		// reactivate it.
		if (line == null)
		{
			line = CreateLine(pos);
			line.SetHeroTransform(heroTransform);
		}
		else
		{
			line.transform.position = pos;
			line.ClearHeroIntersectListeners();
			line.gameObject.SetActive(true);
		}

		line.Level = firstLevel;
		line.CoinsPerIntersect = 1;
		line.AddHeroIntersectListener(
			() => 
			{
				var prevLevel = line.Level;
				// Each crossing adds 100 × 1.1^n meters, where n is the number of coins paid this
				// time. Example: the first crossing gives 100 + 110 = 210 meters, and the next
				// gives 210 + 121 = 331.
				var lvl = line.Level + firstLevel * Mathf.Pow(1.1f, line.CoinsPerIntersect);
				line.Level = lvl;
				// The line moves by only the added distance, converted from meters to scene units.
				line.gameObject.transform.position += GameGlobalParams.MetersToUnits(lvl - prevLevel) * Vector3.right;
				for (int i = 0; i < line.CoinsPerIntersect; i++)
				{
					var coin = Instantiate(coinMovingTargetablePrefab).GetComponent<MovingTargetableBehaviour>();
					// Gives the coin the same camera parent as the target, so the local-space
					// interpolation in MovingTargetableBehaviour lines up; Init sets its world
					// position afterwards.
					coin.transform.SetParent(Camera.main.transform, false);
					// Coins leave 0.33 s apart, and each coin's sound is delayed by the same
					// amount.
					SoundManager.Instance.DelayedCoinSoundPlay(i * 0.33f);
					coin.Init
					(
						pos : heroTransform.position,
						target : targetForMovingTargetableCoins,
						speed : 9f,
						onArrival : (GameObject coin_go) => 
						{
							GameStates.Instance.AddSessionCoins(1);
							Destroy(coin_go);	
						},
						delay : i * 0.33f
					);
				}
				// Each crossing pays one more coin than the one before.
				line.CoinsPerIntersect++;
			}
		);
	}

	private Vector3 getInitLinePos(Vector3 startHeroPos, float meters)
	{
		return startHeroPos + (meters / GameGlobalParams.MetersPerUnit) * Vector3.right;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	private GoldLineBehaviour CreateLine(Vector3 pos)
	{
		GameObject lineObject = Instantiate(prefab, pos, transform.rotation);
		lineObject.transform.SetParent(transform, true);
		return lineObject.GetComponent<GoldLineBehaviour>();
	}
}
