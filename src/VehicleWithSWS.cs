using UnityEngine;
using System.Collections;
using SWS;

/// <summary>
/// Drives one traffic car along a spline path and stops it behind other vehicles. Start snaps the
/// car to its path's start waypoint and sets the spline speed. Entering a vehicle trigger pauses
/// the spline, stops the wheel animators and lights the brake lights. Leaving the trigger schedules
/// a resume after a random wait. If the car stays stopped against traffic for 5 seconds, it is put
/// back at its start waypoint and moving again.
/// </summary>
public class VehicleWithSWS : MonoBehaviour {



    /// <summary>
    /// Indices 0 and 1 are used throughout, so at least two lights must be assigned.
    /// </summary>
    public Light[] breakLights;
	public Transform[] wheels;
	public float vehicleMaxSpeed = 10.0f;

	splineMove mSplineMove;
	/// <summary>
	/// Shared by all three trigger handlers and the resume coroutine; a resume only happens while
	/// this is false.
	/// </summary>
	bool isVehicleStopped;

	/// <summary>
	/// Seconds spent stopped while touching a VehicleTraffic collider; it is reset to 0 on each
	/// stop and each release.
	/// </summary>
	float stayTime;

	void Start () {

		mSplineMove = GetComponent <splineMove> ();
		// The speed is fixed at 15 here.
		mSplineMove.speed = 15.0f;

		// Places the car on the waypoint its spline starts from, so it begins exactly on the path.
		transform.position = mSplineMove.pathContainer.GetComponent <PathManager> ().waypoints [mSplineMove.startPoint].position;

		breakLights [0].enabled = false;
		breakLights [1].enabled = false;


	}


	void WheelsMovements (bool isWheelMove) {
		foreach(Transform t in wheels) {
			t.GetComponent <Animator> ().enabled = isWheelMove;
		}
	}



	void OnTriggerEnter (Collider collider) {

		// Ignored while already stopped, so a second vehicle entering does not restart stayTime.
		if(!isVehicleStopped) {
            if (collider.tag == "Vehicle" || collider.tag == "VehicleTraffic")
                {

				isVehicleStopped = true;

                // Pauses with zero delay, so the car halts at once.
                mSplineMove.Pause(0.0f);
                WheelsMovements(false);


                stayTime = 0.0f;

                breakLights [0].enabled = true;
                breakLights [1].enabled = true;

			}
		}
	}


	void OnTriggerExit (Collider collider) {

		if(isVehicleStopped) {
            if (collider.tag == "Vehicle" || collider.tag == "VehicleTraffic")
                {

				isVehicleStopped =  false;
                // The resume waits 5 to 15 seconds and is skipped if another vehicle stops the car
                // again during that wait.
                StartCoroutine(VehicleStartAgain());

                stayTime = 0.0f;
        		breakLights [0].enabled = false;
        		breakLights [1].enabled = false;

			}
		}
	}


    void OnTriggerStay(Collider collider) { 

		// While the car is moving and touches anything that is not a vehicle, the lights go off
		// and a delayed resume is started. This happens on every physics step the contact lasts.
		if(!isVehicleStopped && (collider.tag != "Vehicle" && collider.tag != "VehicleTraffic")) {
			breakLights [0].enabled = false;
			breakLights [1].enabled = false;
            StartCoroutine(VehicleStartAgain());
		} else if ( isVehicleStopped &&  collider.tag ==  "VehicleTraffic" ) { 

			// Time.deltaTime adds up the stopped time across consecutive stay callbacks; for
			// example, 0.02 seconds per step reaches 5 seconds after 250 steps.
			stayTime += Time.deltaTime;

		    if (stayTime >= 5f ) {
				isVehicleStopped =  false;
                // Clearing the flag first means a pending or later VehicleStartAgain can also
                // resume the car.
                ResetVehicleAgain();
			}
		}

    }


	IEnumerator VehicleStartAgain () {
		// Random.Range with float bounds picks a wait anywhere from 5 to 15 seconds.
		yield return  new WaitForSeconds (Random.Range (5f, 15f));

		if(!isVehicleStopped) {
    		mSplineMove.Resume();
            WheelsMovements(true);

    		breakLights [0].enabled = false;
    		breakLights [1].enabled = false;
		}
    }

    void ResetVehicleAgain () {
        
		// Moving the car back to its start waypoint clears a jam that lasted too long, and the
		// spline then resumes from its paused state.
		transform.position = mSplineMove.pathContainer.GetComponent <PathManager> ().waypoints [mSplineMove.startPoint].position;
        mSplineMove.Resume();
        WheelsMovements(true);

        breakLights[0].enabled = false;
        breakLights[1].enabled = false;

    }
}
