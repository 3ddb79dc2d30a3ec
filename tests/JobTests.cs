/*
 * Drives MainScene end to end through xUnit. Each test calls Launch to point saves at a fresh
 * temporary folder, reset the shared settings, optionally write a save file and load the scene. It
 * then feeds the game's own command lines through Do, using run lines to advance time. Checks read
 * the scene by object name, read the save file back through LitJson, and count the lines the game
 * printed to the console, which Launch captures into output.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules they rest on, each through MainScene as the
/// start builds it and driven by the start's own typed lines.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for each test, so this writer starts empty per test but
    /// accumulates across every Launch inside one test; Lines counts are therefore running totals.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A new empty folder per test instance, so a test that passes no JSON starts without a save,
    /// while a later Launch in the same test with no JSON keeps the file already written.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// The save path is set before the JSON is written and before the scene loads, so loading finds
    /// this test's file; the statics are reset because an earlier test may have changed them.
    /// </summary>
    void Launch(string json = null)
    {
        Console.SetOut(output);
        Application.persistentDataPath = dir;
        if (json != null)
        {
            File.WriteAllText(dir + "/Json.json", json);
        }
        // These are the values the launch test expects the start panel to show when there is no
        // save, or an unreadable one.
        AllManager.playerName = "游客";
        AllManager.topScore = 0;
        AllManager.isAudio = AllManager.isShake = true;
        AllManager.adNum = 0;
        MainScene.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Lines run in order through Program.Execute; the command words used here are send, type, run,
    /// key and turn.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Player_Control Player => Find("Player").GetComponent<Player_Control>();
    static AudioSource Music => Find("AudioManager").GetComponent<AudioSource>();
    /// <summary>
    /// Re-reads the file on each call, so it reflects the latest write by the game.
    /// </summary>
    Save Saved() => JsonMapper.ToObject<Save>(File.ReadAllText(dir + "/Json.json"));
    /// <summary>
    /// Collects component T from each direct child of the named object, in child order.
    /// </summary>
    static T[] Under<T>(string list) where T : class =>
        Enumerable.Range(0, Find(list).transform.childCount).Select(i => Find(list).transform.GetChild(i).GetComponent<T>()).ToArray();
    /// <summary>
    /// Counts objects by exact name; instantiated sound objects appear as e.g.
    /// "InfectMusic(Clone)".
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    /// <summary>
    /// Counts printed lines that equal the text once trimmed, so a trailing "\r" still matches.
    /// </summary>
    int Lines(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);
    /// <summary>
    /// Takes the first pedestrian that has no leader and teleports it; First throws
    /// InvalidOperationException if every pedestrian already has one.
    /// </summary>
    static Pedestrian_Control Neutral(Vector3 at)
    {
        Pedestrian_Control p = Under<Pedestrian_Control>("PedestrianList").First(x => x.lead_Transform == null);
        p.transform.position = at;
        return p;
    }
    /// <summary>
    /// Joins minute, colon, then the two second texts, so texts 1, 5 and 9 read "1:59".
    /// </summary>
    static string Timer()
    {
        UIManager ui = Find("UIManager").GetComponent<UIManager>();
        return ui.timeMinute_Text.text + ":" + ui.timeSScond_Text.text + ui.timeSecond_Text.text;
    }

    [Fact]
    public void LaunchReadsTheSaveOrDefaults()
    {
        Launch();
        Assert.Equal("游客", Find("NameInput").GetComponent<InputField>().text);
        Assert.Equal("0", Find("TopScore").GetComponent<Text>().text);
        Assert.True(Music.isPlaying);

        // The second launch reads every field from a full save, including the audio and shake
        // switches.
        Launch("{\"save_playerName\":\"Bob\",\"save_topScore\":7,\"save_isAudio\":false,\"save_isShake\":false}");
        Assert.Equal("Bob", Find("NameInput").GetComponent<InputField>().text);
        Assert.Equal("7", Find("TopScore").GetComponent<Text>().text);
        Assert.False(Music.isPlaying);
        Assert.False(AllManager.isShake);

        // A cut-off save must not stop the start: the name falls back to the guest and all nine
        // rivals are still built.
        Launch("{\"save_playerName\":\"Bo");
        Assert.Equal("游客", Find("NameInput").GetComponent<InputField>().text);
        Assert.Equal(9, Find("EnemyList").transform.childCount);
    }

    [Fact]
    public void ColourWrapsAtBothEnds()
    {
        Launch();
        // From index 0, left wraps to the last index; two rights from there go last → 0 → 1.
        Do("send StartPanel OnLeftSelectColorButton");
        Assert.Equal(AllManager.colorArr.Length - 1, Player.colorIndex);
        Assert.Equal(AllManager.colorArr[^1], Player.playerMaterial.color);
        Do("send StartPanel OnRightSelectColorButton", "send StartPanel OnRightSelectColorButton");
        Assert.Equal(1, Player.colorIndex);
        Assert.Equal(AllManager.colorArr[1], Player.playerMaterial.color);
    }

    [Fact]
    public void StartSavesTheNameAndRunsTheRound()
    {
        Launch();
        Do("type NameInput Ann", "send StartPanel OnStartGameButton");
        Assert.Equal("Ann", Saved().save_playerName);
        Assert.Equal("Ann", Player.nameLabel.text);
        Assert.Null(Find("StartPanel"));
        Assert.NotNull(Find("PlayerMsgPanel"));
        // At 0.5 s after start the player still stands as a trigger; by 1.1 s it moves at speed 5
        // with a solid collider, has passed z = 1, and the two-minute timer reads 1:59.
        Do("run 0.5");
        Assert.Equal(0, Player.moveSpeed);
        Assert.True(Player.GetComponent<CapsuleCollider>().isTrigger);
        Do("run 0.6");
        Assert.Equal("1:59", Timer());
        Assert.Equal(5, Player.moveSpeed);
        Assert.False(Player.GetComponent<CapsuleCollider>().isTrigger);
        Assert.True(Player.transform.position.z > 1);
        Do("run 1");
        Assert.Equal("1:58", Timer());
    }

    [Fact]
    public void AnEmptyNameIsTheGuest()
    {
        Launch("{\"save_playerName\":\"Bob\",\"save_topScore\":0,\"save_isAudio\":true,\"save_isShake\":true}");
        // "type NameInput" with no text empties the field, and the empty name saves as the guest
        // rather than keeping Bob from the save.
        Do("type NameInput", "send StartPanel OnStartGameButton");
        Assert.Equal("游客", Saved().save_playerName);
        Assert.Equal("游客", Player.nameLabel.text);
    }

    [Fact]
    public void SettingsShowSaveAndApply()
    {
        Launch("{\"save_playerName\":\"Bob\",\"save_topScore\":0,\"save_isAudio\":false,\"save_isShake\":true}");
        // One frame lets the settings panel copy the saved switches (audio off, shake on) into its
        // toggles.
        Do("send StartPanel OnSettingButton", "run 0.05");
        Assert.False(Find("AudioToggle").GetComponent<Toggle>().isOn);
        Assert.True(Find("ShakeToggle").GetComponent<Toggle>().isOn);
        Do("send SettingPanel OnAudioToggle true");
        Assert.True(Music.isPlaying);
        Assert.True(Saved().save_isAudio);
        Do("send SettingPanel OnShakeToggle false");
        Assert.False(Saved().save_isShake);
        // Switching shake off must not vibrate; switching it back on vibrates once, so the running
        // total goes from 0 to 1.
        Assert.Equal(0, Lines("Handheld: Vibrate"));
        Do("send SettingPanel OnShakeToggle true", "send SettingPanel OnAudioToggle false");
        Assert.Equal(1, Lines("Handheld: Vibrate"));
        Assert.False(Music.isPlaying);
        Assert.False(Saved().save_isAudio);
        Do("send SettingPanel OnColsePanelButton");
        Assert.Null(Find("SettingPanel"));
    }

    [Fact]
    public void SoundsLastTheirTimeAndOnlyWhileOn()
    {
        Launch();
        // Called directly on the singleton, outside any round.
        AudioManager._instance.ButtonAudio_Play();
        AudioManager._instance.InfectMusic_Play();
        AudioManager._instance.GameWinMusic_Play();
        AudioManager._instance.Shake();
        Assert.Equal(1, Lines("Handheld: Vibrate"));
        // Lifetimes by elapsed time: the button sound is gone within 1.05 s, the infect sound
        // lasts past 1.05 s but not 2.05 s, and the win sound lasts past 2.05 s but not 7.05 s.
        Do("run 1.05");
        Assert.Equal(new[] { 0, 1, 1 }, new[] { Count("ButtonMusic(Clone)"), Count("InfectMusic(Clone)"), Count("GameWinMusic(Clone)") });
        Do("run 1");
        Assert.Equal(new[] { 0, 1 }, new[] { Count("InfectMusic(Clone)"), Count("GameWinMusic(Clone)") });
        Do("run 5");
        Assert.Equal(0, Count("GameWinMusic(Clone)"));

        // With both switches off nothing is spawned, and the vibrate total stays at the 1 from
        // above.
        AllManager.isAudio = AllManager.isShake = false;
        AudioManager._instance.ButtonAudio_Play();
        AudioManager._instance.InfectMusic_Play();
        AudioManager._instance.GameWinMusic_Play();
        AudioManager._instance.Shake();
        Assert.Equal(0, Count("ButtonMusic(Clone)") + Count("InfectMusic(Clone)") + Count("GameWinMusic(Clone)"));
        Assert.Equal(1, Lines("Handheld: Vibrate"));
    }

    [Fact]
    public void PedestriansComeInWavesAndAreToppedUp()
    {
        Launch();
        // Ten pedestrians exist straight after launch and all start white.
        Assert.Equal(10, Find("PedestrianList").transform.childCount);
        Do("run 0.05");
        Pedestrian_Control first = Under<Pedestrian_Control>("PedestrianList")[0];
        Vector3 at = first.transform.position;
        Assert.All(Under<Pedestrian_Control>("PedestrianList"), p => Assert.Equal(new Color(1, 1, 1), p.pedestrianMaterial.color));
        // By 2.85 s the count is still 10 and the first has walked more than 8 units; by 3.35 s a
        // wave brings it to 80–89, and by 6.35 s top-ups bring it to 90–99.
        Do("run 2.8");
        Assert.Equal(10, Find("PedestrianList").transform.childCount);
        Assert.True(Vector3.Distance(at, first.transform.position) > 8);
        Do("run 0.5");
        Assert.InRange(Find("PedestrianList").transform.childCount, 80, 89);
        Do("run 3");
        Assert.InRange(Find("PedestrianList").transform.childCount, 90, 99);
    }

    [Fact]
    public void NineDifferentRivals()
    {
        Launch();
        Do("run 0.05");
        EnemyAI_Control[] rivals = Under<EnemyAI_Control>("EnemyList");
        Assert.Equal(9, rivals.Length);
        Assert.Equal(9, rivals.Select(e => e.nameLabel.text).Distinct().Count(n => AllManager.enemyNameArray.Contains(n)));
        // Positions are compared as strings, so distinct means distinct at the printed precision.
        Assert.Equal(9, rivals.Select(e => e.transform.position.ToString()).Distinct().Count());
        Assert.Equal(Enumerable.Range(2, 9), rivals.Select(e => (int)e.characterType));
        // Layers run 14, 16, … 30, two apart, leaving room for the recruit layer one above each
        // rival's.
        Assert.Equal(Enumerable.Range(0, 9).Select(i => 14 + 2 * i), rivals.Select(e => e.gameObject.layer));
        Assert.All(rivals, e => Assert.Equal(1, e.takeCount));
    }

    [Fact]
    public void RecruitsJoinTheirLeader()
    {
        Launch();
        Do("send StartPanel OnStartGameButton", "run 0.7");
        // Placed 0.8 ahead of the player; a single frame is enough to recruit it.
        Pedestrian_Control p = Neutral(Player.transform.position + new Vector3(0, 0, 0.8f));
        Do("run 0.05");
        Assert.Same(Find("InfectedPersonList").transform, p.transform.parent);
        Assert.Equal(Player.playerMaterial.color, p.pedestrianMaterial.color);
        Assert.True(p.cap.activeSelf);
        Assert.Equal("2", Player.takeCountLabel.text);
        Assert.Equal(1, Lines("Handheld: Vibrate"));
        Assert.Equal(1, Count("InfectMusic(Clone)"));
        Assert.NotNull(p.transform.Find("CharacterEffect(Clone)"));
        Do("run 1");

        // A follower recruits for its leader, and stops within 1.5 of it.
        int count = Player.takeCount;
        // q is placed on p, a follower, yet its leader becomes the player itself.
        Pedestrian_Control q = Neutral(p.transform.position);
        Do("run 0.1");
        Assert.Same(Player.transform, q.lead_Transform);
        Assert.Equal((count + 1).ToString(), Player.takeCountLabel.text);
        // With the player stopped, p settles 1.2 to 1.5 units away and stays put for a further 0.5
        // s.
        Player.moveSpeed = 0;
        Do("run 1");
        Vector3 stop = p.transform.position;
        Assert.InRange(Vector3.Distance(stop, Player.transform.position), 1.2f, 1.5f);
        Do("run 0.5");
        Assert.Equal(stop, p.transform.position);

        // A rival recruits for itself.
        EnemyAI_Control rival = Under<EnemyAI_Control>("EnemyList")[0];
        // Moved far from the player so only this rival can meet the pedestrian.
        rival.transform.position = new Vector3(-30, 0, -30);
        Pedestrian_Control r = Neutral(rival.transform.position);
        // The frame refreshes the pedestrian's stored bounds at its new spot. Rivals never move by
        // themselves, so the explicit Move is what reports the touch.
        Do("run 0.05");
        rival.GetComponent<CharacterController>().Move(new Vector3(0, 0, 0.1f));
        Assert.Same(rival.transform, r.lead_Transform);
        Assert.Equal(rival.EnemyMaterial.color, r.pedestrianMaterial.color);
        Assert.Equal(rival.gameObject.layer + 1, r.gameObject.layer);
        Assert.Equal("2", rival.takeCountLabel.text);
        // The cap shows on the player's recruits but not on a rival's.
        Assert.False(r.cap.activeSelf);
        Do("run 2");
        // The recruit effect on p is gone within 3.1 s of being added.
        Assert.Null(p.transform.Find("CharacterEffect(Clone)"));
    }

    [Fact]
    public void TakeOverOnlyFromASmallerRival()
    {
        Launch();
        Do("send StartPanel OnStartGameButton", "run 0.7");
        EnemyAI_Control[] rivals = Under<EnemyAI_Control>("EnemyList");
        rivals[0].transform.position = new Vector3(-30, 0, -30);
        Pedestrian_Control p = Neutral(rivals[0].transform.position);
        Do("run 0.05");
        rivals[0].GetComponent<CharacterController>().Move(new Vector3(0, 0, 0.1f));
        // The rival now counts 2, so the player's 1 is not larger and nothing may be taken from
        // it.
        Assert.Equal(2, rivals[0].takeCount);
        Vector3 ahead = Player.transform.position + new Vector3(0, 0, 0.8f);
        rivals[1].transform.position = ahead;
        p.transform.position = ahead + new Vector3(0.3f, 0, 0);
        Do("run 0.05");
        Assert.Same(rivals[0].transform, p.lead_Transform);
        // Neither changes hands: p stays with the larger rival, and the rival counting 1, equal to
        // the player, remains its own leader.
        Assert.Same(rivals[1].transform, rivals[1].lead_Transform);

        Player.takeCount = 3;
        Player.moveSpeed = 0;
        // A frame apart drops their earlier pairs from the contact set, so setting them back on
        // the player counts as a new meeting.
        p.transform.position = rivals[1].transform.position = new Vector3(100, 0, 0);
        Do("run 0.05");
        p.transform.position = rivals[1].transform.position = Player.transform.position;
        Do("run 0.05");
        Assert.Same(Player.transform, p.lead_Transform);
        // The rival's count falls from 2 to 1 when p is taken.
        Assert.Equal(1, rivals[0].takeCount);
        Assert.Equal("1", rivals[0].takeCountLabel.text);
        Assert.Same(Player.transform, rivals[1].lead_Transform);
        Assert.Null(rivals[1].GetComponent<AIPath>());
        Assert.Null(rivals[1].GetComponent<Seeker>());
        Assert.False(rivals[1].canvas.gameObject.activeSelf);
        // The player's 3 plus p and the rival counting 1 gives 5. The rival has lost its
        // pathfinding components and hides its label.
        Assert.Equal("5", Player.takeCountLabel.text);
    }

    [Fact]
    public void PedestriansTurnAwayFromWalls()
    {
        Launch();
        Do("run 0.05");
        // Facing +z at x = 6.2, the pedestrian turns toward −x within 0.4 s, so forward.x ends
        // between −0.5 and −0.1.
        Pedestrian_Control p = Neutral(new Vector3(6.2f, 0, 8));
        p.transform.LookAt(p.transform.position + new Vector3(0, 0, 1));
        Do("run 0.4");
        Assert.InRange(p.transform.forward.x, -0.5f, -0.1f);

        // Facing +z at z = 38.6, it starts a random turn and within 2 s no longer faces mostly
        // forward.
        Pedestrian_Control q = Neutral(new Vector3(0, 0, 38.6f));
        q.transform.LookAt(q.transform.position + new Vector3(0, 0, 1));
        Do("run 0.05");
        Assert.True(q.isRandomTimeRotate);
        Do("run 2");
        Assert.True(q.transform.forward.z < 0.5f);

        // The same spot and facing with a leader set: the right-hand detector is switched off.
        p.lead_Transform = Find("Player").transform;
        p.transform.position = new Vector3(6.2f, 0, 8);
        p.transform.LookAt(p.transform.position + new Vector3(0, 0, 1));
        Do("run 0.05");
        Assert.False(p.transform.Find("Detection_Right").gameObject.activeSelf);
    }

    [Fact]
    public void TheWallBeforeThePlayerIsSeeThroughUntilPassed()
    {
        Launch();
        // The building south of the origin starts with the see-through material and gets the
        // shared Building material once the round has run a second.
        MeshRenderer wall = Engine.Objects.First(o => o.name == "Building" && o.transform.position.z < 0).GetComponent<MeshRenderer>();
        Assert.Equal("DoubleLucency", wall.sharedMaterial.name);
        Do("send StartPanel OnStartGameButton", "run 1");
        Assert.Same(Resources.Load("Material/Building"), wall.sharedMaterial);
    }

    [Fact]
    public void CameraFollowsAndNearLabelsFaceIt()
    {
        Launch();
        Do("send StartPanel OnStartGameButton", "turn 90", "run 2");
        Assert.Equal(Player.transform.position.ToString(), Find("CameraPoint").transform.position.ToString());
        // After "turn 90" the camera point sits on the player and the camera keeps a fixed (0, 10,
        // −10) offset; ToString comparison absorbs float noise.
        Assert.Equal((Player.transform.position + new Vector3(0, 10, -10)).ToString(), Find("Main Camera").transform.position.ToString());
        EnemyAI_Control[] rivals = Under<EnemyAI_Control>("EnemyList");
        Vector3 far = rivals[1].canvas.forward;
        rivals[0].transform.position = Player.transform.position + new Vector3(0, 0, 10);
        rivals[1].transform.position = Player.transform.position + new Vector3(0, 0, 40);
        Do("run 0.05");
        // The label of the rival 10 units ahead turns to face −z, while the one 40 units away
        // keeps its earlier facing.
        Assert.True(rivals[0].canvas.forward.z < -0.99f);
        Assert.Equal(far, rivals[1].canvas.forward);
    }

    [Fact]
    public void TheRoundEndsAndANewBestIsSaved()
    {
        Launch();
        // The round lasts two minutes from the start command: no panel at 119.9 s, a panel by
        // 120.1 s.
        Do("send StartPanel OnStartGameButton", "run 119.9");
        Assert.Null(Find("GameOverPanel"));
        Do("run 0.2");
        GameOverPanel over = Find("GameOverPanel").GetComponent<GameOverPanel>();
        Assert.Equal(Player.takeCount + "人", over.takeCountLabel.text);
        Assert.NotEmpty(over.easterEggLabel.text);
        Assert.Equal("0:00", Timer());
        // With no save, the best is 0, so any score of the round is saved as the new best.
        Assert.Equal(Player.takeCount, Saved().save_topScore);
        Assert.Null(Find("PlayerMsgPanel"));
        Assert.Null(Find("Joystick"));
        Assert.Equal(1, Count("GameWinMusic(Clone)"));
        Assert.Equal(2, Lines("Android: ShowInertAd(1)"));
        int score = Player.takeCount;
        // Continuing back to the start panel shows the new best there.
        Do("send GameOverPanel OnCotinueButton");
        Assert.Equal(score.ToString(), Find("TopScore").GetComponent<Text>().text);
    }

    [Fact]
    public void ALowerScoreLeavesTheBest()
    {
        Launch("{\"save_playerName\":\"Bob\",\"save_topScore\":500,\"save_isAudio\":true,\"save_isShake\":true}");
        // Running past the end with a saved best of 500 leaves 500 both on disk and in memory.
        Do("send StartPanel OnStartGameButton", "run 121.1");
        Assert.Equal(500, Saved().save_topScore);
        Assert.Equal(500, AllManager.topScore);
    }

    [Fact]
    public void BackKeyAndExitDialog()
    {
        Launch();
        // On the start panel, Escape quits through the Android bridge rather than opening the
        // dialog.
        Do("key Escape", "run 0.05");
        Assert.Equal(1, Lines("Android: Java_QuitGame()"));
        Assert.Null(Find("EscPanel"));

        // Audio is switched off here, so the final check shows the music stays silent after
        // returning to the start panel.
        Do("send StartPanel OnSettingButton", "send SettingPanel OnAudioToggle false");
        Do("send StartPanel OnStartGameButton", "key Escape", "run 0.05");
        Assert.Equal(2, Lines("Android: ShowInertAd(1)"));
        Assert.NotNull(Find("EscPanel"));
        // A second Escape closes the open dialog; Cancel closes it too, and OK returns to the
        // start panel and removes the timer.
        Do("key Escape", "run 0.05");
        Assert.Null(Find("EscPanel"));
        Do("key Escape", "run 0.05", "send EscPanel OnCancelButton");
        Assert.Null(Find("EscPanel"));
        Do("key Escape", "run 0.05", "send EscPanel OnOkButton");
        Assert.NotNull(Find("StartPanel"));
        Assert.Null(Find("Timer"));
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void AndroidBridge()
    {
        Launch();
        // Launch asks the bridge once for the ad count and shows the banner once.
        Assert.Equal(1, Lines("Android: GetAdNum()"));
        Assert.Equal(1, Lines("Android: ShowBanner()"));
        Do("send GoManager SetAdNum 2");
        Assert.NotNull(Find("AdButton"));
        Do("send GoManager SetAdNum 3");
        Assert.Null(Find("AdButton"));
        Do("send GoManager OnAdButton");
        Assert.Equal(1, Lines("Android: ShowInertAd(2)"));
        // The banner is shown again only after about 10 s: not at 9.9 s, but by 10.1 s.
        Do("send GoManager DelayedShowBanner x", "run 9.9");
        Assert.Equal(1, Lines("Android: ShowBanner()"));
        Do("run 0.2");
        Assert.Equal(2, Lines("Android: ShowBanner()"));

        // Colour index 1 is chosen first, so the added followers must take that colour and follow
        // the player.
        Do("send StartPanel OnRightSelectColorButton", "send GoManager AddPedestrianCall x", "run 0.5");
        Pedestrian_Control[] followers = Under<Pedestrian_Control>("PlayerChlids");
        Vector3 at = followers[0].transform.position;
        Assert.All(followers, f => Assert.Equal(Player.playerMaterial.color, f.pedestrianMaterial.color));
        Assert.All(followers, f => Assert.Same(Player.transform, f.lead_Transform));
        // After the round starts, the followers move more than 3 units within 1.5 s.
        Do("send StartPanel OnStartGameButton", "run 1.5");
        Assert.True(Vector3.Distance(at, followers[0].transform.position) > 3);
    }

    [Fact]
    public void AstarMoveFillsAGrid()
    {
        Launch();
        // Registered as a loadable resource so that AstarMove can copy it.
        var prefab = new GameObject("Copy");
        Engine.RegisterResource("Copy", prefab);
        var a = new GameObject("Astar");
        a.AddComponent<AstarMove>().plyaer = prefab;
        Do("run 0.05");
        // 150 copies on whole-number x and z in −5..5 at y = 1; that grid has only 11 × 11 = 121
        // points, so some copies share a point.
        Assert.Equal(150, a.transform.childCount);
        Assert.All(Enumerable.Range(0, 150).Select(i => a.transform.GetChild(i).localPosition), v =>
        {
            Assert.Equal(1, v.y);
            Assert.InRange(v.x, -5, 5);
            Assert.InRange(v.z, -5, 5);
            Assert.Equal(Math.Round(v.x), v.x);
            Assert.Equal(Math.Round(v.z), v.z);
        });
    }
}
