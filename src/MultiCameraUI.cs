/*
 * Toggle callbacks for the two assigned cameras: true adds a camera to the ones EasyTouch uses,
 * and false removes it.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiCameraUI : MonoBehaviour {

	public Camera cam2;
	public Camera cam3;
	
	public void AddCamera2( bool value ){
		AddCamera( cam2, value );
	}

	public void AddCamera3( bool value ){
		AddCamera( cam3, value );
	}

	public void AddCamera( Camera cam, bool value ){
		if ( value )
			EasyTouch.AddCamera( cam );
		else
			EasyTouch.RemoveCamera( cam );
	}
}
