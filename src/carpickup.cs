/*
 * When the trigger first meets a parking-tagged collider, attaches Carpoint to HeliHook at zero
 * local offset and rotation.
 */
using UnityEngine;

public class carpickup : MonoBehaviour {

	public GameObject HeliHook;
	public GameObject Carpoint;
	bool CarPicked=false;


	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == Constants.tagParking && CarPicked==false)
		{
			
			// Set first so later overlaps do nothing.
			CarPicked = true;
			Carpoint.transform.SetParent (HeliHook.transform);
			Carpoint.transform.localPosition = Vector3.zero;
			Carpoint.transform.localEulerAngles = Vector3.zero;
			print ("CarHanged");

		}
	}

}
