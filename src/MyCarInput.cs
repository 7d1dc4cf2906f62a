/*
 * Turns the saved control scheme into static steering x and throttle y, each clamped to -1..1.
 * Scheme 0 uses four on-screen buttons, scheme 1 a CnControls joystick, and scheme 2 gas and brake
 * buttons with tilt steering. Start also tells the menu which control GUI to show.
 */
using UnityEngine;
using CnControls;

public class MyCarInput : MonoBehaviour {
	public static float x;
	public static float y;
	
	RCCNGUIController w;
	RCCNGUIController s;
	RCCNGUIController a;
	RCCNGUIController d;
	/// <summary>
	/// The scheme is read once at Start; any other value leaves x and y unchanged.
	/// </summary>
	int carController;

	float vx=0;
	float vy=0;
	
	// Use this for initialization
	void Start () {
		carController = MyGameSaver.CControls;
		if(carController==0)
		{
			w = FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>();
			s = FindObjectOfType<RCCMobileButtons>().brakeButton.GetComponent<RCCNGUIController>();
			a = FindObjectOfType<RCCMobileButtons>().leftButton.GetComponent<RCCNGUIController>();
			d = FindObjectOfType<RCCMobileButtons>().rightButton.GetComponent<RCCNGUIController>();
			MyGameMenuBase.myGameMenu.BtnControllerGUI();
		}
		if(carController==1)
		{
			MyGameMenuBase.myGameMenu.JoyControllerGUI();
		}
		if(carController==2)
		{
			w = FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>();
			s = FindObjectOfType<RCCMobileButtons>().brakeButton.GetComponent<RCCNGUIController>();
			MyGameMenuBase.myGameMenu.AccControllerGUI();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(carController==0)
		{
			// Opposite buttons subtract, so holding both cancels out.
			x = Mathf.Clamp(d.input-a.input, -1f, 1f);
			y = Mathf.Clamp(w.input-s.input, -1f, 1f);
		}	
		if(carController==1)
		{
			vx = CnInputManager.GetAxis("Horizontal");
			x = Mathf.Clamp(vx, -1f, 1f);
			vy = CnInputManager.GetAxis("Vertical");
			y = Mathf.Clamp(vy, -1f, 1f);
		}
		if(carController==2)
		{
			y = Mathf.Clamp(w.input-s.input, -1f, 1f);
			// Tilt is doubled, so 0.5 g sideways already gives full steering.
			x = Mathf.Clamp(Input.acceleration.x*2f, -1f, 1f);
		}
		
	}
}
