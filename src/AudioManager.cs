/*
 * Plays the background track on start, or pauses it, depending on AllManager.isAudio. It also
 * plays short effects gated by the same flag and vibrates the device when isShake is on. Each
 * effect is a prefab under Resources/Audio that is instantiated and destroyed after a fixed delay,
 * so a clip longer than its delay gets cut off.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can safely use it from their Start onward.
    /// </summary>
    public static AudioManager _instance;
    [HideInInspector] public AudioSource audioSource;
    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (AllManager.isAudio) {
            audioSource.Play();
        }
        else
        {
            audioSource.Pause();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 按钮音效播放
    /// </summary>
    public void ButtonAudio_Play() {
        if (AllManager.isAudio)
        {
            // Loads and spawns a fresh copy on every call, so rapid clicks overlap rather than
            // restart one sound.
            GameObject buttonObj = Resources.Load("Audio/ButtonMusic") as GameObject;
            GameObject obj = Instantiate(buttonObj);
            Destroy(obj, 1f);
        }
    }
    /// <summary>
    /// 感染音效播放
    /// </summary>
    public void InfectMusic_Play()
    {
        if (AllManager.isAudio)
        {
            GameObject infectObj = Resources.Load("Audio/InfectMusic") as GameObject;
            GameObject obj = Instantiate(infectObj);
            Destroy(obj, 2f);
        }
    }
    /// <summary>
    /// 游戏获胜音效播放
    /// </summary>
    public void GameWinMusic_Play() {
        if (AllManager.isAudio)
        {
            GameObject gameWinObj = Resources.Load("Audio/GameWinMusic") as GameObject;
            GameObject obj = Instantiate(gameWinObj);
            Destroy(obj, 7f);
        }
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void Shake() {
        if (AllManager.isShake) {
            Handheld.Vibrate();
        }
    }
}
