/*
 * Gives this object a random RGB colour whenever EasyTouch reports a double tap that picks it. The
 * handler is added on enable and removed on both disable and destroy.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class DoubleTapMe : MonoBehaviour {
		
	void OnEnable(){
		EasyTouch.On_DoubleTap += On_DoubleTap;
	}
	
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent(){
		EasyTouch.On_DoubleTap -= On_DoubleTap;
	}
	
	void On_DoubleTap( Gesture gesture){
		if (gesture.pickedObject == gameObject){
			gameObject.GetComponent<Renderer>().material.color = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f));
		}
	}
}
