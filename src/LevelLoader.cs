/*
 * Sets up a level scene from the shared GameContants choices. Awake turns on the selected vehicle,
 * hands it to the traffic controller and minimap, moves this object to the current level's spawn
 * point and copies that point's rotation onto the vehicle. Start then spawns the level prefab at
 * the origin. vehiclePositions needs one child per level index.
 */
using UnityEngine;

using UnityEngine.SceneManagement;




public class LevelLoader : MonoBehaviour
{

    /// <summary>
    /// The array sized from Total_Levels is only a default, and any size serialized in the
    /// Inspector replaces it.
    /// </summary>
    public Transform[] levelsArray = new Transform[GameContants.Total_Levels];
    public Transform[] currentVehicle;
    public Transform vehiclePositions;
    public MyTrafficController mTrafficController;
    public bl_MiniMap miniMapController;

    void Awake()
    {
        currentVehicle[GameContants.currentVehicle].gameObject.SetActive(true);
        mTrafficController.SetCurrentVehicle(currentVehicle[GameContants.currentVehicle]);
        miniMapController.SetTarget(currentVehicle[GameContants.currentVehicle].gameObject);

        transform.localPosition = vehiclePositions.GetChild(GameContants.currentLevel).localPosition;
        currentVehicle[GameContants.currentVehicle].localEulerAngles = vehiclePositions.GetChild(GameContants.currentLevel).localEulerAngles;

    }
    void Start()
    {
        // currentLevel indexes both levelsArray and the vehiclePositions children, so the two must
        // stay in the same order.
        Instantiate(levelsArray[GameContants.currentLevel], new Vector3(0, 0, 0), Quaternion.identity);
    }

}
