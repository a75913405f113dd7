/*
 * Each time the object is enabled, it grows from zero to full scale over one second and then
 * deactivates itself, ready to replay on the next enable.
 */
using UnityEngine;
using System.Collections;

public class PointDigitScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        this.gameObject.transform.localScale = Vector3.zero;
        StartCoroutine(AnimatePoints(1));
    }

    IEnumerator AnimatePoints(float t)
    {
        float rate = 1 / t;
        float i = 0;
        Vector3 fromScale = new Vector3(0, 0, 0);
        Vector3 toScale = new Vector3(1, 1, 1);

        while (i < 1)
        {
            // With t = 1 the rate is 1 per second, so at 60 fps i rises by about 0.017 a frame;
            // Lerp clamps i above 1 to full scale.
            i += rate * Time.deltaTime;
            this.gameObject.transform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        this.gameObject.SetActive(false);
    }
}
