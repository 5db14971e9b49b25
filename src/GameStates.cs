/*
 * Runs the game session and switches between the main menu, game, pause, results and shop screens.
 * startGame builds a fresh GameSessionVariables and resets spawners, timer and controllers with
 * the camera and sound following the ship; while a session is active, Update tracks the furthest
 * distance, drains oxygen, spawns coins and bubbles, and on empty oxygen spends a stored cylinder
 * or calls defeat. defeat saves the best distance, banks session coins and fills GameResultsUI;
 * Revive resumes the same session. Screens cross-fade through setUI, and other components reach
 * the single Instance.
 */
using Firebase;
using Firebase.Database;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-run state, replaced by startGame and kept through Revive; Distance is measured in units from
/// ShipStartX, the ship's x when the run began.
/// </summary>
public class GameSessionVariables {
    public float Distance;
    public float OxygenLevel;
    public readonly float ShipStartX;
    public bool CylinderActivated;
    public bool ReviveCompleted;
    public int Coins;
    public int BubblesPickedUpCount;

    public GameSessionVariables(float shipStartX) {
        Distance = 0;
        Coins = 0;
        CylinderActivated = false;
        ReviveCompleted = false;
        OxygenLevel = GameGlobalParams.OxygenDefaultValue;
        ShipStartX = shipStartX;
        BubblesPickedUpCount = 0;
    }
}

public class GameStates : MonoBehaviour {   
    
    [Header("Main UI:")]        
    [Space(10)]
    public GameObject MainMenu;
    public GameObject GameUI;
    public GameObject PauseMenu;
    public GameObject GameResults;  
    [SerializeField]
    private GameObject ShopUI;
    [SerializeField]
    private UIGameScreen gameScreen;
    [Space(20)]
    [SerializeField]
    private Text DistanceTextLabel;
    [SerializeField]
    private Text CoinsSessionTextLabel;
    [SerializeField]
    private OxygenLevelRenderer oxygenLevelRenderer;
    [SerializeField]
    private Button CloseShopButton;
    [SerializeField]
    private List<Button> ShopButtons;

    [Space(20)]
    public GameObject RocketsSpawner;
    [Space(20)]
    public GameObject Ship;

    [Space(20)]
    public GameObject Camera;
    [Space(20)]
    public PowerupsController PowerupsControl;    
    [Space(20)]
    public PointsController PointsControl;       
    [Space(20)]
    public SoundManager soundManager;
    [Space(20)]
    public Stick stick;

    /// <summary>
    /// Set in Awake, where a second GameStates throws, so only one can register.
    /// </summary>
    public static GameStates Instance { get; private set; }
        
    [Space(20)]
    [Space(20)]
    [Space(20)]
    private GameResultsUI gameResultsUI;    
    private GameObject currentUI;

    
    private Timer timer;
    private GameSessionVariables gameSessionVariables;
    private bool activeSession;
    [SerializeField]
    private BestScoreLineController bestScoreLineController;
    private CoinsSpawner coinsSpawner;
    private BubblesSpawner bubblesSpawner;

    private float bestScore;

    private TutorialController tutorialController;
    private bool bestScoreReached;

    public bool SessionIsActive => activeSession;

    public float DistanceFromStart => gameSessionVariables.Distance;

    /// <summary>
    /// Oxygen is capped at OxygenDefaultValue: level 15 plus 20 is not below 20, so the level
    /// becomes 20, while 5 plus 10 keeps 15. Only calls with fromBubble count toward the bubble
    /// total reported at session end.
    /// </summary>
    public void AddOxygen(float value, bool fromBubble = true) {
        if (fromBubble) {
            gameSessionVariables.BubblesPickedUpCount++;
        }
        if (gameSessionVariables.OxygenLevel + value < GameGlobalParams.OxygenDefaultValue) {
            gameSessionVariables.OxygenLevel += value;
        }
        else {
            gameSessionVariables.OxygenLevel = GameGlobalParams.OxygenDefaultValue;
        }
    }

    /// <summary>
    /// Session coins stay separate from the saved total until defeat adds them.
    /// </summary>
    public void AddSessionCoins(int value) {
        gameSessionVariables.Coins += value;
        CoinsSessionTextLabel.text = gameSessionVariables.Coins.ToString();
    }

    void Awake () {       
        MyPlayerPrefs.TrySetUserFirstTimeOpenDate();
        if (Instance != null) {
            throw new System.Exception();
        }
        Instance = this;
    }

