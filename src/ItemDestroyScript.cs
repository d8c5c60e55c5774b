/*
 * Each frame, once the ship's x is at least minDistanceForDestroy units past this object,
 * deactivates it rather than destroying it; the Destroy method only calls SetActive(false).
 */
using UnityEngine;

public class ItemDestroyScript : MonoBehaviour
{
    float distanceFromShip;
    public float minDistanceForDestroy = 10f;

    void Update()
    {
        distanceFromShip = GameManager.instance.shipCurrentX - transform.position.x;
        if (gameObject.activeInHierarchy && distanceFromShip >= minDistanceForDestroy)
        {
            Destroy();
        }
    }

	void Destroy() {
		gameObject.SetActive(false);
    }
}
