/*
 * Smooths an NGUI press into a 0..1 input. While the button is held, input rises by sensitivity
 * per second, and after release it falls, so a sensitivity of 5 takes 0.2 seconds end to end.
 */
using UnityEngine;

public class RCCNGUIController : MonoBehaviour {
	public float input=0;
	void Start() {

	}
	
	public float sensitivity=5f;
	[HideInInspector]
	public bool pressing = false;
	
	void OnPress (bool isPressed) 
	{	
		if(isPressed) {
			pressing = true;
		}
		else
		{
			pressing = false;
		}
	}
	
	void Update()
	{
		if(pressing)
		{
			input += (Time.deltaTime)*sensitivity;
		}
		else
		{
			input -= (Time.deltaTime)*sensitivity;
		}
		
		if(input<0)
		{
			input=0;
		}
		
		if(input>1)
		{
			input=1;
		}
	}
}
