using DG.Tweening;
using UnityEngine;

public class MoveTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // normal spline, but closed
        var spline = new GoSpline("rope-route", false);
        spline.closePath();

        // Moves along the path over 30 seconds.
        Go.to(transform, spline, 30,  new GoTweenConfig());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
