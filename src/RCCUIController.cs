/*
 * Smooths EventSystem pointer down and up into a 0..1 input. Input climbs toward 1 while pressed
 * and falls to 0 afterwards, at sensitivity per second, so a sensitivity of 5 needs 0.2 seconds
 * for a full swing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RCCUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{

	public float input=0;
	public float sensitivity=5f;
	public bool pressing = false;
	
	public void OnPointerDown(PointerEventData eventData){
		pressing = true;
	}
	
	public void OnPointerUp(PointerEventData eventData){
		pressing = false;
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
