/*
 * Uses the same recycling scheme as MyTrafficController, for vehicle traffic. Children farther
 * than distanceBWFootPathTrafficAndVehicle from currentVehicle are moved to a random diagonal
 * offset around it, with a 0.15 s pause after each move and a DelayForFootPathTraffic wait between
 * passes. Moved children are placed at y -100 and are only steered toward their first child when
 * their height ends up above 0. Every child also creeps forward each frame.
 */
using UnityEngine;
using System.Collections;

public class MyVehicleTrafficController : MonoBehaviour {
    public Transform currentVehicle;
    public float DelayForFootPathTraffic = 5.0f;
    public float distanceBWFootPathTrafficAndVehicle = 20.0f;

    private Vector3 trafficDumyPath = new Vector3(0, 0, 0);
    private WaitForSeconds tempDelay = new WaitForSeconds(0.15f);

    WaitForSeconds footPathDelay;
    // Use this for initialization
    void Start () {
        StartCoroutine(ManageFootPathTraffic());
        footPathDelay = new WaitForSeconds(DelayForFootPathTraffic);
	}

    void Update() {
        
    }

    IEnumerator ManageFootPathTraffic()
    {
        foreach (Transform traffic in this.transform)
        {
            if (Vector3.Distance(traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle)
            {
                traffic.gameObject.SetActive(false);
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                // With a distance of 20, each axis offset is between 10 and 19 units, on the
                // quadrant the remainder picks.
                switch (Random.Range(0, 100000) % 4)
                {
                    case 0:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1),-100f, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;

                    case 1:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1),-100f, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;

                    case 2:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100f, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;

                    case 3:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100f, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                }
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                traffic.gameObject.SetActive(true);
                // Turning and pathing run only when the height after re-enabling the agent is
                // above 0. The destination is the child's own first child.
                if (traffic.position.y > 0)
                {
                    traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(traffic.GetChild(0).position);
                    traffic.LookAt(traffic.GetChild(0));
                }
                yield return tempDelay;
            }
        }
        yield return footPathDelay;
        // Starting a fresh coroutine ends this pass and begins the next one.
        StartCoroutine(ManageFootPathTraffic());
    }

    void LateUpdate() {
        foreach (Transform traffic in this.transform)
        {
            // A local-space move of 0.5 units per second along each child's facing.
            traffic.Translate(Vector3.forward * 0.5f * Time.deltaTime);
        }
    }
}
