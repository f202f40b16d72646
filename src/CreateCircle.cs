/*
 * Runs a staged, shrinking ring using two HeGizmosCircle objects: the outer circle starts at
 * radius 80 and, after a wait, slides and shrinks onto a randomly placed inner circle. When it
 * arrives, the next radius from circleR becomes the new inner circle. GetRandomMinPosi places that
 * circle, restarts the wait and records the outer circle's current state as the starting point of
 * the next shrink.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateCircle : MonoBehaviour
{
    public HeGizmosCircle maxCircle;
    public HeGizmosCircle minCircle;

    float time;
    Vector3 oldPosi;
    float oldCircleR;

    /// <summary>
    /// speedvalue[i] is the fraction of the shrink done per second at stage i, so 0.1 makes the
    /// move take 10 seconds.
    /// </summary>
    public float[] speedvalue;
    public int[] circleR;
   public  int index = 0;

    public float waitTimeMax =1f;
    float waitTime=1f;

    // Use this for initialization
    void Start()
    {
        maxCircle.radius = 80;
        minCircle.radius = circleR[index];

        // The offset bound keeps the inner centre inside the outer ring: with circleR[0] = 30 it
        // is 80 - 30 - 20 = 30, and each axis moves by at most 30 * 0.8 = 24.
        GetRandomMinPosi(maxCircle.radius - minCircle.radius - 20);
    }

    private void ChangeMax()
    {
        time += Time.deltaTime;
        float rate = time * speedvalue[index];

        // Lerp clamps rate to 1, so once rate passes 1 the outer circle stays on the inner one
        // until the stage advances.
        float data = Mathf.Lerp(oldCircleR, minCircle.radius, rate);
        Vector3 posi = Vector3.Lerp(oldPosi, minCircle.transform.position, rate);

        maxCircle.radius = data;
        maxCircle.transform.position = posi;

        // On the last stage the index stops advancing, so the outer circle simply stays on the
        // final inner circle.
        if (rate > 1 && index < circleR.Length - 1)
        {
            index++;
            minCircle.radius = circleR[index];
            GetRandomMinPosi(maxCircle.radius - minCircle.radius);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }
        else
        {
            ChangeMax();
        }
    }

    private void GetRandomMinPosi(float value)
    {
        // X and Z take two separate random angles, so each axis offset falls within ±0.8 * value.
        float posiX = value * Mathf.Cos(Random.Range(0f, 500f)) * 0.8f;
        float posiZ = value * Mathf.Sin(Random.Range(0f, 500f)) * 0.8f;

        minCircle.transform.position = new Vector3(posiX + maxCircle.transform.position.x, 1, posiZ + maxCircle.transform.position.z);

        waitTime = waitTimeMax;
        time = 0;

        oldPosi = maxCircle.transform.position;
        oldCircleR = maxCircle.radius;
    }
}