    /// <summary>
    /// All screens are hidden first; because currentUI is still null, the final setUI shows the
    /// main menu at once without a cross-fade.
    /// </summary>
    void Start() {
        ShopButtons.ForEach((button) => {
            button.onClick.AddListener(() => {                
                AnalyticsController.Instance.OnStoreOpen();
                setUI(ShopUI);
            });
        });
        CloseShopButton.onClick.AddListener(() => {
            setUI(MainMenu);
        });
        
        this.timer = this.GetComponent<Timer>();
        this.gameResultsUI = this.GameResults.GetComponent<GameResultsUI>();
        this.MainMenu.SetActive(false);
        this.GameUI.SetActive(false);
        this.PauseMenu.SetActive(false);
        this.GameResults.SetActive(false);
        this.ShopUI.SetActive(false);
        this.gameResultsUI.Init();
        this.setUI(MainMenu);
        AnalyticsController.Instance.CheckRetention();
    }
        
    void Update () {
        if(this.activeSession) {
            // Taking the max means moving back to the left never lowers Distance. Example: start x
            // 10 and ship x 35 give 25 units, which with MetersPerUnit 4 is 100 meters.
            gameSessionVariables.Distance = Mathf.Max((Ship.transform.position.x - gameSessionVariables.ShipStartX), gameSessionVariables.Distance);
            var distInMeters = gameSessionVariables.Distance * GameGlobalParams.MetersPerUnit;
            // bestScoreReached latches, so the line is removed and the effect started once per
            // run; startGame clears it and Revive leaves it set.
            if (distInMeters > bestScore && !bestScoreReached) {
                this.bestScoreLineController.DeactivateLine();
                gameScreen.StartBestScoreEffect();
                bestScoreReached = true;
            }

            var totalTime = timer.GetSessionTime();
            // Oxygen falls by one per second of scaled frame time, so the default 20 lasts about
            // 20 seconds without pickups.
            gameSessionVariables.OxygenLevel -= Time.deltaTime;
            coinsSpawner.TryToSpawn(totalTime);
            bubblesSpawner.TryToSpawn(totalTime);
            oxygenLevelRenderer.RenderLevel(gameSessionVariables.OxygenLevel);
            DistanceTextLabel.text = Mathf.RoundToInt(distInMeters).ToString("n0");
            if (gameSessionVariables.OxygenLevel <= 0) {
                int cylindersCount = MyPlayerPrefs.GetCylindersCount();
                // CylinderActivated is never cleared by Revive, so at most one stored cylinder is
                // spent per run; it adds OxygenFromCylinder to the current level and lowers the
                // saved count by one.
                if (!gameSessionVariables.CylinderActivated && cylindersCount > 0) {
                    gameSessionVariables.CylinderActivated = true;
                    gameSessionVariables.OxygenLevel += GameGlobalParams.OxygenFromCylinder;
                    MyPlayerPrefs.SetCylindersCount(cylindersCount - 1);
                    oxygenLevelRenderer.SetAdditionalCylinderIndicatorActive(false);
                }
                else {
                    this.defeat();
                }
            }
        }
    }

    /// <summary>
    /// Backgrounding the app during play opens the pause menu; the retention check runs on every
    /// backgrounding, whatever screen is shown.
    /// </summary>
    void OnApplicationPause(bool flag) {
        if (flag) {            
            if (this.currentUI == this.GameUI) {
                this.pause();
            }
            AnalyticsController.Instance.CheckRetention();
        }
    }

    public void startGame () {		
        if (!MyPlayerPrefs.IsTutorialCompleted()) {
            // Looked up only while the tutorial is unfinished; toMainMenu destroys it if one was
            // obtained.
            tutorialController = PrefabsLocator.Instance.GetTutorialController();
        }
        AnalyticsController.Instance.OnSessionStarted();
        this.bestScoreReached = false;
        this.bestScore = MyPlayerPrefs.GetBestDistance();
        bestScoreLineController.SetLineToDist(bestScore);
        if (MyPlayerPrefs.GetCylindersCount() > 0) { 
            oxygenLevelRenderer.SetAdditionalCylinderIndicatorActive(true);
        }
        else {
            oxygenLevelRenderer.SetAdditionalCylinderIndicatorActive(false);
        }
        // The distance baseline is the ship's x at this moment, before the ship is activated and
        // the camera reattached.
        gameSessionVariables = new GameSessionVariables(Ship.transform.position.x);
        CoinsSessionTextLabel.text = gameSessionVariables.Coins.ToString();
        coinsSpawner = new CoinsSpawner();
        bubblesSpawner = new BubblesSpawner();
        this.Ship.GetComponent<ShipMoving>().rotated.GetComponent<ShipRotate>().turn180();
        this.setUI(GameUI);
        this.RocketsSpawner.GetComponent<RocketSpawner>().Initialize();        
        this.Ship.SetActive(true);                
        this.Camera.transform.parent = this.Ship.transform;        
        soundManager.gameObject.transform.parent = this.Ship.transform;
        this.PointsControl.Respawn();
        this.timer.onGameStarted();
        this.PowerupsControl.Initialize();        
        this.Ship.GetComponent<ShipMoving>().returnPsystsToContainer();
        this.activeSession = true;
        GoldLinesController.Instance.ToStartState(this.Ship.transform.position);
	}

