/*
 * Runs the title screen: it shows the saved name and best score, cycles the colour palette and
 * opens settings. Starting the game commits and saves the name, then sets isStartGame, which
 * Player_Control.Move checks each frame. It then starts UIManager's timer and the player's delayed
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartPanel : MonoBehaviour
{
    public static StartPanel _instance;

    public GameObject settingPanel;
    public Transform player;
    private Player_Control playerCs;
    public InputField nameInputFile;
    public GameObject AdButton;
    [HideInInspector] public bool isStartGame = false;
    public Text topScoreLabel;

    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        nameInputFile.text = AllManager.playerName.ToString();
        playerCs = player.GetComponent<Player_Control>();
        topScoreLabel.text = AllManager.topScore.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 设置按钮事件
    /// </summary>
    public void OnSettingButton() {
        AudioManager._instance.ButtonAudio_Play();
        settingPanel.SetActive(true);
    }
    /// <summary>
    /// 开始游戏事件
    /// </summary>
    public void OnStartGameButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        // An empty field falls back to the same default name AllManager starts with. A name of
        // only spaces is not empty and is kept as typed.
        if (nameInputFile.text.Equals(string.Empty)) 
        {
            AllManager.playerName = "游客";
        }
        else
        {
            AllManager.playerName = nameInputFile.text;
        }
        // Writes the chosen name to the save along with the current settings and best score.
        GoManager._instance.SaveJson();
        isStartGame = true;
        gameObject.SetActive(false);
        UIManager._instance.timer.SetActive(true);
        UIManager._instance.StartTimer();
        playerCs.nameLabel.text = AllManager.playerName.ToString();
        player.GetComponent<Player_Control>().PlayerStart();
        playerCs.playerMsguUIPanel.SetActive(true);
        print("开始游戏");
    }
    /// <summary>
    /// 向左切换UI标记颜色
    /// </summary>
    public void OnLeftSelectColorButton() {
        AudioManager._instance.ButtonAudio_Play();
        // Wraps around: with ten colours, left from 0 gives 9 and right from 9 gives 0.
        if (playerCs.colorIndex == 0)
        {
            playerCs.colorIndex = AllManager.colorArr.Length - 1;
        }
        else
        {
            playerCs.colorIndex--;
        }
        playerCs.playerMaterial.color = AllManager.colorArr[playerCs.colorIndex];
    }
    /// <summary>
    /// 向右切换UI标记颜色
    /// </summary>
    public void OnRightSelectColorButton() {
        AudioManager._instance.ButtonAudio_Play();
        if (playerCs.colorIndex == AllManager.colorArr.Length-1)
        {
            playerCs.colorIndex = 0;
        }
        else
        {
            playerCs.colorIndex++;
        }
        playerCs.playerMaterial.color = AllManager.colorArr[playerCs.colorIndex];
    }
    public void ShowAdButton() {
        // Called from GoManager.SetAdNum when Android reports the value, so the button keeps its
        // scene state until then.
        if (AllManager.adNum == 2)//安卓产生活跃人数保存到本地判断并标记
        {
            AdButton.SetActive(true);
        }
        else
        {
            AdButton.SetActive(false);
        }
    }
}
