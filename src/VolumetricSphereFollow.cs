using UnityEngine;

public class VolumetricSphereFollow : MonoBehaviour 
{
	public Transform	ship, shipForSnake, snakeHead;

	void Start () 
	{
		// Called once at start so the sphere is already in place on the first frame.
		Update ();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!GameManager.instance.isGameOver)
        {
            transform.position = ship.position;
            return;
        }

        //if its near the snake enough
        if ((shipForSnake.position - snakeHead.position).x < 60f)
        {
			transform.position = shipForSnake.GetChild(0).position;
        } else {
		   	transform.position = snakeHead.position;
		}
	}
}
