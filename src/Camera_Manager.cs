/*
 * Moves the camera's parent onto the player each frame, so the camera's own offset and angle under
 * that parent give a fixed follow view.
 */
using UnityEngine;

public class Camera_Manager : MonoBehaviour
{
    public static Camera_Manager _instance;

    private Transform player;
    private Transform cameraPoint;

    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        cameraPoint = transform.parent; //相机的父物体
        // Needs a scene object named exactly Player. The follow runs in LateUpdate, after the
        // player's Update movement in the same frame.
        player = GameObject.Find("Player").transform;
        //设置相机的父对象的位置为玩家的中心位置
        cameraPoint.position = player.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //使相机的父对象的位置和玩家的位置一致
        cameraPoint.position = player.position;
    }
}
