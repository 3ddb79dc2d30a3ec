/*
 * Runs the round clock and ends the round. StartTimer waits 1 s, then SetSecond shows 1:59 and
 * ticks CountDownSecond every second. On the last tick it records a new best score, fills and
 * shows the game-over panel, and hides the player UI and joystick. It also stops GoManager's
 * coroutines and plays the win sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    public static UIManager _instance;
    public GameObject gameOverPanel;
    public GameObject timer;
    public Text timeSecond_Text;
    /// <summary>
    /// Seconds are shown as two digits: timeSecond_Text holds the ones and this field the tens, so
    /// 47 shows 4 and 7.
    /// </summary>
    public Text timeSScond_Text;
    public Text timeMinute_Text;
    private Player_Control playerCs;
    private int timeSecond;
    /// <summary>
    /// SetSecond overwrites this with 1 before the clock is shown.
    /// </summary>
    private int timeMinute=2;

    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        playerCs = GameObject.Find("Player").transform.GetComponent<Player_Control>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 设置秒数
    /// </summary>
    private void SetSecond() {
        timeMinute = 1;
        timeSecond = 59;
        timeSecond_Text.text = timeSecond % 10 + string.Empty;
        timeSScond_Text.text = timeSecond / 10 + string.Empty;
        timeMinute_Text.text = timeMinute.ToString();
        InvokeRepeating("CountDownSecond",1f,1f);
    }
    /// <summary>
    /// 秒数倒计时
    /// </summary>
    private void CountDownSecond() {
        // After the round ends both values stay 0. Later repeating ticks return here, so the end
        // steps run only once.
        if (timeMinute == 0 && timeSecond == 0)
        {
            return;
        }
        timeSecond--;
        if (timeSecond == 0)
        {
            if (timeMinute == 0)
            {
                timeSecond_Text.text = "0";
                timeSScond_Text.text = "0";
                print("时间到");
                GoManager._instance.ShowInertAd(1);//在游戏结束界面开启广告代码
                if (playerCs.takeCount > AllManager.topScore)
                {
                    AllManager.topScore = playerCs.takeCount;
                    GoManager._instance.SaveJson();
                }
                gameOverPanel.GetComponent<GameOverPanel>().takeCountLabel.text = playerCs.takeCount+"人";
                gameOverPanel.SetActive(true);
                playerCs.playerMsguUIPanel.SetActive(false);
                playerCs.joystick.SetActive(false);
                
                GoManager._instance.StopAllCoroutines();
                AudioManager._instance.GameWinMusic_Play();
            }
            else
            {
                timeMinute--;
                // Reaching 0 with a minute left shows 1:00 for one second. The minute label turns
                // to 0 a second later, while timeSecond restarts at 60, so the next tick reads
                // 0:59. The round lasts 59 plus 60 ticks, 119 seconds after SetSecond.
                Invoke("SubTimeMinute",1f);
                timeSecond_Text.text = "0";
                timeSScond_Text.text = "0";
                timeSecond = 60;
            }
        }
        else
        {
            timeSecond_Text.text = timeSecond % 10 + string.Empty;
            timeSScond_Text.text = timeSecond / 10 + string.Empty;
        }
    }
    private void SubTimeMinute() {
        timeMinute_Text.text = timeMinute.ToString();
    }
    public void StartTimer() {
        Invoke("SetSecond",1f);
    }
}
