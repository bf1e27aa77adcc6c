/*
 * Runs a vehicle's doors and the paths passengers take into its seats. OpenDoors and CloseDoors
 * give each door an Animator controller picked by which half of the doors array it is in.
 * CloseDoors also frees every seat. Passengers ask for an entry path, and a free child of
 * vehicleEneterencePaths is picked at random and marked taken. Trigger colliders track when the
 * vehicle is in the tunnel, and touching water shows the level-failed dialog.
 */
using UnityEngine;
using SWS;

public class VehicleController : MonoBehaviour
{
    /// <summary>
    /// Expected order is left open, right open, left close, right close, matching the indices 0 to
    /// 3 used by OpenDoors and CloseDoors.
    /// </summary>
    public RuntimeAnimatorController[] doorOpenCloseAnimatior;
    public GameObject[] doors;
    public Transform vehicleEneterencePaths, passengerDirection;

    public GameObject parkingCamera;

    /// <summary>
    /// One flag per child of vehicleEneterencePaths, where each child is one seat's entry path;
    /// true means a passenger has claimed that seat.
    /// </summary>
    private bool[] ocupiedSeatList;
    public HUD mHUD;
    public Transform mCamera;

    int randIndex = 0;

    public bool isGoingFromTurnel;

    // Use this for initialization
    void Start()
    {

        // The array is created here, so getInSideTheVehiclePath and CloseDoors must not run before
        // Start.
        ocupiedSeatList = new bool [vehicleEneterencePaths.childCount];
    }

    public void OpenDoors()
    {
        if (doors != null)
        {
            for (int i = 0; i < doors.Length; i++)
            {

                // Integer division splits the array: with 4 doors, indices 0 and 1 get the first
                // controller and 2 and 3 get the second. With 5 doors the split is still at 2, so
                // the odd door goes to the second half.
                if (i < doors.Length / 2)
                {
                    doors[i].GetComponent<Animator>().runtimeAnimatorController = doorOpenCloseAnimatior[0];
                }
                else
                {
                    doors[i].GetComponent<Animator>().runtimeAnimatorController = doorOpenCloseAnimatior[1];
                }

                // Enabling the Animator starts the newly assigned controller playing.
                doors[i].GetComponent<Animator>().enabled = true;
            }

        }
    }

    public void CloseDoors()
    {
        if (doors != null)
        {
            for (int i = 0; i < doors.Length; i++)
            {
					
                if (i < doors.Length / 2)
                {
                    doors[i].GetComponent<Animator>().runtimeAnimatorController = doorOpenCloseAnimatior[2];
                }
                else
                {
                    doors[i].GetComponent<Animator>().runtimeAnimatorController = doorOpenCloseAnimatior[3];
                }
                doors[i].GetComponent<Animator>().enabled = true;
            }

        }

        // Closing the doors frees every seat, so the next boarding starts with all paths free.
        ResetPath();
    }

    public PathManager getInSideTheVehiclePath()
    {

        while(true) {
            // Draws an integer from 0 to 99999 and maps it to a child index with the modulo. The
            // loop keeps drawing until it finds a seat that is not yet taken.
            randIndex = Random.Range(0 , 100000) % vehicleEneterencePaths.childCount;

            if(!ocupiedSeatList[randIndex]) {

                ocupiedSeatList[randIndex] = true;
                break;

            }
        }

        // Child index and seat flag share the same number, so the returned path belongs to the
        // seat just marked taken.
        return vehicleEneterencePaths.GetChild(randIndex).GetComponent <PathManager>();


    }

    void ResetPath() {

        for ( int i = 0 ; i < ocupiedSeatList.Length; i++  ) {

            ocupiedSeatList[i] = false;

        }

    }


    void OnTriggerEnter(Collider other)
    {
        // The flag blocks both branches while set, so entering the tunnel or the water again does
        // nothing until OnTriggerExit clears it.
        if(!isGoingFromTurnel && other.name == "UnderGroundTurnel") {
            isGoingFromTurnel = true;


        }  else if (!isGoingFromTurnel && other.name == "Water") {
            // Only leaving the tunnel collider clears this flag, so after a water hit it stays set
            // and later water or tunnel contacts are ignored.
            isGoingFromTurnel = true;

            mHUD.showLevelFailedDialogWithDelay(1.0f);
            // Moves the camera under the vehicle's own parent, so it no longer sits in a hierarchy
            // that the vehicle moves.
            mCamera.parent = this.transform.parent;
        }
    }


    void OnTriggerExit(Collider other) {
        if(other.name == "UnderGroundTurnel") {
            isGoingFromTurnel = false;
        }
    }
}
