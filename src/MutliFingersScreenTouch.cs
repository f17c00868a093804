/*
 * Whenever a touch starts on no pickable object, spawns a copy of touchGameObject at the touch's
 * world point for depth 5. It then passes the finger index to the copy's FingerTouch component.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MutliFingersScreenTouch : MonoBehaviour {

	public GameObject touchGameObject;


	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
	}
	
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
	}
	
	private void On_TouchStart( Gesture gesture)
	{
		
		if ( gesture.pickedObject == null ){
			
			Vector3 pos = gesture.GetTouchToWorldPoint( 5);
			
			GameObject go = Instantiate( touchGameObject, pos, Quaternion.identity );
			
			go.GetComponent<FingerTouch>().InitTouch( gesture.fingerIndex );
		}
	}

}
