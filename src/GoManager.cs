/*
 * Runs the round. It restores saved settings, gathers the spawn points and asks the Android
 * activity for the ad flag and for banner and interstitial ads. It spawns the nine enemies and
 * three waves of pedestrians, then tops the pedestrian count up each frame. It also owns the JSON
 * save file that Setting_UI, StartPanel and UIManager write through SaveJson, and it handles the
 * back key. Each Android call is wrapped so that any exception only prints its message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoManager : MonoBehaviour
{
    public static GoManager _instance;

    /// <summary>
    /// Its children are the spawn points, copied into mayPointList in Awake. The pedestrian waves,
    /// the per-frame top-up and enemy placement all index that list.
    /// </summary>
    public Transform genericpPoint;
    public GameObject playerChlids;
    public GameObject escPanel;
    public List<Transform> mayPointList = new List<Transform>();
    private Transform pedestrianList;
    private Transform enemys;
    /// <summary>
    /// Found by name in Start, so it is null before then.
    /// </summary>
    [HideInInspector] public Transform infectedPersonList;
    private int batchCount = 1;
    private int batchNum = 0;
    private int pedCreateCount = 0;
    /// <summary>
    /// Matches ENEMY1..ENEMY9 and the nine layer pairs assigned in CreateEnemys.
    /// </summary>
    private int enemyCount = 9;
    private void Awake()
    {
        _instance = this;
        // Loading in Awake puts the saved values into AllManager before any Start reads them. Two
        // such readers are StartPanel filling the name field and AudioManager choosing to play.
        LoadJson();
        for (int i = 0; i < genericpPoint.childCount; i++)
        {
            mayPointList.Add(genericpPoint.GetChild(i));
        }
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Call returns nothing here; the value comes back as a string through
                    // SetAdNum.
                    jo.Call("GetAdNum");// 调用GetAdNum方法
                }
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    /// <summary>
    /// 获取活跃人数 (安卓调用)
    /// </summary>
    /// <param name="str"></param>
    public void SetAdNum(string str)
    {
        // int.Parse throws on text that isn't a whole number, and then the ad button is left as it
        // was.
        AllManager.adNum = int.Parse(str);
        StartPanel._instance.ShowAdButton();
        print("Unity取到参数：" + AllManager.adNum);
    }
    void Start()
    {
        pedestrianList = GameObject.Find("PedestrianList").transform; //获取生成的路人列表父对象
        infectedPersonList = GameObject.Find("InfectedPersonList").transform; //获取感染者列表父对象
        enemys = GameObject.Find("EnemyList").transform; //获取敌人列表父对象
        ShowBanner();//开启第一次获取安卓显示广告条事件
        ShowInertAd(1);//开启广告代码
        //=================
        int addTime = 0;
        // Invoke by name schedules the waves at 0, 3 and 6 seconds. The third wave still runs even
        // if the per-frame top-up is already active.
        for (int i = 0; i < 3; i++)
        {
            Invoke("InitCreatePedestrian",addTime);
            addTime += 3;
        }
        CreateEnemys();
    }
    void Update()
    {
        DetectionCreatePedestrian();
        AndroidReturnButton();
    }
    /// <summary>
    /// 安卓返回键触发的事件
    /// 1、结束界面按下是返回游戏主界面
    /// 2、初始界面按下是关闭游戏
    /// </summary>
    private void AndroidReturnButton() {
        // Android's back button arrives as KeyCode.Escape. The checks run in order: an open exit
        // dialog is closed first; on the start screen the activity is asked to quit; otherwise an
        // interstitial is requested before the dialog opens.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (escPanel.activeInHierarchy)
            {
                escPanel.SetActive(false);
                // Returning here keeps one press from closing the dialog and then reopening it in
                // the same frame.
                return;
            }
            if (StartPanel._instance.gameObject.activeInHierarchy)
            {
                //结束游戏
                try
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            jo.Call("Java_QuitGame");
                        }
                    }
                }
                catch (Exception e)
                {
                    print("Unity调用安卓异常：" + e.Message);
                }
                print("再主界面调用SDK返回");
            }
            else
            {
                ShowInertAd(1);//安卓返回键前开启广告代码
                escPanel.SetActive(true);
            }

        }
    }
    /// <summary>
    /// 初始创建随机移动模型
    /// </summary>
    private void InitCreatePedestrian() {
        for (int i = 0; i < mayPointList.Count; i++)
        {
            GameObject commonObj = Resources.Load("Pedestrian") as GameObject;
            GameObject obj = Instantiate(commonObj, pedestrianList);
            // Each wave puts one pedestrian on every spawn point, using the point's world position
            // as the local position under the list object.
            obj.transform.localPosition = mayPointList[i].position;
            obj.transform.localRotation = mayPointList[i].localRotation;
        }
        // After two initial waves, DetectionCreatePedestrian takes over topping up the crowd.
        pedCreateCount++;
        
    }
    /// <summary>
    /// 延时创建路人
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayCreatePedestrian() {
        while (true)
        {
            for (int i = 0; i < genericpPoint.childCount; i++)
            {
                GameObject commonObj = Resources.Load("Pedestrian") as GameObject;
                GameObject obj = Instantiate(commonObj);
                obj.transform.SetParent(genericpPoint.GetChild(i));
                obj.transform.localPosition = Vector3.zero;
            }
            yield return new WaitForSeconds(20f);
        }
    }
    /// <summary>
    /// 创建游戏时的敌人
    /// </summary>
    private void CreateEnemys() {
        List<string> nameList = new List<string>();
        List<int> indexList = new List<int>();
        // For each of the nine enemies, a name and then a spawn point are redrawn until neither
        // matches an earlier pick. The point loop can only finish if mayPointList holds at least
        // enemyCount entries.
        for (int i = 0; i < enemyCount; i++)
        {
            //生成名称
            int nameIndex = UnityEngine.Random.Range(0,AllManager.enemyNameArray.Length);  //名称随机数
            while (true)
            {
                bool isUnique = true;
                for (int j = 0; j < nameList.Count; j++)
                {
                    // A match breaks out to reroll. The while loop then rechecks the new index
                    // against the whole list from the start.
                    if (nameList[j].Equals(AllManager.enemyNameArray[nameIndex]))
                    {
                        print("名字重复");
                        isUnique = false;
                        nameIndex = UnityEngine.Random.Range(0, AllManager.enemyNameArray.Length);  //重新随机数名称索引
                        break;
                    }
                }
                if (isUnique)
                {
                    nameList.Add(AllManager.enemyNameArray[nameIndex]);
                    break;
                }
            }
            //生成位置
            int posIndex = UnityEngine.Random.Range(0, mayPointList.Count);//位置随机数
            while (true)
            {
                bool isUnique = true;
                for (int j = 0; j < indexList.Count; j++)
                {
                    if (indexList[j] == posIndex)
                    {
                        print("位置重复");
                        isUnique = false;
                        posIndex = UnityEngine.Random.Range(0, mayPointList.Count);//重新随机数位置索引
                        break;
                    }
                }
                if (isUnique)
                {
                    indexList.Add(posIndex);
                    break;
                }
            }
            GameObject enemyObj = Resources.Load("Enemy") as GameObject;
            GameObject obj = Instantiate(enemyObj, enemys);
            obj.name = enemyObj.name + i;
            EnemyAI_Control obj_Cs = obj.GetComponent<EnemyAI_Control>();
            obj_Cs.enemyName = AllManager.enemyNameArray[nameIndex];
            // i runs 0 to 8, so the cast gives 2 to 10, which is ENEMY1 to ENEMY9.
            obj_Cs.characterType = (CharacterType)(i +2);
            // Each enemy gets the even layer 14+2i and its followers the next odd one. For
            // example, i = 0 gives 14 and 15, and i = 8 gives 30 and 31, Unity's last layer.
            obj_Cs.gameObject.layer = i + 14+i; //敌人层级设置
            obj_Cs.childLayer = i + 15 +i; //敌人小弟层级设置
            //=============================
            obj.transform.localPosition = mayPointList[posIndex].position;

        }
    }
    /// <summary>
    /// 检测可不可以生成路人
    /// </summary>
    public void DetectionCreatePedestrian()
    {
        // Runs every frame once two waves are in. Any frame with under 80 children adds one
        // pedestrian per spawn point. With 12 points, a count of 75 jumps to 87 in a single frame.
        if (pedestrianList.childCount < 80 && pedCreateCount >=2)
        {
            for (int i = 0; i < mayPointList.Count; i++)
            {
                GameObject commonObj = Resources.Load("Pedestrian") as GameObject;
                GameObject obj = Instantiate(commonObj);
                obj.transform.SetParent(pedestrianList);
                obj.transform.localPosition = mayPointList[i].position;
            }
            print("低于80,创建路人");
        }
    }
    /// <summary>
    /// 角色击杀特效
    /// </summary>
    public void CreateCharacterEffect(Transform target)
    {
        GameObject characterObj = Resources.Load("CharacterEffect") as GameObject;
        // Parenting to the target makes the effect move with it. Its height is then pinned to 0.15
        // at the target's x and z, and it is removed after 4 seconds.
        GameObject obj = Instantiate(characterObj,target);
        obj.transform.position = new Vector3(target.position.x,0.15f,target.position.z);
        Destroy(obj,4f);
    }
    /// <summary>
    /// 保存本次游戏数据
    /// </summary>
    /// <returns></returns>
    private Save SaveData() {
        return new Save
        {
            save_playerName = AllManager.playerName,
            save_topScore = AllManager.topScore,
            save_isAudio = AllManager.isAudio,
            save_isShake = AllManager.isShake
        };
    }
    /// <summary>
    /// 生成json数据,同时保存到本地
    /// </summary>
    public void SaveJson()
    {
        Save save = SaveData();
        // LoadJson reads this same path. The StreamWriter path constructor replaces any existing
        // file.
        string path = Application.persistentDataPath + "/Json.json";
        string jsonStr = LitJson.JsonMapper.ToJson(save);
        System.IO.StreamWriter sw = new System.IO.StreamWriter(path);
        sw.Write(jsonStr);                   //将字符串写入本地生成的别的数据文件
        sw.Close();
    }
    /// <summary>
    /// 读取本地json数据
    /// </summary>
    public void LoadJson() {
        //读取json文件
        string path = Application.persistentDataPath + "/Json.json";
        // Without a file, the statics keep the defaults AllManager gives them.
        if (System.IO.File.Exists(path))     //判断文件是否存在
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(path);
            string jsonStr = sr.ReadToEnd();         //读取文件
            sr.Close();
            // The parsed values replace every static setting; a file missing a field gives that
            // field its default, and a file that can't be parsed leaves every setting as it was.
            try
            {
                Save save = LitJson.JsonMapper.ToObject<Save>(jsonStr);     //解析成存档数据
                SetSaveData(save);
                print("读取成功");
            }
            catch (Exception e)
            {
                print("存档读取异常：" + e.Message);
            }
        }
        else
        {
            print("没有存储文件");
        }
    }
    /// <summary>
    /// 解析保存数据到实际使用
    /// </summary>
    /// <param name="save"></param>
    private void SetSaveData(Save save) {
        AllManager.playerName = save.save_playerName;
        AllManager.topScore = save.save_topScore;
        AllManager.isAudio = save.save_isAudio;
        AllManager.isShake = save.save_isShake;
    }
    /// <summary>
    /// 显示广告条
    /// </summary>
    public void ShowBanner() {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowBanner");// 调用ShowBanner方法
                }
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInertAd(int num)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowInertAd", num);// 调用ShowInertAd方法
                }
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    /// <summary>
    /// The string argument is ignored; the banner request is repeated 10 seconds later through
    /// Invoke by name.
    /// </summary>
    public void DelayedShowBanner(string str) {
        Invoke("ShowBanner",10f);
    }
    public void OnAdButton() {
        ShowInertAd(2);
    }
    /// <summary>
    /// java调用U3d的方法：显示入口
    /// </summary>
    public void AddPedestrianCall(string str) {
        // Only activates playerChlids; the string argument is unused.
        playerChlids.gameObject.SetActive(true);
    }
}
