/*
 * Loads the scene named by level, replacing the open scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadExamples : MonoBehaviour {

	public void LoadExample( string  level ){
		SceneManager.LoadScene( level );
	}
}
