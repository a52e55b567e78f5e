using UnityEngine;
using System.Collections;

// A bolt from startPos to endPos, laid on its LineRenderer each frame with a small random zig-zag.
[RequireComponent(typeof(LineRenderer))]
public class Lightning : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 endPos;
	public int segments = 12;
	public float zigZag = 0.2f;

	LineRenderer line;

	void Awake () {
		line = GetComponent<LineRenderer>();
	}

	void Update () {
		line.SetVertexCount(segments + 1);
		for (int i = 0; i <= segments; i++) {
			Vector3 point = Vector3.Lerp(startPos, endPos, (float)i / segments);
			if (i > 0 && i < segments)
				point += Random.insideUnitSphere * zigZag;
			line.SetPosition(i, point);
		}
	}
}
