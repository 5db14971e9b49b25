/*
 * Spawns rockets on a circle of radius 10 around the target, configures each one's RocketBehavior,
 * parents it to this object, records it in rocketList and has RocketRender rebuild its markers
 * after each change. Initialize starts three endless coroutines that each spawn one homing rocket
 * on their own interval. Clear stops them, destroys every child rocket and resets the homing
 * count. massiveNonHomingSpawn instead fires a parallel line of 13 rockets. The remaining public
 * methods instantiate explosion, death-effect and dead-rocket prefabs, and look up the first
 * rocket whose screen position falls inside a rect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketSpawner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a second instance throws there.
    /// </summary>
    public static RocketSpawner Instance { get; private set; }
    public GameObject prefab;
    public GameObject target;
    public GameStates statesController;
    public RocketRender render;
    public GameObject explosion;
    /// <summary>
    /// Both spawn methods add to this list and Clear removes from it; RocketRender skips entries
    /// that evaluate false.
    /// </summary>
    public List<GameObject> rocketList;
    #region deadrocket    
    [SerializeField]
    private GameObject deadRocketPrefab;
    [SerializeField]
    private GameObject deathEffectPrefab;
    #endregion
    /// <summary>
    /// Counts homing spawns since the last Initialize or Clear; randomSpawn uses it to pick the
    /// rocket speed.
    /// </summary>
    private int rocketsCount = 0;
    private float spawnRadius = 10f;


    void Awake()
    {
        if (Instance != null)
        {
            throw new System.Exception();
        }
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Non-homing volley: NormalBeh is false, and each rocket is handed DelayedDetonate(2.3f).
    /// </summary>
    private void massiveNonHomingSpawn()
    {
        if (!DebuggingState.RocketsEnabled)
        {
            return;
        }
        int count = 13;
        float angle = Random.value * 360f;
        Vector3 targetPos = Vector3.zero;
        GameObject prevObj = null;
        // For count 13, i runs from -6 up to 6, which gives 13 rockets.
        for (int i = -(int)(0.5f * count); i < count - (int)(0.5f * count); i++)
        {
            GameObject obj = Instantiate(prefab);
            if (prevObj != null)
            {
                // Offsets are always taken from the first rocket (prevObj is assigned once), i *
                // 1.35 units along its right axis; for example i = 2 gives 2.7 units.
                obj.transform.position = prevObj.transform.position + prevObj.transform.right * i * 1.35f;
            }
            else
            {
                obj.transform.position = target.transform.position + new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * spawnRadius;
                prevObj = obj;
            }
            obj.transform.parent = transform;
            RocketBehavior beh = obj.GetComponent<RocketBehavior>();
            beh.ship = target.GetComponent<ShipMoving>();
            beh.statesController = statesController;
            beh.NormalBeh = false;
            beh.DelayedDetonate(2.3f);
            // The direction is computed only from the first rocket, so the whole volley shares one
            // heading and flies in parallel.
            if (targetPos == Vector3.zero)
            {
                targetPos = (target.transform.position - obj.transform.position).normalized;
            }
            // Vector3.Angle is unsigned (0-180), so the branch picks the rotation side. A target
            // straight to the right gives angle 90 and z = 270, which turns up toward right.
            if (targetPos.x < 0)
            {
                obj.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(targetPos, Vector3.up));
            }
            else
            {
                obj.transform.eulerAngles = new Vector3(0, 0, 360f - Vector3.Angle(targetPos, Vector3.up));
            }
            rocketList.Add(obj);
        }
        render.UpdateAlerts();
    }
    private void randomSpawn(GameObject pref)
    {
        if (!DebuggingState.RocketsEnabled)
        {
            return;
        }
        float angle = Random.value * 360f;
        Vector3 shipUp = target.GetComponent<ShipMoving>().GetForwardVector();
        Vector3 rocketOnCircle = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
        // Points with x > 0 are flipped, which keeps spawns on the left half of the circle (or
        // straight above or below).
        if (Vector3.Dot(rocketOnCircle, Vector3.right) >= 0)
        {
            rocketOnCircle *= -1;
        }
        GameObject obj = Instantiate(prefab, target.transform.position + rocketOnCircle * spawnRadius, Quaternion.identity);
        obj.transform.parent = transform;
        obj.GetComponent<RocketBehavior>().ship = target.GetComponent<ShipMoving>();
        obj.GetComponent<RocketBehavior>().statesController = statesController;
        obj.GetComponent<RocketBehavior>().NormalBeh = true;
        // The check comes before the increment, so the first 11 homing rockets (count 0-10) get
        // 85% hero speed blended with 15% rocket speed; from the 12th on they get
        // DefaultRocketSpeed.
        obj.GetComponent<RocketBehavior>().Init(rocketsCount > 10 ? GameGlobalParams.DefaultRocketSpeed : GameGlobalParams.DefaultHeroSpeed * 0.85f + GameGlobalParams.DefaultRocketSpeed * 0.15f);
        Vector3 target_ = (target.transform.position - obj.transform.position).normalized;
        if (target_.x < 0)
        {
            obj.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(target_, Vector3.up));
        }
        else
        {
            obj.transform.eulerAngles = new Vector3(0, 0, 360f - Vector3.Angle(target_, Vector3.up));
        }
        rocketList.Add(obj);
        rocketsCount++;
        render.UpdateAlerts();
    }
    private void setIntervalNormalRocketsSpawn()
    {
        // The three loops run independently, so their rates add; at t = 21 s the 3 s and 7 s loops
        // both fire.
        StartCoroutine(setIntervalNormalRocketsSpawn_(3));
        StartCoroutine(setIntervalNormalRocketsSpawn_(7));
        StartCoroutine(setIntervalNormalRocketsSpawn_(11));
    }
    private IEnumerator setIntervalNormalRocketsSpawn_(float time)
    {
        // Ends only through StopAllCoroutines in Clear.
        while (true)
        {
            yield return new WaitForSeconds(time);
            randomSpawn(prefab);
        }
    }
    private IEnumerator setIntervalNonHomingSpawn_(float time)
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            massiveNonHomingSpawn();
        }
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so walking the children while destroying them
    /// is fine. Explosions and effects are not parented here and are left alone.
    /// </summary>
    public void Clear()
    {
        StopAllCoroutines();
        foreach (Transform item in transform)
        {
            rocketList.Remove(item.gameObject);
            Destroy(item.gameObject);
        }
        render.UpdateAlerts();
        rocketsCount = 0;
    }
    /// <summary>
    /// Each call adds three more spawn loops, so Clear must come between calls to keep the rate
    /// unchanged.
    /// </summary>
    public void Initialize()
    {
        setIntervalNormalRocketsSpawn();
        rocketsCount = 0;
    }

    /// <summary>
    /// The explosion is not parented to the spawner, so Clear does not remove it.
    /// </summary>
    public GameObject DrawExplosion(Vector3 pos)
    {
        GameObject expl = Instantiate(explosion);
        expl.transform.position = pos;
        return expl;
    }

    public GameObject SpawnDeathEffect(Vector3 pos)
    {
        // Uses the spawner's own rotation, not the caller's.
        return Instantiate(deathEffectPrefab, pos, transform.rotation);
    }

    #region nullable deadrocket
    public DeadRocketBehaviour SpawnDeadRocket(Vector3 pos, Quaternion rot)
    {
        return Instantiate(deadRocketPrefab, pos, rot).GetComponent<DeadRocketBehaviour>();
    }
    #endregion

    #region Extra
    /// <summary>
    /// Returns the screen position of the first rocket, in list order, that lies inside rect, or
    /// null when none does.
    /// </summary>
    public Vector3? GetRocketPosInScreenRect(Rect rect)
    {
        for (int i = 0; i < rocketList.Count; i++)
        {
            Vector3 rocketPosInScreen = Camera.main.WorldToScreenPoint(rocketList[i].transform.position);
            if (MyUtils.PointIsInRect2D(rocketPosInScreen, rect))
            {
                return rocketPosInScreen;
            }
        }
        return null;
    }
    #endregion

}
