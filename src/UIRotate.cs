using UnityEngine;

public class UIRotate : MonoBehaviour 
{
    /// <summary>
    /// Passed as the relative space, so every frame rotates one degree about Z and the speed
    /// depends on frame rate.
    /// </summary>
    public Space rotateSpace;
	// Update is called once per frame
	void Update () 
	{
        transform.Rotate(new Vector3(0, 0,1),rotateSpace);
	}
}
