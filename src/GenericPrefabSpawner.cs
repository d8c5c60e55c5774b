/*
 * Feeds an EndlessRotator with randomly chosen prefab copies, registering itself as both its data
 * source and delegate and starting it from Start. ObjectsToRotate builds the initial row left to
 * right, with each copy parented under parent at local height localY. Both delegate callbacks do
 * nothing.
 */
using UnityEngine;

public class GenericPrefabSpawner : MonoBehaviour, IEndlessRotatorDelegate, IEndlessRotatorDataSource
{

    public Transform parent;
    public EndlessRotator rotator;
    public float localY;
    public GameObject[] prefabs;
    public int howMuchToSpawn;
    public float defaultDistanceX;
    public float randomDistanceX;

    public void ObjectDidRotate(GameObject obj)
    {
    }

    public GameObject[] ObjectsToRotate()
    {
        GameObject[] objs = new GameObject[howMuchToSpawn];

        float nextX = 0;

        for(int i=0;i<howMuchToSpawn;++i)
        {
            GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];

            objs[i] = Instantiate(prefab, new Vector3(nextX, 0), prefab.transform.rotation) as GameObject;
            objs[i].transform.parent = parent;
            objs[i].transform.localPosition = new Vector3(objs[i].transform.localPosition.x, localY);

            // The next copy starts after this one's measured width plus a gap; e.g. width 3,
            // defaultDistanceX 1 and randomDistanceX 0.5 move nextX by between 4 and 4.5.
            nextX += rotator.CalculateWidth(PrefabComponentType.MultipleSprites, objs[i]) + defaultDistanceX + Random.Range(0, randomDistanceX);

        }

        return objs;

    }

    public void ObjectWillRotate(GameObject obj)
    {

    }

    void Start()
    {
        rotator.dataSource = this;
        rotator.rotatorDelegate = this;
        rotator.StartRotating(PrefabComponentType.MultipleSprites);
    }

}
