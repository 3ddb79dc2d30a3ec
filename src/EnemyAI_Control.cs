/*
 * Drives an AI character that starts as its own lead. It gets a random colour, keeps its label
 * facing the camera while it is near the player, and converts pedestrians it touches into
 * followers. A touched pedestrian is passed to Pedestrian_Control.SetFollow with this character's
 * material, type and lead_Transform, which raises this character's takeCount. SetEndPositionMove
 * steers only once lead_Transform points somewhere else. SetFollow is what retargets it, and it
 * destroys aiPath and seeker on the instance it is called on.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyAI_Control : MonoBehaviour
{
    public CharacterType characterType;

    /// <summary>
    /// 父级Transform
    /// </summary>
    [HideInInspector]
    public Transform lead_Transform;
    /// <summary>
    /// 本体
    /// </summary>
    public Transform character;
    /// <summary>
    /// Canvas
    /// </summary>
    [HideInInspector]
    public Transform canvas;

    /// <summary>
    /// Player脚本
    /// </summary>
    private Player_Control playerCs;

    /// <summary>
    /// 计数器
    /// </summary>
    public Text takeCountLabel;

    /// <summary>
    /// 名字Label
    /// </summary>
    public Text nameLabel;

    /// <summary>
    /// Childen层级
    /// </summary>
    [HideInInspector]
    public int childLayer;

    /// <summary>
    /// 名字
    /// </summary>
    [HideInInspector]
    public string enemyName;

    /// <summary>
    /// 动画
    /// </summary>
    [HideInInspector]
    public Animator atr;

    /// <summary>
    /// 材质
    /// </summary>
    [HideInInspector]
    public Material EnemyMaterial;

    /// <summary>
    /// AI寻路脚本
    /// </summary>
    [HideInInspector]
    public AIPath aiPath;

    [HideInInspector]
    public Seeker seeker;

    /// <summary>
    /// 碰撞控制器
    /// </summary>
    private CharacterController characterController;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float moveSpeed = 5f;

    /// <summary>
    /// 拖尾数
    /// </summary>
    [HideInInspector]
    public int takeCount = 1;

    private void Start()
    {
        // Three independent 0..1 channels give each character a random colour. Reading .material
        // gives this renderer its own material instance, so the colour change stays on this
        // character.
        float randomA = Random.Range(0f,1f);
        float randomB = Random.Range(0f, 1f);
        float randomC = Random.Range(0f, 1f);
        EnemyMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
        EnemyMaterial.color = new Color(randomA, randomB, randomC);
       
        // Needs an object named Player that carries Player_Control to exist at Start; Update
        // measures distance to it every frame.
        playerCs = GameObject.Find("Player").GetComponent<Player_Control>();

        canvas = transform.Find("Canvas");

        atr = GetComponent<Animator>();
        atr.SetInteger("PedestrianAtr", 1);

        aiPath = GetComponent<AIPath>();
        // aiPath.speed is copied only here, so later moveSpeed changes in SetEndPositionMove are
        // not passed to it.
        aiPath.speed = moveSpeed;
        seeker = GetComponent<Seeker>();

        characterController = GetComponent<CharacterController>();

        // Pointing lead_Transform at itself marks this character as a lead, and SetEndPositionMove
        // does nothing while that holds.
        lead_Transform = transform;

        // The label shows the name that GoManager.CreateEnemys assigned.
        nameLabel.text = enemyName;

    }

    private void Update()
    {
        SetEndPositionMove();

        // The label turns toward the camera only within 20 units of the player; at 25 units it
        // keeps its last facing.
        if (Vector3.Distance(transform.position, playerCs.transform.position) < 20f){
            canvas.LookAt(Camera_Manager._instance.transform);
        }
    }


    /// <summary>
    /// 与行人碰撞
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit o)
    {
        // Only a Pedestrian_Control still typed PEDESTRIAN is converted; one already given another
        // type by SetFollow is ignored.
        if (o.transform.GetComponent<Pedestrian_Control>() && o.transform.GetComponent<Pedestrian_Control>().characterType == CharacterType.PEDESTRIAN)
        {
            //行人是否是Pedestrian类型,不是就是已经被感染了
            Pedestrian_Control pCs = o.transform.GetComponent<Pedestrian_Control>();
            //设置为父类
            pCs.SetFollow(pCs, EnemyMaterial, characterType, lead_Transform);
            //创建感染的特效
            GoManager._instance.CreateCharacterEffect(o.transform);
        }
        else if (o.transform.GetComponent<EnemyAI_Control>() != null) {
            print("敌人碰到其他敌人");
        }
        else if (o.transform.GetComponent<Player_Control>())
        {
            print("敌人碰到玩家");
        }
    }

    /// <summary>
    /// 主动移动
    /// </summary>
    private void SetEndPositionMove()
    {
            // A follower within 1.5 units of its lead gets speed 0 and otherwise 5. At 1.2 units
            // it still turns to face the lead but stays in place.
            if (lead_Transform != transform)
            {
                //限制人群,保持距离
                if (Vector3.Distance(transform.position, lead_Transform.position) < 1.5f)
                {
                    moveSpeed = 0;
                }else{
                    moveSpeed = 5;
                }
                //匀速转弯不规范移动
                transform.LookAt(new Vector3(lead_Transform.position.x, transform.position.y, lead_Transform.position.z));
                //自由移动
                characterController.Move(transform.forward * Time.deltaTime * moveSpeed);
            }
        }
    

    /// <summary>
    /// 拖尾方法
    /// </summary>
    /// <param name="enemyCs">被拖尾</param>
    /// <param name="eMaterial">被视为的材质</param>
    /// <param name="type">身份</param>
    /// <param name="lead">自己</param>
    public void SetFollow(EnemyAI_Control enemyCs, Material eMaterial, CharacterType type, Transform lead)
    {
        // The follower takes the lead's colour, type and tag, and its layer is set one above the
        // lead's layer.
        enemyCs.EnemyMaterial.color = eMaterial.color;
        enemyCs.characterType = type;
        enemyCs.lead_Transform = lead;
        enemyCs.tag = lead.tag;
        // Hiding the follower's canvas hides its name and counter labels.
        enemyCs.canvas.gameObject.SetActive(false);
        enemyCs.gameObject.layer = lead.gameObject.layer + 1;

        //销毁自动导航
        Destroy(aiPath);
        Destroy(seeker);

        // A Player-tagged lead is counted through Player_Control. Any other lead must carry
        // EnemyAI_Control, otherwise only an error is logged and no count changes.
        if (lead.tag.Equals("Player")){
            lead.GetComponent<Player_Control>().takeCount++;
            lead.GetComponent<Player_Control>().takeCountLabel.text = lead.GetComponent<Player_Control>().takeCount.ToString();
        }else{
            if (lead.GetComponent<EnemyAI_Control>() == null){
            Debug.LogError("父类异常,没有合理的控制脚本!!");
            }else{
                lead.GetComponent<EnemyAI_Control>().takeCount++;
                lead.GetComponent<EnemyAI_Control>().takeCountLabel.text = lead.GetComponent<EnemyAI_Control>().takeCount.ToString();
            }
        }
    }
}
