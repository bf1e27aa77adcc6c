/*
 * Runs one parking stop. At least four Vehicle-tagged colliders must stay inside this trigger
 * until the stay time fills, and the HUD parking meter shows progress. Then the lot turns the
 * vehicle to its own yaw plus 180 degrees, removes its colliders, minimap item and children, and
 * hands off to passenger flow: passengersUp walk the vehicle's inside path as children of the bus,
 * while passengersDown walk it reversed. IncreaseUpCounter and IncreaseDownCounter count arrivals.
 * Once both groups are done, CloseDoor activates nextParkingLot or, with no next lot, asks the HUD
 * for level complete.
 */
using UnityEngine;
using SWS;
using System.Collections;
using UnityEngine.SceneManagement;

public class ParkingController : MonoBehaviour
{
    public GameObject nextParkingLot;
    public GameObject[] passengersUp, passengersDown;
    public float timeRequiredForParkingStay = 5.0f;

    /// <summary>
    /// triggerCounter counts Vehicle-tagged colliders inside the trigger. upCounter and downCounter
    /// count passengers reported done.
    /// </summary>
    private int triggerCounter = 0, upCounter = 0, downCounter = 0;
    private bool isVehicleStayInParking = false;
    private float currentStayTime;
    private HUD mHUD;
    void Start()
    {
        mHUD = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
        // Each waiting passenger gets a random animation: a value from 0 to 9999 taken modulo 3
        // picks dance 1, dance 2 or idle.
        if (passengersUp != null && passengersUp.Length > 0)
        {
            for (int i = 0; i < passengersUp.Length; i++)
            {
                switch (Random.Range(0,10000)%3)
                {
                    case 0:
                        passengersUp[i].GetComponent<Animator>().SetBool("isDance01",true);
                        break;
                    case 1:
                        passengersUp[i].GetComponent<Animator>().SetBool("isDance02", true);
                        break;
                    case 2:
                        passengersUp[i].GetComponent<Animator>().SetBool("isIdle", true);
                        break;
                    default:
                        passengersUp[i].GetComponent<Animator>().SetBool("isIdle", true);
                        break;
                }
                
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Vehicle")
        {
            triggerCounter++;
            // Child 2 is hidden as soon as any Vehicle collider enters and is not shown again on
            // exit.
            transform.GetChild(2).gameObject.SetActive(false);
            // Timing starts from zero only once four colliders are in, and any further collider
            // entering restarts it from zero.
            if (triggerCounter >= 4) { 
                currentStayTime = 0f;
                isVehicleStayInParking = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Vehicle")
        {
            triggerCounter--;
            // Dropping below four colliders stops timing and resets the HUD meter to 0 of 5. The
            // HUD is looked up again if the cached reference is null.
            if (triggerCounter < 4) {
                isVehicleStayInParking = false;
                if (mHUD != null)
                {
                    mHUD.FilledParkingSprite(0, 5);
                }
                else {
                    mHUD = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
                    mHUD.FilledParkingSprite(0, 5);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (isVehicleStayInParking && other.tag=="Vehicle")
        {
            // This runs once per Vehicle collider per physics step, so each adds its share of the step.
            currentStayTime += Time.deltaTime / triggerCounter;
            if (mHUD != null)
            {
                mHUD.FilledParkingSprite(currentStayTime, timeRequiredForParkingStay);
            }
            else
            {
                mHUD = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
                mHUD.FilledParkingSprite(currentStayTime, timeRequiredForParkingStay);
            }
            // With four colliders each adding a quarter of the step, 5 s of stay reaches a
            // timeRequiredForParkingStay of 5.
            if (currentStayTime >= timeRequiredForParkingStay)
            {
                // Clearing the flag first keeps the Stay callbacks of the other colliders in the
                // same step from running this block again.
                isVehicleStayInParking = false;
                // other is taken as two levels below the vehicle root, and that root is turned to
                // face the lot's yaw plus 180 degrees.
                other.transform.parent.parent.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z);
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
                mHUD.showDoorOpenBTN();
                // Removing every BoxCollider stops this lot from triggering again.
                BoxCollider[] colliders = GetComponents<BoxCollider>();
                for (int i = 0; i < colliders.Length; i++) {
                    Destroy(colliders[i]);
                }
                foreach (Transform child in transform) {
                    child.gameObject.SetActive(false);
                }
                StartPassengerGoingInSideTheVehicle(other.transform);
            }

        }
    }
    //  |------------------------< CHANGE CONJECTION WITH VEHICLE & PASSENGERS >-----------------------|///
    public void StartPassengerGoingInSideTheVehicle(Transform bus) {
       
        if (bus.parent.parent.GetComponent<VehicleController>())
        {
            VehicleController controller = bus.parent.parent.GetComponent<VehicleController>();
            // && binds tighter than ||, so passengers are handled when either array is non-empty.
            // Both coroutines start, and each skips an empty group.
            if (passengersUp != null && passengersUp.Length > 0 || (passengersDown != null && passengersDown.Length > 0)) {
                bus.parent.parent.GetComponent<Rigidbody>().isKinematic = true;
                StartCoroutine(StartPassengerBoardingTheVehicle(controller, bus));
                StartCoroutine(StartPassengerGoingOutsideTheVehicle(controller, bus));
            }
            else if (nextParkingLot != null)
            {
                // With no passengers the next lot is shown. CloseDoor then shows the door-close
                // button and performs the same switch again.
                nextParkingLot.SetActive(true);
                gameObject.SetActive(false);
                CloseDoor();
            }else
                mHUD.showLevelCompleteDialogWithDelay(5);
        }
        else {
            Debug.Log("Vehicle Controller Not Found");
        }
    }

    /// <summary>
    /// Walks passengersUp into the bus. Each is parented to the bus and
    /// sent along the vehicle's inside path, 0 to 2.5 s apart.
    /// </summary>
    IEnumerator StartPassengerBoardingTheVehicle(VehicleController vehicle, Transform bus) {
        // A near-zero wait still yields, so the work begins on a later frame.
        yield return new WaitForSeconds(0.0001f);
        if (passengersUp != null && passengersUp.Length > 0)
        {
            vehicle.GetComponent<Rigidbody>().isKinematic = true;
            for (int i = 0; i < passengersUp.Length; i++) {
                passengersUp[i].GetComponent<Animator>().SetBool("isIdle", false);
                passengersUp[i].GetComponent<Animator>().SetTrigger("MoveState");
                passengersUp[i].GetComponent<Animator>().SetBool("isWalking", true);
            }
            
                for (int i = 0; i < passengersUp.Length; i++)
                {
                    // Parenting to bus makes the passenger move with the vehicle. The path comes
                    // from the vehicle, and the capsule collider stays off while walking.
                    passengersUp[i].transform.parent = bus;
                    passengersUp[i].GetComponent<splineMove>().SetPath(vehicle.getInSideTheVehiclePath());
                    passengersUp[i].GetComponent<CapsuleCollider>().enabled = false;
                    passengersUp[i].GetComponent<splineMove>().enabled = true;
                    passengersUp[i].GetComponent<Animator>().SetBool("isWalking", true);
                    passengersUp[i].GetComponent<Animator>().SetTrigger("MoveState");
                    passengersUp[i].GetComponent<Animator>().SetBool("isIdle", false);
                    yield return new WaitForSeconds(Random.Range(0.0f, 2.5f));
                }
        }
    }

    IEnumerator StartPassengerGoingOutsideTheVehicle(VehicleController vehicle, Transform bus) {
        yield return new WaitForSeconds(0.0001f);
        if (passengersDown != null && passengersDown.Length > 0) { 
            vehicle.GetComponent<Rigidbody>().isKinematic = true;
            for (int i = 0; i < passengersDown.Length; i++)
            {
                passengersDown[i].gameObject.SetActive(true);
                // Leaving passengers are parented to the vehicle's parent rather than the bus and
                // walk the path in reverse. The vehicle's path is used only when none is set yet.
                passengersDown[i].transform.parent = vehicle.transform.parent;
                passengersDown[i].GetComponent<splineMove>().reverse = true;
                if (passengersDown[i].GetComponent<splineMove>().pathContainer == null) {
                    passengersDown[i].GetComponent<splineMove>().SetPath(vehicle.getInSideTheVehiclePath());
                }
                passengersDown[i].GetComponent<splineMove>().StartMove();
                passengersDown[i].GetComponent<Animator>().SetBool("isWalking", true);
                passengersDown[i].GetComponent<Animator>().SetTrigger("MoveState");
                passengersDown[i].GetComponent<Animator>().SetBool("isSitting", false);
                yield return new WaitForSeconds(Random.Range(0.0f, 2.5f));
            }
        }
    }

    public void IncreaseUpCounter() {
        upCounter++;
        // When the last boarding passenger reports in, all of them are set to local zero rotation.
        // The door closes now if every leaving passenger is already counted (an empty
        // passengersDown with downCounter 0 counts as done) or if passengersDown is null.
        if (upCounter == passengersUp.Length)
        {
            for (int i = 0; i < passengersUp.Length; i++)
            {
                passengersUp[i].transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if(passengersDown!= null)
            {
                if (passengersDown.Length == downCounter) {
                    CloseDoor();
                }
            }
            else
                CloseDoor();
        }
    }

    public void IncreaseDownCounter()
    {
        downCounter++;
        // Mirror of IncreaseUpCounter for the leaving group, closing when every boarding passenger
        // is also counted.
        if (downCounter == passengersDown.Length)
        {
            for (int i = 0; i < passengersDown.Length; i++)
            {
                passengersDown[i].transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if (passengersUp != null)
            {
                if (passengersUp.Length == upCounter)
                {
                    CloseDoor();
                }
            }
            else
                CloseDoor();
        }
    }
    void CloseDoor()
    {
        // Shows the door-close button, then either moves the stop to nextParkingLot and turns this
        // lot off, or with no next lot requests the level-complete dialog with 5 passed as the
        // delay.
        mHUD.showDoorCloseBTN();
        if (nextParkingLot != null)
        {
            nextParkingLot.SetActive(true);
            gameObject.SetActive(false);
        }
        else
            mHUD.showLevelCompleteDialogWithDelay(5);
    }
}
