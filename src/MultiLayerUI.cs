/*
 * Toggle callbacks that switch EasyTouch's auto-select and picked-object updating. Others add or
 * remove layers 8, 9 and 10 in its 3D pickable mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect( value );
	}

	public void SetAutoUpdate( bool value ){
		EasyTouch.SetAutoUpdatePickedObject( value );
	}

	public void Layer1( bool value ){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();

		// OR with the layer bit sets it, and AND with its inverse clears it, so other layers stay
		// as they were; for example, layer 8 is bit value 256.
		if ( value )
			tmpLayer |= 1 << 8;
		else
			tmpLayer &= ~ ( 1 << 8 );

		EasyTouch.Set3DPickableLayer( tmpLayer );
	}

	public void Layer2( bool value ){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();

		if ( value )
			tmpLayer |= 1 << 9;
		else
			tmpLayer &= ~ ( 1 << 9 );

		EasyTouch.Set3DPickableLayer( tmpLayer );
	}

	public void Layer3( bool value ){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();

		if ( value )
			tmpLayer |= 1 << 10;
		else
			tmpLayer &= ~ ( 1 << 10 );

		EasyTouch.Set3DPickableLayer( tmpLayer );
	}
}
