// Stand-ins for the A* Pathfinding Project's AIPath and Seeker: empty components. No script gives
// AIPath a destination, so rivals do not roam by themselves.
using UnityEngine;

public class AIPath : MonoBehaviour
{
    public float speed;
}

public class Seeker : MonoBehaviour
{
}