    /// <summary>
    /// Continues the same run: distance, coins and CylinderActivated are kept, oxygen is raised to
    /// at least the default, and ReviveCompleted makes the next defeat show the second revive
    /// layout.
    /// </summary>
    public void Revive() {
        AnalyticsController.Instance.OnSessionStarted();
        this.bestScore = MyPlayerPrefs.GetBestDistance();
        bestScoreLineController.SetLineToDist(bestScore);
        if (MyPlayerPrefs.GetCylindersCount() > 0) {
            oxygenLevelRenderer.SetAdditionalCylinderIndicatorActive(true);
        }
        else {
            oxygenLevelRenderer.SetAdditionalCylinderIndicatorActive(false);
        }
        gameSessionVariables.ReviveCompleted = true;
        gameSessionVariables.OxygenLevel = (gameSessionVariables.OxygenLevel > GameGlobalParams.OxygenDefaultValue) ? gameSessionVariables.OxygenLevel : GameGlobalParams.OxygenDefaultValue;
        this.setUI(GameUI);
        this.RocketsSpawner.GetComponent<RocketSpawner>().Initialize();
        this.Ship.SetActive(true);        
        this.Camera.transform.parent = Ship.transform;        
        soundManager.gameObject.transform.parent = this.Ship.transform;
        this.PointsControl.Respawn();
        this.timer.OnRevive();
        this.Ship.GetComponent<ShipMoving>().returnPsystsToContainer();
        this.activeSession = true;
        // defeat already added this session's coins to the saved total; taking them back here
        // means the next defeat adds the whole session count exactly once. Example: total 500 with
        // 30 session coins goes to 530 on defeat, back to 500 on revive, and to 545 after a later
        // defeat with 45 coins.
        int newTotalCoins = MyPlayerPrefs.GetTotalCoins() - gameSessionVariables.Coins;
        MyPlayerPrefs.SetTotalCoins(newTotalCoins);
        GoldLinesController.Instance.Enable();
    }

    public void defeat () {

        this.setUI(GameResults);
        this.timer.onDefeat();     
        var distInMeters = gameSessionVariables.Distance * GameGlobalParams.MetersPerUnit;
        AnalyticsController.Instance.OnSessionEnd(Mathf.RoundToInt(timer.TotalTime), gameSessionVariables.BubblesPickedUpCount, Mathf.RoundToInt(distInMeters), gameSessionVariables.ReviveCompleted);
        this.bestScoreLineController.DeactivateLine();
        // Both values are rounded before comparing, so 123.4 against a stored 123.2 is not a new
        // best.
        if (Mathf.RoundToInt(distInMeters) > Mathf.RoundToInt(MyPlayerPrefs.GetBestDistance())) {
            MyPlayerPrefs.SetBestDist(distInMeters);
            this.gameResultsUI.BestScoreCase();            
        }
        else {            
            this.gameResultsUI.UsuallyCase(); 
        }
        if (gameSessionVariables.ReviveCompleted) {
            this.gameResultsUI.SetSecondReviveCase();
        }
        else {
            this.gameResultsUI.SetFirstReviveCase();
        }       
        this.Ship.GetComponent<ShipMoving>().rotated.GetComponent<ShipRotate>().instantlyTurn(0);
        this.gameResultsUI.SetScore(Mathf.RoundToInt(distInMeters));
        this.gameResultsUI.SetPureScore(-1);
        this.gameResultsUI.SetTime(this.timer.TotalTime);
        this.RocketsSpawner.GetComponent<RocketSpawner>().Clear();
        // This object moves to where the ship stopped and takes over the camera and sound, so the
        // view stays there while the ship is deactivated.
        this.gameObject.transform.position = Ship.transform.position;        
        this.Camera.transform.parent = this.gameObject.transform;
        soundManager.gameObject.transform.parent = this.gameObject.transform;
        this.Ship.SetActive(false);
        this.PointsControl.Clear();
        this.PowerupsControl.Clear();
        coinsSpawner.ClearAll();
        bubblesSpawner.ClearAll();
        this.MainMenu.GetComponent<UIMainMenu>().DrawBestScore();
        int newTotalCoins = MyPlayerPrefs.GetTotalCoins() + gameSessionVariables.Coins;
        MyPlayerPrefs.SetTotalCoins(newTotalCoins);
        this.activeSession = false;
        this.gameScreen.DisableBestScoreLabel();
        GoldLinesController.Instance.Disable();
    }

