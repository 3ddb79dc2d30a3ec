/*
 * Handles the exit dialog opened by the back key: cancel hides it, and confirm reloads MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class EscPanel : MonoBehaviour
{
    public void OnCancelButton() {
        gameObject.SetActive(false);
    }
    public void OnOkButton() {
        SceneManager.LoadScene("MainScene");
    }
}
