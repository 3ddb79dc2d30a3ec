/*
 * Defines the character types and drives the player. After StartPanel sets isStartGame and calls
 * PlayerStart, the player walks forward each frame. A ray swaps the building between camera and
 * player to a see-through material. On collision it recruits neutral pedestrians, steals an
 * enemy's followers when it leads more, and converts a lone enemy leader, all through the target's
 * SetFollow.
 */
using UnityEngine;

/// <summary>
/// The values run PLAYER 0, PEDESTRIAN 1, and ENEMY1..ENEMY9 as 2..10. GoManager casts i + 2 to get
/// enemy types, so the order matters.
/// </summary>
public enum CharacterType
{
    PLAYER,
    PEDESTRIAN,
    ENEMY1,
    ENEMY2,
    ENEMY3,
    ENEMY4,
    ENEMY5,
    ENEMY6,
    ENEMY7,
    ENEMY8,
    ENEMY9,

}
public class Player_Control : MonoBehaviour
{
    public CharacterType characterType;//枚举玩家总类型

    public GameObject joystick;
    private Transform rayPoint;//射线点位置
    private Transform rayGameObject; // 射线对象

    public Transform character;//小蓝玩家角色
    public Material doubleLucencyMaterial;//透视穿墙效果的材质
    [HideInInspector] public Transform lead_Transform;//领队（默认是玩家）
    [HideInInspector] public float moveSpeed =0f;//角色速度
    [HideInInspector] public int colorIndex = 0;//颜色
    [HideInInspector] public int takeCount = 1;//招收小弟数
    [HideInInspector] public int childLayer = 11;//玩家小弟层级

    private string beforeMaterialName;//射线检测到的上次材质
    private Animator atr;
    [HideInInspector] public Material playerMaterial;
    private Rigidbody rig;
    public UnityEngine.UI.Text takeCountLabel;
    public UnityEngine.UI.Text nameLabel;
    public GameObject playerMsguUIPanel;
    /// <summary>
    /// Reading .material gives this renderer its own material copy. Colour changes from Start and
    /// from StartPanel's buttons therefore tint only the player.
    /// </summary>
    private void Awake()
    {
        //物体材质
        playerMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
    }
    private void Start()
    {
        characterType = CharacterType.PLAYER;
        rayPoint = transform.Find("RayPoint");//玩家的视口检测父物体
        atr = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        rig.useGravity = false;
        playerMaterial.color = AllManager.colorArr[colorIndex];
        nameLabel.text = AllManager.playerName.ToString();
        //==========
        lead_Transform = transform;
    }
    void Update()
    {
        Move();
        PerspectiveBuilding();
    }
    private void Move() {
        if (StartPanel._instance.isStartGame)
        {
            transform.Translate(transform.forward * Time.deltaTime * moveSpeed,Space.World);
        }
    }
    private void PerspectiveBuilding() {
        //玩家面对的第一个墙壁(带有Build标签的物体)
        RaycastHit _hit;
        // The ray starts one camera-to-rayPoint distance behind the camera and aims at rayPoint.
        // It crosses anything between camera and player, and hits beyond 100 units are ignored.
        Ray _ray = new Ray(Camera.main.transform.position + (Camera.main.transform.position - rayPoint.position), rayPoint.position - Camera.main.transform.position);
        if (Physics.Raycast(_ray, out _hit, 100f) && _hit.transform.tag.Equals("Build") && !_hit.transform.name.Equals("collider"))
        {
            if (rayGameObject != null && rayGameObject != _hit.transform)
            {
                Material mt = Resources.Load<Material>("Material/" + beforeMaterialName);
                rayGameObject.GetComponent<MeshRenderer>().material = mt;
                rayGameObject = null;
            }
            if (rayGameObject == null)
            {
                beforeMaterialName = _hit.transform.GetComponent<MeshRenderer>().material.name;
                // Unity names a renderer's material copy with a trailing " (Instance)", so the
                // text before the first space is kept as the asset name. Restoring later loads
                // Resources/Material/<name>, so faded building materials must sit there under
                // names with no spaces.
                int index = beforeMaterialName.IndexOf(' ', 0);
                beforeMaterialName = beforeMaterialName.Substring(0, index);
                _hit.transform.GetComponent<MeshRenderer>().material = doubleLucencyMaterial;
                rayGameObject = _hit.transform;
            }
        }
        else
        {
            if (rayGameObject != null)
            {
                Material mt = Resources.Load<Material>("Material/" + beforeMaterialName);
                rayGameObject.transform.GetComponent<MeshRenderer>().material = mt;
                rayGameObject = null;
            }
        }
        Debug.DrawLine(Camera.main.transform.position + (Camera.main.transform.position - rayPoint.position), (rayPoint.position + (rayPoint.position - Camera.main.transform.position)), Color.red);
    }
    private void Conclude(Transform o) { //碰撞事件
        if (o.transform.GetComponent<Pedestrian_Control>())
        {
            if (o.GetComponent<Pedestrian_Control>().characterType == CharacterType.PEDESTRIAN) {
                AudioManager._instance.InfectMusic_Play();
                AudioManager._instance.Shake();
                Pedestrian_Control pedCs = o.transform.GetComponent<Pedestrian_Control>();
                pedCs.SetFollow(pedCs,playerMaterial,characterType,lead_Transform);
                GoManager._instance.CreateCharacterEffect(o.transform);
            }
            else
            {
                // Sound and vibration play on any contact with another team's follower, even when
                // the steal below does not happen.
                AudioManager._instance.InfectMusic_Play();
                AudioManager._instance.Shake();
                Pedestrian_Control pedCs = o.transform.GetComponent<Pedestrian_Control>();
                EnemyAI_Control eAi_Cs = pedCs.lead_Transform.GetComponent<EnemyAI_Control>();
                // Stealing needs the player to lead strictly more. With the player and enemy both
                // at 5 nothing happens; with the player at 6, the follower switches and the enemy
                // drops to 4.
                if (eAi_Cs.takeCount < takeCount)
                {
                    pedCs.SetFollow(pedCs, playerMaterial, characterType, lead_Transform);
                    GoManager._instance.CreateCharacterEffect(o.transform);
                    //跟随领队走
                    eAi_Cs.takeCount--;
                    eAi_Cs.takeCountLabel.text = eAi_Cs.takeCount.ToString();
                }
            }
        }
        else if (o.transform.GetComponent<EnemyAI_Control>() != null)
        {
            print("player碰到敌人");
            EnemyAI_Control eAi_Cs = o.transform.GetComponent<EnemyAI_Control>();
            // An enemy leader is converted only when it has no followers left and is outnumbered,
            // for example enemy 1 against player 2.
            if (eAi_Cs.takeCount < takeCount && eAi_Cs.takeCount ==1)//只有玩家小弟比敌人多且敌人只剩下领队时才能击杀
            {
                eAi_Cs.SetFollow(eAi_Cs,playerMaterial,characterType,lead_Transform);
                print("击杀敌人");
            }

        }
    }
    private void OnCollisionEnter(Collision o) {
        Conclude(o.transform);
    }
    private void PlayerPrepare()
    {
        atr.SetInteger("PlayerAtr", 1);
        // Turning off the trigger lets OnCollisionEnter, and through it Conclude, fire. Gravity,
        // switched off in Start, comes back on here.
        GetComponent<CapsuleCollider>().isTrigger = false;
        rig.useGravity = true;
        moveSpeed = 5f;
    }
    public void PlayerStart()
    {
        Invoke("PlayerPrepare",0.6f);
    }
}