    private int finalScoreCalculating() {
        throw new System.Exception("Obsolette");
    }    

    /// <summary>
    /// Clearing activeSession stops Update from draining oxygen and spawning while the timer is
    /// paused.
    /// </summary>
    public void pause () {
        this.activeSession = false;
        this.timer.onPause();
        this.setUI(PauseMenu);
    }

    public void unPause () {
        this.activeSession = true;        
        this.timer.onUnpause();
        this.setUI(GameUI);
    }

	/// <summary>
	/// Clears the run's world objects and spawners, stops the timer and turns the ship back before
	/// showing the menu; a daily reward is attempted first.
	/// </summary>
	public void toMainMenu () {
        DailyRewardController.Instance.TryToReward();
        if (tutorialController != null) {
            Destroy(this.tutorialController);
        }
        this.timer.onDefeat();
        this.Ship.GetComponent<ShipMoving>().rotated.GetComponent<ShipRotate>().turn0();
        this.setUI(MainMenu);
        this.RocketsSpawner.GetComponent<RocketSpawner>().Clear();
        this.PointsControl.Clear();
        this.PowerupsControl.Clear();
        GoldLinesController.Instance.Disable();
        coinsSpawner.ClearAll();
        bubblesSpawner.ClearAll();
    }

    /// <summary>
    /// Clears the previous run's objects, then startGame builds new spawners and session variables.
    /// </summary>
    public void retry () {
        this.timer.onDefeat();
        this.RocketsSpawner.GetComponent<RocketSpawner>().Clear();
        this.PointsControl.Clear();
        this.PowerupsControl.Clear();
        this.startGame();        
    }

    /// <summary>
    /// Touch state is reset when leaving the game screen, so a held stick does not carry into the
    /// next screen. The first call shows the screen directly; later calls cross-fade from
    /// currentUI.
    /// </summary>
    private void setUI(GameObject ui) {
        if (this.currentUI == this.GameUI) {
            this.stick.ResetTouch();
        }
        if (this.currentUI != null) {
            StartCoroutine(setUI_(ui));
        }
        else {            
            this.currentUI = ui;
            this.currentUI.SetActive(true);
        }
    }

    /// <summary>
    /// Cross-fades over 0.3 s of unscaled time, with buttons and back-button handlers on both
    /// screens disabled until the fade ends; at 0.15 s each screen is at 0.5 opacity. Only
    /// afterwards is the old screen hidden and currentUI replaced.
    /// </summary>
    private IEnumerator setUI_(GameObject ui) {
        var currentInterf = this.currentUI.GetComponent<UIContainerInterface>();
        var nextInterf = ui.GetComponent<UIContainerInterface>();
        ui.SetActive(true);
        currentInterf.setActiveAllButtons(false);
        nextInterf.setActiveAllButtons(false);
        if (ui.GetComponent<backButtonHandler>() != null) {
            ui.GetComponent<backButtonHandler>().enabled = false;
        }
        if (this.currentUI.GetComponent<backButtonHandler>() != null) {
            this.currentUI.GetComponent<backButtonHandler>().enabled = false;
        }
        float duration = 0.3f;
        float startTime = Time.unscaledTime;
        float current = 0;
        while (current<duration) {            
            nextInterf.setOpacity(current / duration);
            currentInterf.setOpacity(1-(current / duration));           
            yield return new WaitForEndOfFrame();
            current = Time.unscaledTime - startTime;
        }
        currentInterf.setActiveAllButtons(true);
        nextInterf.setActiveAllButtons(true);
        if (ui.GetComponent<backButtonHandler>() != null) {
            ui.GetComponent<backButtonHandler>().enabled = true;
        }
        if (this.currentUI.GetComponent<backButtonHandler>() != null) {
            this.currentUI.GetComponent<backButtonHandler>().enabled = true;
        }
        currentInterf.setOpacity(0);
        this.currentUI.SetActive(false);
        this.currentUI = ui;
        nextInterf.setOpacity(1);
    }

    public void DrawTotalCoinsMainMenu() {
        MainMenu.GetComponent<UIMainMenu>().DrawTotalCoins();
    }

    /// <summary>
    /// Uses the spawner created by startGame, so it needs a game to have started at least once.
    /// </summary>
    public Vector3? GetBubblePosInScreenRect(Rect rect) {
        return bubblesSpawner.GetBubblePosInScreenRect(rect);
    }
    
}
