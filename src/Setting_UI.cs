/*
 * Runs the settings panel. Its two toggles write AllManager.isAudio and isShake and save at once
 * through GoManager.SaveJson. Start sets the toggles from the loaded values.
 */
using UnityEngine;
using UnityEngine.UI;
public class Setting_UI : MonoBehaviour
{
    public AudioSource bgAudioSoure;
    public Toggle audioToggle;
    public Toggle ShakeToggle;
    void Start()
    {
        InitAudioAndShake();
    }
    /// <summary>
    /// 音效开关切换
    /// </summary>
    /// <param name="ison"></param>
    public void OnAudioToggle(bool ison) {
        // The click sound checks isAudio before the flag changes, so switching sound off still
        // clicks and switching it on is silent.
        AudioManager._instance.ButtonAudio_Play();
        if (ison)
        {
            AllManager.isAudio = true;
            bgAudioSoure.Play();
        }
        else
        {
            AllManager.isAudio = false;
            bgAudioSoure.Pause();
        }
        GoManager._instance.SaveJson();
    }
    /// <summary>
    /// 震动开关切换
    /// </summary>
    /// <param name="ison"></param>
    public void OnShakeToggle(bool ison) {
        AudioManager._instance.ButtonAudio_Play();
        if (ison)
        {
            AllManager.isShake = true;
            // Vibrates once when shaking is switched on.
            Handheld.Vibrate();
        }
        else
        {
            AllManager.isShake = false;
        }
        GoManager._instance.SaveJson();
    }
    /// <summary>
    /// 关闭设置界面
    /// </summary>
    public void OnColsePanelButton() {
        AudioManager._instance.ButtonAudio_Play();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化音效和震动开关
    /// </summary>
    private void InitAudioAndShake() {
        if (AllManager.isAudio)
        {
            audioToggle.isOn = true;
        }
        else
        {
            audioToggle.isOn = false;
        }
        if (AllManager.isShake)
        {
            ShakeToggle.isOn = true;
        }
        else
        {
            ShakeToggle.isOn = false;
        }
    }
}
