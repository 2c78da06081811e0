/*
 * Draws a two-point line from a tracked object to a fixed end point for a set time. Track sets
 * both ends, the colour and the expiry time, then activates the object. Update keeps the start on
 * the object and deactivates it once the time has passed.
 */
using UnityEngine;

public class LaserLine : MonoBehaviour 
{
    private GameObject goToTrack;
    private LineRenderer line;

    private float endTime;

    public void Track(GameObject go, Vector3 endPoint, float duration, Color color)
    {
        goToTrack = go;

        line.SetPosition(0, goToTrack.transform.position);
        line.SetPosition(1, endPoint);
        line.SetColors(color,color);
        endTime = Time.time + duration;
        gameObject.SetActive(true);
    }

	void Awake () 
	{
        // Hides the object at load, so it stays hidden until Track is called.
        gameObject.SetActive(false);
        line = GetComponent<LineRenderer>();
        line.SetVertexCount(2);
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (Time.time < endTime)
        {
            line.SetPosition(0, goToTrack.transform.position);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
