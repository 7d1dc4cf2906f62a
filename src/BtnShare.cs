/*
 * Hooks its UIButton at Start so that a click shares the fixed caption and message through
 * UM_ShareUtility.
 */
using UnityEngine;

public class BtnShare : MonoBehaviour {
	private string caption = "Cleaner";
	private string message = "Message";
	
	void Start()
	{
		GetComponent<UIButton>().onClick.Add(new EventDelegate(Share));
	}
	
	public void Share()
    {
	    UM_ShareUtility.ShareMedia(caption, message);
    }
}
