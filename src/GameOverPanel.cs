/*
 * Fills the end-of-round panel. On its first activation it picks one of six tip lines at random,
 * and its continue button reloads MainScene. UIManager writes the score into takeCountLabel before
 * activating the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameOverPanel : MonoBehaviour
{
    public static GameOverPanel _instance;

    public Text takeCountLabel;
    public Text easterEggLabel;
    void Start()
    {
        // The int overload of Random.Range excludes its upper bound, so num is 1 to 6 and every
        // value has a case.
        int num = Random.Range(1, 7);
        switch (num)
        {
            case 1:
                easterEggLabel.text = "您再努力一点就可以成为整个村的扛把子了！";
                break;
            case 2:
                easterEggLabel.text = "您暗恋的隔壁村翠花在本局中也变成了你的小弟。";
                break;
            case 3:
                easterEggLabel.text = "是兄弟就来撞一下吧！！！";
                break;
            case 4:
                easterEggLabel.text = "年轻人就是要勇于征服世界，招收小弟只是一种手段。";
                break;
            case 5:
                easterEggLabel.text = "别乱找死胡同，小心给小弟们围堵";
                break;
            case 6:
                easterEggLabel.text = "有小弟掉队时记得等等他，他很忠心的";
                break;
            default:
                break;

        }
    }

    public void OnCotinueButton() {
        SceneManager.LoadScene("MainScene");
    }
}
