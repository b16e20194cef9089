/*
 * Swaps between on-foot and driving modes by toggling two sets of objects and moving the car
 * camera's target. It is a plain class, not a component, so its fields must be assigned before
 * either switch is called.
 */
using UnityEngine;

public class CamerasManager {

    public GameObject CharacterController;
    public GameObject CharacterUI;

    public Transform CarCameraTarget;
    public GameObject CarCamera;
    public GameObject CarUI;
    public GameObject CarController;

    public void SwitchToCarMode(Transform driverSeat) {
        // Parenting the target and zeroing its local pose puts it at the seat and keeps it
        // following as the vehicle moves.
        CarCameraTarget.parent = driverSeat;

        CarCameraTarget.localPosition = Vector3.zero;
        CarCameraTarget.localRotation = Quaternion.identity;
        CarUI.SetActive(true);
        CarCamera.SetActive(true);
        CarController.SetActive(true);
        CharacterUI.SetActive(false);
        CharacterController.SetActive(false);
    }

    public void SwitchToCharacterMode() {
        // Once unparented, the target keeps its last world pose.
        CarCameraTarget.parent = null;
        CarUI.SetActive(false);
        CarCamera.SetActive(false);
        CarController.SetActive(false);
        CharacterUI.SetActive(true);
        CharacterController.SetActive(true);
    }
}
