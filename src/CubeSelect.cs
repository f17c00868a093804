/*
 * Turns a tapped object named "Cube" red and keeps it in cube. Before that, ResteColor returns the
 * previously stored cube to a fixed colour, so only the latest tapped cube stays red.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {

	private GameObject cube;
	
	#region MonoBehaviour CALLBACKS
	
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDestroy()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	
	// Use this for initialization
	void Start () {
		cube = null;
	}
	
	#endregion

	#region Events
	
	void On_SimpleTap( Gesture gesture )
	{
		if ( gesture.pickedObject != null && gesture.pickedObject.name == "Cube")
		{
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}
	
	#endregion
	
	#region Private Method
	
	void ResteColor(){
		// Skips the restore on the first tap, because no cube is stored yet.
		if ( cube != null )
			cube.GetComponent<Renderer>().material.color = new Color( 60.0F / 255.0F, 143.0F / 255.0F, 201.0F / 255.0F );
	}
	#endregion
}
