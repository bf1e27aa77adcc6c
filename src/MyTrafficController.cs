/*
 * Keeps a pool of pedestrian objects, the children of this transform, near the player's vehicle.
 * Any child farther than distanceBWFootPathTrafficAndVehicle from it is moved to a random point
 * around it, and every child walks slowly forward each frame. The coroutine checks all children,
 * pausing 0.15 s after each one it moves, waits DelayForFootPathTraffic seconds, then starts
 * itself again. SetCurrentVehicle changes which transform it follows.
 */
using UnityEngine;
using System.Collections;

public class MyTrafficController : MonoBehaviour {
    public Transform currentVehicle;
    public float DelayForFootPathTraffic = 5.0f;
    public float distanceBWFootPathTrafficAndVehicle = 30.0f;

    private Vector3 trafficDumyPath = new Vector3(0, 0, 0);
    private WaitForSeconds tempDelay = new WaitForSeconds(0.15f);

    Vector3 trafficEulerAngles;

    WaitForSeconds footPathDelay;
    // Use this for initialization
    void Start () {
        StartCoroutine(ManageFootPathTraffic());
        footPathDelay = new WaitForSeconds(DelayForFootPathTraffic);
	}

    IEnumerator ManageFootPathTraffic()
    {
        // Moved children face the vehicle's yaw plus 45 degrees, read once per pass.
        trafficEulerAngles = new Vector3(0, currentVehicle.localEulerAngles.y + 45,0);
        foreach (Transform traffic in transform)
        {
            if (Vector3.Distance(traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle)
            {
                // The object and its NavMeshAgent are off while the position is changed and are
                // turned back on after.
                traffic.gameObject.SetActive(false);
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                // The remainder picks one of four diagonal quadrants. Each axis offset is a float
                // from 10 to distance - 1, so with 30 a child lands 10 to 29 units away on both x
                // and z.
                switch (Random.Range(0, 100000)%4)
                {
                    case 0:
                        traffic.position = new Vector3( currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle-1), 0.05f, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 1:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), 0.05f, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 2:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), 0.05f, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 3:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), 0.05f, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                }
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                traffic.gameObject.SetActive(true);
                if(traffic.position.y >0)
                    traffic.localEulerAngles = trafficEulerAngles;
                yield return tempDelay;
            }
        }
        yield return footPathDelay;
        // Starting a fresh coroutine and letting this one end repeats the pass for as long as
        // coroutines keep running on this component.
        StartCoroutine(ManageFootPathTraffic());
    }

    void LateUpdate() {
        foreach(Transform traffic in this.transform)
        {
            // Translate uses local space by default, so each child moves 0.5 units per second
            // along its own facing.
            traffic.Translate(Vector3.forward * 0.5f * Time.deltaTime);
        }
    }

    public void SetCurrentVehicle(Transform pCurrentVehicle) {
        currentVehicle = pCurrentVehicle;
    }
}
