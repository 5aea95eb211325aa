/*
 * Loads the scene whose index is in GameContants.currentScene, in the background, and spins mStart
 * each frame until the load is done. HUD sets that index before it switches to this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	public Transform mStart;
	WaitForSeconds delay=new WaitForSeconds(.01f);

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (LevelCoroutine (GameContants.currentScene));
		Resources.UnloadUnusedAssets ();
	}


	IEnumerator LevelCoroutine (int sceneIndex)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync (sceneIndex);
		async.allowSceneActivation = true;
		while (!async.isDone) {
			mStart.Rotate (0, 0, (500 * Time.deltaTime));
			yield return delay;
			yield return null;
		}
	}
}
