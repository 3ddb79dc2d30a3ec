// MainScene and the prefabs of Resources, built in code in their plainest form: blank placeholders,
// with no art and no sound, and objects named as the scripts find them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before the scene loads: Build clones the Pedestrian prefab, and Wall loads the
/// two materials, all from paths registered here. Resources.Load gives null for a path it does not
/// hold.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Registers the scene, the resources and the layer collision matrix.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainScene", Build);
        Engine.RegisterResource("Material/Wall", new Material("Wall"));
        Engine.RegisterResource("Material/Building", new Material("Building"));
        // RegisterResource takes a GameObject out of the scene's object list, so GameObject.Find
        // and the frame loop never see these prefabs; only their Instantiate clones take part.
        Engine.RegisterResource("Pedestrian", Pedestrian());
        Engine.RegisterResource("Enemy", Enemy());
        Engine.RegisterResource("CharacterEffect", new GameObject("CharacterEffect"));
        foreach (string sound in new[] { "ButtonMusic", "InfectMusic", "GameWinMusic" })
        {
            var g = new GameObject(sound);
            g.AddComponent<AudioSource>();
            Engine.RegisterResource("Audio/" + sound, g);
        }
        // A leader does not collide with its own followers, one layer above it.
        Physics.IgnoreLayerCollision(10, 11);
        // The same pairing holds for layers 14 to 30: each even layer ignores the odd layer above
        // it, nine pairs from (14, 15) to (30, 31).
        for (int layer = 14; layer < 31; layer += 2)
        {
            Physics.IgnoreLayerCollision(layer, layer + 1);
        }
    }

    /// <summary>
    /// The offset is set after SetParent, which keeps the world position. Set before it, the offset
    /// would be read as a world point and rebased on the parent: (0, 2, 0) under a parent at (5, 0,
    /// 0) would end at local (-5, 2, 0). With a null parent the values are world coordinates.
    /// </summary>
    static GameObject Child(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each call makes a fresh Material named after the role, not one of the registered resources.
    /// Clones of a prefab still share their prefab's instance, since Instantiate copies components
    /// member by member.
    /// </summary>
    static Transform Body(Transform parent, string material)
    {
        GameObject g = Child("Character", parent);
        g.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(material);
        return g.transform;
    }

    /// <summary>
    /// Returns the object it was given, so deactivation fits inside an expression. Engine.Wake
    /// skips inactive objects, so scripts under one get Awake only from a later SetActive(true).
    /// </summary>
    static GameObject Inactive(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// For fields of MonoBehaviour scripts, Instantiate re-points references that lie inside the
    /// cloned hierarchy. Each clone's character, cap and Detection links therefore lead to that
    /// clone's own copies.
    /// </summary>
    static GameObject Pedestrian()
    {
        var g = new GameObject("Pedestrian");
        var p = g.AddComponent<Pedestrian_Control>();
        g.AddComponent<Animator>();
        g.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        p.character = Body(g.transform, "Pedestrian");
        p.cap = Inactive(Child("Cap", g.transform, 0, 2));
        foreach (string side in new[] { "Detection_Left", "Detection_Right" })
        {
            // Two side probes: Detection_Left at x -0.9 and Detection_Right at 0.9, both 1 up and
            // 1.2 ahead. With a depth of 1.2, each box reaches from 0.6 to 1.8 in front.
            GameObject d = Child(side, g.transform, side == "Detection_Left" ? -0.9f : 0.9f, 1, 1.2f);
            d.AddComponent<Detection>().pedestrian_Control = p;
            var box = d.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.6f, 1, 1.2f);
        }
        return g;
    }

    static GameObject Enemy()
    {
        var g = new GameObject("Enemy");
        var e = g.AddComponent<EnemyAI_Control>();
        g.AddComponent<Animator>();
        g.AddComponent<AIPath>();
        g.AddComponent<Seeker>();
        g.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        e.character = Body(g.transform, "Enemy");
        Transform canvas = Child("Canvas", g.transform, 0, 2.5f).transform;
        e.takeCountLabel = Label("TakeCount", canvas, "1");
        e.nameLabel = Label("Name", canvas);
        return g;
    }

    /// <summary>
    /// The centre goes at half the height so the base sits on y 0: a wall 4 high is placed at y 2,
    /// and its box spans y 0 to 4. Several walls share a name, and GameObject.Find gives the first
    /// active one listed.
    /// </summary>
    static void Wall(string name, string material, float x, float z, float width, float height, float depth)
    {
        GameObject g = Child(name, null, x, height / 2, z);
        g.tag = "Build";
        g.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Material/" + material);
        g.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
    }

    /// <summary>
    /// Runs with Engine.loading set, so no Awake runs until every object and field below is in
    /// place. LoadScene then wakes the root objects and runs the first frame.
    /// </summary>
    static void Build()
    {
        var player = new GameObject("Player") { tag = "Player", layer = 10 };
        var pc = player.AddComponent<Player_Control>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        var capsule = player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.isTrigger = true;
        pc.character = Body(player.transform, "Player");
        Child("RayPoint", player.transform, 0, 1);
        pc.doubleLucencyMaterial = new Material("DoubleLucency");
        pc.playerMsguUIPanel = Inactive(new GameObject("PlayerMsgPanel"));
        pc.takeCountLabel = Label("TakeCount", pc.playerMsguUIPanel.transform, "1");
        pc.nameLabel = Label("Name", pc.playerMsguUIPanel.transform);
        pc.joystick = new GameObject("Joystick");

        GameObject camera = Child("Main Camera", new GameObject("CameraPoint").transform, 0, 10, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Camera_Manager>();

        var go = new GameObject("GoManager").AddComponent<GoManager>();
        go.genericpPoint = new GameObject("GenericPoint").transform;
        // Ten points lie on a circle of radius 25 round the origin, 36 degrees apart: point 0 at
        // (0, 0, 25), point 1 at about (14.69, 0, 20.23). Each turns by its angle plus 160, so
        // with forward = (sin yaw, 0, cos yaw) it faces 20 degrees off straight back toward the
        // centre; point 0 gets yaw 160.
        for (int i = 0; i < 10; i++)
        {
            double a = i * 36 * System.Math.PI / 180;
            GameObject point = Child("Point" + i, go.genericpPoint, (float)(25 * System.Math.Sin(a)), 0, (float)(25 * System.Math.Cos(a)));
            point.transform.Rotate(new Vector3(0, i * 36 + 160, 0));
        }
        go.playerChlids = Inactive(new GameObject("PlayerChlids"));
        // Three followers sit at x -1.5, 0 and 1.5, all 2.5 behind. Their layer 11 is paired with
        // the player's 10 in Register. Their parent is inactive, so none wakes until it is
        // activated.
        for (int i = -1; i <= 1; i++)
        {
            GameObject follower = Object.Instantiate(Resources.Load("Pedestrian") as GameObject, go.playerChlids.transform);
            follower.tag = "Player";
            follower.layer = 11;
            follower.transform.localPosition = new Vector3(i * 1.5f, 0, -2.5f);
        }
        go.escPanel = Inactive(new GameObject("EscPanel"));
        go.escPanel.AddComponent<EscPanel>();
        new GameObject("PedestrianList");
        new GameObject("InfectedPersonList");
        new GameObject("EnemyList");

        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioManager>();
        AudioSource music = audio.AddComponent<AudioSource>();

        var setting = Inactive(new GameObject("SettingPanel")).AddComponent<Setting_UI>();
        setting.bgAudioSoure = music;
        setting.audioToggle = Child("AudioToggle", setting.transform).AddComponent<Toggle>();
        setting.ShakeToggle = Child("ShakeToggle", setting.transform).AddComponent<Toggle>();

        var start = new GameObject("StartPanel").AddComponent<StartPanel>();
        start.settingPanel = setting.gameObject;
        start.player = player.transform;
        start.nameInputFile = Child("NameInput", start.transform).AddComponent<InputField>();
        start.AdButton = Inactive(Child("AdButton", start.transform));
        start.topScoreLabel = Label("TopScore", start.transform);

        var gameOver = Inactive(new GameObject("GameOverPanel")).AddComponent<GameOverPanel>();
        gameOver.takeCountLabel = Label("TakeCount", gameOver.transform);
        gameOver.easterEggLabel = Label("EasterEgg", gameOver.transform);
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.gameOverPanel = gameOver.gameObject;
        ui.timer = Inactive(new GameObject("Timer"));
        ui.timeMinute_Text = Label("Minute", ui.timer.transform, "2");
        ui.timeSScond_Text = Label("Second10", ui.timer.transform, "0");
        ui.timeSecond_Text = Label("Second", ui.timer.transform, "0");

        // Four walls 4 high enclose an 80 by 80 square centred on the origin: those at z ±40 run
        // 80 along x, those at x ±40 run 80 along z, each 1 thick. The points at radius 25 lie
        // well inside.
        Wall("CubeWall", "Wall", 0, 40, 80, 4, 1);
        Wall("CubeWall", "Wall", 0, -40, 80, 4, 1);
        Wall("CubeWall", "Wall", 40, 0, 1, 4, 80);
        Wall("CubeWall", "Wall", -40, 0, 1, 4, 80);
        // Between the camera and the player's start.
        Wall("Building", "Building", 0, -6, 6, 6, 2);
        Wall("Building", "Building", 10, 10, 6, 6, 6);
        Wall("Building", "Building", -12, 8, 6, 6, 6);
    }
}
