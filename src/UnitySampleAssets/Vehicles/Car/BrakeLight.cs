using UnityEngine;


namespace UnitySampleAssets.Vehicles.Car
{
    public class BrakeLight : MonoBehaviour
    {
        public CarController car; // Reference to car.

        private void Update()
        {
            // enable renderer for brake light if the brake input is positive
            GetComponent<Renderer>().enabled = car.BrakeInput > 0;
        }
    }
}
