/*
 * Turns trigger contacts at a sensor child into steering flags on its Pedestrian_Control. A flag
 * is set every physics step while a collider tagged "Build" stays inside the sensor, and it is
 * cleared when that collider leaves.
 */
using UnityEngine;
using UnityEngine.AI;

public class Detection : MonoBehaviour
{
    public Pedestrian_Control pedestrian_Control;

    private void OnTriggerStay(Collider o)
    {
        // Once the pedestrian follows a lead, the sensor switches itself off, but the rest of this
        // call still runs for the current contact.
        if(pedestrian_Control.lead_Transform != null)
        {
            gameObject.SetActive(false);
        }
        if (o.transform.tag.Equals("Build"))
        {
            // The right sensor sets isLeft and the left sensor sets isRight; AvoidObstacles reads
            // the flags under those names.
            if (transform.name.Equals("Detection_Right"))
            {
                pedestrian_Control.isLeft = true;
            }
            if (transform.name.Equals("Detection_Left"))
            {
                pedestrian_Control.isRight = true;
            }
            // A CubeWall sets isCollider from either sensor, along with that sensor's side flag.
            if (o.transform.name.Equals("CubeWall"))
            {
                pedestrian_Control.isCollider = true;
            }
            
        }
    }
    private void OnTriggerExit(Collider o)
    {
        
        if (o.transform.tag.Equals("Build"))
        {
            if (transform.name.Equals("Detection_Right"))
            {
                pedestrian_Control.isLeft = false;
            }
            if (transform.name.Equals("Detection_Left"))
            {
                pedestrian_Control.isRight = false;
            }
            if (o.transform.name.Equals("CubeWall"))
            {
                pedestrian_Control.isCollider = false;
            }
        }
    }
}
