/*
 * Shows elapsed game time as m:ss, refreshing the text as each whole second passes while not
 * paused. onPause saves timeScale and sets it to 0, which freezes Time.time, and onUnpause
 * restores it. onDefeat stores elapsed time in TotalTime and restores the startup timeScale.
 * OnRevive restarts the clock backdated by TotalTime, so the display continues from there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text GameTimerUI;
    public float TotalTime;
    private float gameStartTime;
    private int lastSecTick;
    private float lastTimeScale;
    private float defaultTimeScale;

    private bool paused = true;
    // Start is called before the first frame update
    void Start()
    {
        defaultTimeScale = Time.timeScale;
    }

    // Update is called once per frame
    void Update()
    {
        // lastSecTick advances at most once per frame, so after a long frame the display catches
        // up one second per frame.
        if (!paused && Time.time - gameStartTime > lastSecTick)
        {
            lastSecTick++;
            // Example: 75.4 s gives count 75, which shows "1:15"; 5 s shows "0:05".
            int count = Mathf.FloorToInt(Time.time - gameStartTime);
            int minutes = Mathf.FloorToInt(count / 60);
            string sec = (count % 60).ToString();
            GameTimerUI.text = minutes.ToString() + ":" + (sec.Length < 2 ? "0" + sec : sec);
        }
    }
    public void slowMotion()
    {

    }

    public void onGameStarted()
    {
        lastSecTick = 0;
        gameStartTime = Time.time;
        paused = false;
    }

    public void OnRevive()
    {
        onGameStarted();
        // Example: TotalTime 42 makes elapsed start at 42; the text then catches up from 0 one
        // second per frame.
        gameStartTime -= TotalTime;
    }

    public void onPause()
    {
        paused = true;
        // Time.time stops advancing at timeScale 0, so elapsed time freezes while paused.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        
    }

    public void onUnpause()
    {
        paused = false;
        Time.timeScale = lastTimeScale;
    }

    public void onDefeat()
    {
        paused = true;
        Time.timeScale = defaultTimeScale;
        // Stored so OnRevive can resume from this point.
        TotalTime = Time.time - gameStartTime;
    }

    #region Extra
    public float GetSessionTime()
    {
        // Measured from the last onGameStarted or OnRevive, and it keeps growing after a defeat.
        return (Time.time - gameStartTime);
    }
    #endregion
}
