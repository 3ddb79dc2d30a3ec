/*
 * Spawns 150 children from the plyaer prefab at Start, each at height 1 and at random integer
 * local x and z from -5 to 5.
 */
using UnityEngine;

public class AstarMove : MonoBehaviour
{
    public GameObject plyaer;

    private void Start()
    {
        for (int i = 0; i < 150; i++)
        {
            int xRandom = Random.Range(-5, 6);
            int zRandom = Random.Range(-5,6);
            GameObject current = Instantiate(plyaer, transform);
            current.transform.localPosition = new Vector3(xRandom,1,zRandom);

        }
        
    }
}
