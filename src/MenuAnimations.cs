/*
 * Scrolls seven menu clouds to the right at random constant speeds. Once a cloud passes a limit,
 * it jumps back to a fixed starting x, which gives an endless drift across the menu.
 */
using UnityEngine;

public class MenuAnimations : MonoBehaviour
{
    public GameObject cloud1;
    public GameObject cloud2;
    public GameObject cloud3;
    public GameObject cloud4;
    public GameObject cloud5;
    public GameObject cloud6;
    public GameObject cloud7;

    public float maximumXForClouds = 10.6f;
    public float cloudsStartingX = -30.5f;
    public float cloudMinimumSpeed = 0.03f;
    public float cloudMaximumSpeed = 0.6f;

    class Cloud
    {
        public GameObject cloud;
        public float movingSpeed;

        public Cloud(GameObject cloud)
        {
            this.cloud = cloud;
        }
    }

    Cloud[] _cloudClasses;

    void Start()
    {
        Cloud c1 = new Cloud(cloud1);
        Cloud c2 = new Cloud(cloud2);
        Cloud c3 = new Cloud(cloud3);
        Cloud c4 = new Cloud(cloud4);
        Cloud c5 = new Cloud(cloud5);
        Cloud c6 = new Cloud(cloud6);
        Cloud c7 = new Cloud(cloud7);

        _cloudClasses = new Cloud[7] { c1, c2, c3, c4, c5, c6, c7 };

        foreach (Cloud cloudClass in _cloudClasses)
        {
            // Float Random.Range, so each cloud gets its own speed between the minimum and
            // maximum, inclusive, fixed for the whole scene.
            cloudClass.movingSpeed = Random.Range(cloudMinimumSpeed, cloudMaximumSpeed);
        }
    }

    void Update()
    {
        foreach (Cloud cloudClass in _cloudClasses)
        {
            // At speed 0.3, a cloud needs about 137 seconds to cross from -30.5 to 10.6. On the
            // wrap frame it only jumps back, keeping its y, and its z becomes 0 from the Vector2.
            if (cloudClass.cloud.transform.position.x > maximumXForClouds)
            {
                cloudClass.cloud.transform.position = new Vector2(cloudsStartingX, cloudClass.cloud.transform.position.y);
            }
            else
            {
                cloudClass.cloud.transform.Translate(cloudClass.movingSpeed * Time.deltaTime, 0f, 0f);
            }
        }
    }
}
