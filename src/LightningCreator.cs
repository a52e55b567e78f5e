/*
 * Spawns three Lightning prefabs at this object's position on every frame, without end, from a
 * Start coroutine that yields once per loop.
 */
using UnityEngine;
using System.Collections;

public class LightningCreator : MonoBehaviour {

	public Lightning lightningPrefab;

	IEnumerator Start () {

		for(;;) {
			Instantiate(lightningPrefab, transform.position, Quaternion.identity);
			Instantiate(lightningPrefab, transform.position, Quaternion.identity);
			Instantiate(lightningPrefab, transform.position, Quaternion.identity);
			yield return null;
		}
	}
}
