/*
 * Draws a predicted flight path into a LineRenderer each frame by stepping the body's current
 * velocity under gravity from the line's position.
 */
using UnityEngine;

public class LaunchArk : MonoBehaviour
{
    public LineRenderer linrend;
    public Vector3 direction;
    public Vector3 velocityVector;
    public float timeResolution = 1f;
    public float maxTime = 10f;
    Rigidbody2D thisrigidbody;
    Vector3 currentPosition;

    void Awake()
    {
        thisrigidbody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (linrend == null)
            return;

        direction = thisrigidbody.velocity;
        velocityVector = thisrigidbody.velocity;

        // The count is maxTime / timeResolution, 10 points by default; the i guard keeps writes in
        // range if the float steps of t run one extra time.
        linrend.positionCount = (int)(maxTime / timeResolution);
        currentPosition = linrend.transform.position;
        int i = 0;
        for (float t = 0; t < maxTime; t += timeResolution)
        {
            if (i < linrend.positionCount)
            {
                linrend.SetPosition(i, currentPosition);
                currentPosition += velocityVector * timeResolution;
                velocityVector += Physics.gravity * timeResolution;
                i++;
            }
        }
    }
}
