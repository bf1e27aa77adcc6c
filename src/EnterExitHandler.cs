/*
 * Takes the player out of a car, only when the controller type is Mobile, through the
 * RCC_EnterExitCar component on the referenced player object.
 */
using UnityEngine;

public class EnterExitHandler : MonoBehaviour
{
    RCC_EnterExitCar rcc_car;
    public GameObject playerRefrence;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetOutFromCar()
    {
        // Looked up on each call, so it follows whatever object playerRefrence holds at that
        // moment.
        rcc_car = playerRefrence.GetComponent<RCC_EnterExitCar>();
        if (RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Mobile)
        {
            rcc_car.GetOut();
            rcc_car.opened = false;
            rcc_car.temp = false;
        }
    }


}
