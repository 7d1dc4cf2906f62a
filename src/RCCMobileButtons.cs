/*
 * Holds scene references to the mobile driving controls; MyCarInput takes the gas, brake, left and
 * right objects from here.
 */
using UnityEngine;

/// <summary>
/// RCC Mobile Buttons.
/// </summary>
public class RCCMobileButtons : MonoBehaviour {	
	public GameObject gasButton;
	public GameObject brakeButton;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject steeringWheel;
	public GameObject handbrakeButton;
	public GameObject boostButton;
}
