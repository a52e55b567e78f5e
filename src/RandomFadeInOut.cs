/*
 * Slowly fades this mesh's material alpha down to zero and back up to 1, forever. Each leg eases
 * with a random duration drawn between timeModMin and timeModMax. The direction flips when the
 * alpha is within 0.001 of either end.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]

public class RandomFadeInOut : MonoBehaviour
{

    Material mat;
    float alpha;
    float value = 1;
    float timeMod = 5;
    public float timeModMin = 5;
    public float timeModMax = 10;

    public float speed = 0.002f;

    bool toggle = true;
    // Use this for initialization
    void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
        alpha = mat.color.a;
        timeMod = Random.Range(timeModMin, timeModMax);
    }

    // Update is called once per frame
    void Update()
    {
        if (mat != null)
        {
            // The checks read the material's alpha from the previous frame, and alpha is the value
            // being eased.
            if (mat.color.a >= 0 && toggle == true)
            {
                // The fraction deltaTime/timeMod gives a slow ease. At 60 fps with timeMod 5, each
                // frame closes about 0.33% of the gap.
                alpha = Mathf.Lerp(alpha, 0, Time.deltaTime / timeMod);
            }
            if (mat.color.a <= 0.001f)
            {
                toggle = false;
                // A new random duration is picked on every frame the alpha sits near zero, not
                // only at the turn.
                timeMod = Random.Range(timeModMin, timeModMax);
            }

            if (mat.color.a <= value && toggle == false)
            {
                alpha = Mathf.Lerp(alpha, value, Time.deltaTime / timeMod);
            }
            if (mat.color.a >= value - 0.001f)
            {
                toggle = true;
            }

            // Only alpha changes; the material's RGB is kept.
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, alpha);
            GetComponent<MeshRenderer>().material = mat;
        }
    }
}
