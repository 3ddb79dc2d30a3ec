/*
 * Moves a pedestrian that either wanders and steers around buildings or, once it has a
 * lead_Transform, walks toward that lead and converts the pedestrians it bumps into. Detection
 * sensors write isLeft, isRight and isCollider, and AvoidObstacles turns these into yaw each frame
 * while the pedestrian has no lead. SetFollow runs on the bumping pedestrian with the bumped one
 * as its argument: it recolours, retags and reparents the target and raises the lead's takeCount.
 * A pedestrian already tagged Player at Start becomes a frozen player follower. It is released the
 * first frame the player moves, and from then on it follows like the others.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Pedestrian_Control : MonoBehaviour
{
    /// <summary>
    /// 角色类型
    /// </summary>
    public CharacterType characterType;

    /// <summary>
    /// 随机转向
    /// </summary>
    int randomRotateNum;
    /// <summary>
    /// Both values are drawn once at Start. randomRotateNum is 1 or 2 and picks the turn direction;
    /// randomRotateDuration is 0.8 to 2 seconds of forced turning.
    /// </summary>
    float randomRotateDuration;

    /// <summary>
    /// 父级Transform
    /// </summary>
    [HideInInspector]
    public Transform lead_Transform;

    /// <summary>
    /// 游戏对象
    /// </summary>
    public Transform character;

    /// <summary>
    /// 标识帽
    /// </summary>
    public GameObject cap;

    /// <summary>
    /// 动画
    /// </summary>
    [HideInInspector]
    public Animator atr;

    /// <summary>
    /// 材质
    /// </summary>
    [HideInInspector]
    public Material pedestrianMaterial;

    /// <summary>
    /// 碰撞控制器
    /// </summary>
    private CharacterController characterController;

    /// <summary>
    /// 右侧检测到物体
    /// </summary>
    [HideInInspector]
    public bool isRight;

    /// <summary>
    /// 左侧检测到物体
    /// </summary>
    [HideInInspector]
    public bool isLeft;

    /// <summary>
    /// 正前方检测到墙
    /// </summary>
    [HideInInspector]
    public bool isCollider;

    /// <summary>
    ///是否为被控制随机误差转向 
    /// </summary>
    public bool isRandomTimeRotate;

    
    /// <summary>
    /// 是否Player拖尾
    /// </summary>
    private bool isPlayerChild;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed = 3f;

    /// <summary>
    /// 转弯速度
    /// </summary>
    private float rotateSpeed = 100f;

   

    private void Start()
    {
        // Every pedestrian starts neutral and white whatever the Inspector holds; PlayerChild may
        // then claim it for the player.
        characterType = CharacterType.PEDESTRIAN;
        pedestrianMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
        pedestrianMaterial.color = Color.white;
        atr = GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
        randomRotateNum = Random.Range(1, 3);
        randomRotateDuration = Random.Range(0.8f, 2f);
        // PlayerChild runs last because it uses atr, the material and characterController, which
        // are fetched above.
        PlayerChild();
    }
    

    /// <summary>
    /// Movement runs before IsWallRotate, so a forced turn started in AvoidObstacles already
    /// applies this frame, after the step forward.
    /// </summary>
    private void LateUpdate()
    {
        SetEndPositionMove();
        IsWallRotate();
        
        // A frozen player follower copies the player's colour every frame. It is released the
        // first frame the player's moveSpeed is non-zero, after which it re-enables its controller
        // and walks toward lead_Transform.
        if (isPlayerChild)
        {
            Player_Control playerCs = GameObject.Find("Player").GetComponent<Player_Control>();
            if (pedestrianMaterial.color != playerCs.playerMaterial.color)
            {
                pedestrianMaterial.color = playerCs.playerMaterial.color;
            }
            if (playerCs.moveSpeed != 0)
            {
                characterController.enabled = true;
                moveSpeed = 5;
                isPlayerChild = false;
            }
        }
    }
    

    //Player自成一族
    private void PlayerChild()
    {
        

        // Only objects tagged Player before Start take this path. While frozen, SetEndPositionMove
        // falls through to AvoidObstacles, so the pedestrian may turn in place at speed 0.
        if (transform.tag.Equals("Player"))
        {
            characterType = CharacterType.PLAYER;
            Transform lead = GameObject.Find("Player").transform;
            moveSpeed = 0;
            atr.SetInteger("PedestrianAtr", 1);
            lead_Transform = lead.transform;
            pedestrianMaterial.color = lead.GetComponent<Player_Control>().playerMaterial.color;
            characterController.enabled = false;
            isPlayerChild = true;
            GoManager._instance.CreateCharacterEffect(transform);
        }
    }

    /// <summary>
    /// 与行人碰撞
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit o)
    {
        //先判断lead_Transform是否把自己设置为父类了,在判断碰撞的物体是否有Pedestrian脚本
        if (lead_Transform != null && !isPlayerChild)
        {
            

            // Contacts convert only while lead_Transform is set and the pedestrian is not frozen;
            // a wandering pedestrian or a frozen player follower ignores them.
            if (o.transform.GetComponent<Pedestrian_Control>() != null)
            {
                //行人是否是Pedestrian类型,不是就是已经被感染了
                if (o.transform.GetComponent<Pedestrian_Control>().characterType == CharacterType.PEDESTRIAN)
                {
                    // The sound and shake play only when the chain belongs to the player.
                    if (lead_Transform.tag.Equals("Player")){
                        //感染播放音效
                        AudioManager._instance.InfectMusic_Play();
                        AudioManager._instance.Shake();
                    }
                    Pedestrian_Control pCs = o.transform.GetComponent<Pedestrian_Control>();
                    // The new follower is given this pedestrian's lead_Transform rather than this
                    // pedestrian, so every follower walks straight toward the original lead.
                    SetFollow(pCs, pedestrianMaterial, characterType, lead_Transform);
                    GoManager._instance.CreateCharacterEffect(o.transform);
                }
            }
            else if (o.transform.GetComponent<EnemyAI_Control>() != null){
                print("碰到敌人");
                //被敌人碰撞

            }else if (o.transform.GetComponent<Player_Control>()){
                print("碰到Player");
                //与Player碰撞
            }


        }

    }

    /// <summary>
    /// 主动移动
    /// </summary>
    private void SetEndPositionMove()
    {

        // Followers face their lead by yaw only and keep their own height. At distance 3 they walk
        // at 5 units per second; at 1 they stand still and only turn.
        if (lead_Transform != null && !isPlayerChild)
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
        }else{
            //自由转弯服从自然随机,一定角度
            AvoidObstacles();
        }
        //自由移动
        characterController.Move(transform.forward * Time.deltaTime * moveSpeed);
    }

    /// <summary>
    /// 拖尾方法
    /// </summary>
    /// <param name="pControl">被拖尾</param>
    /// <param name="pMaterial">被视为的材质</param>
    /// <param name="type">身份</param>
    /// <param name="lead">自己</param>
    public void SetFollow(Pedestrian_Control pControl, Material pMaterial, CharacterType type, Transform lead)
    {
        // Every change lands on pControl, and this instance only supplies the call. Converted
        // pedestrians are grouped under infectedPersonList, one layer above their lead.
        pControl.pedestrianMaterial.color = pMaterial.color;
        pControl.atr.SetInteger("PedestrianAtr", 1);
        pControl.characterType = type;
        pControl.lead_Transform = lead;
        pControl.tag = lead.tag;
        pControl.transform.SetParent(GoManager._instance.infectedPersonList);
        pControl.gameObject.layer = lead.gameObject.layer + 1;

        if (lead.tag.Equals("Player"))
        {
            // The cap appears only on player followers. The lead's takeCount rises by one per
            // conversion and its label shows the new value.
            pControl.cap.SetActive(true);
            lead.GetComponent<Player_Control>().takeCount++;
            lead.GetComponent<Player_Control>().takeCountLabel.text = lead.GetComponent<Player_Control>().takeCount.ToString();
        }
        else
        {
            if (lead.GetComponent<EnemyAI_Control>() == null)
            {
                Debug.LogError("父类异常,没有合理的控制脚本!!");
            }
            else
            {
                lead.GetComponent<EnemyAI_Control>().takeCount++;
                lead.GetComponent<EnemyAI_Control>().takeCountLabel.text = lead.GetComponent<EnemyAI_Control>().takeCount.ToString();
            }
        }
    }

    /// <summary>
    /// 避障
    /// </summary>
    private void AvoidObstacles()
    {
        

        // A single side flag gives a steady turn at rotateSpeed degrees per second, about 100 ×
        // 1/60 ≈ 1.7 degrees per frame at 60 fps.
        if (isRight && !isLeft && !isCollider)
        {
            transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
        }
        else if (isLeft && !isRight && !isCollider){
            transform.Rotate(Vector3.down * Time.deltaTime * rotateSpeed);
        }
        else if (isLeft && isRight && !isCollider){
            // With both sides blocked and no wall ahead, randomRotateNum fixes the direction, so
            // this pedestrian always turns the same way here.
            if(randomRotateNum == 1){
                transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
            }else{
                transform.Rotate(Vector3.down * Time.deltaTime * rotateSpeed);
            }
        }
        else if (isLeft && isRight && isCollider){
            // Boxed in on both sides and ahead: the flags clear and the fixed-side turn runs for
            // randomRotateDuration seconds. A wall with fewer than two side flags matches no
            // branch, so there is no turn.
            isRandomTimeRotate = true;
            isLeft = false;
            isRight = false;
            isCollider = false;
            // Invoke finds RandomRotateTime by its name string, so renaming that method would
            // leave the forced turn running forever.
            Invoke("RandomRotateTime", randomRotateDuration);
        }
    }

    private void RandomRotateTime()
    {
        // Ends the forced turn. The flags were cleared in AvoidObstacles, so only new sensor
        // contacts set them again.
        isRandomTimeRotate = false;
    }

    private void IsWallRotate()
    {
        if (isRandomTimeRotate)
        {
            // The forced turn uses the same randomRotateNum direction as the both-sides case. It
            // runs every frame while isRandomTimeRotate holds, on top of any AvoidObstacles turn.
            if (randomRotateNum == 1){
                transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
            }else{
                transform.Rotate(Vector3.down * Time.deltaTime * rotateSpeed);
            }
        }
    }
}
