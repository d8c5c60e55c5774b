/*
 * Supplies an EndlessRotator with copies of leavesPrefab, registering only as its data source and
 * starting it in particle-system mode, with each copy parented under the rotator.
 */
using UnityEngine;

public class LeavesSpawner : MonoBehaviour, IEndlessRotatorDataSource
{

    public GameObject leavesPrefab;
    public EndlessRotator leavesRotator;
    public float height;
    public int howMuchToSpawn = 2;

    void Start()
    {
        leavesRotator.dataSource = this;
        leavesRotator.StartRotating(PrefabComponentType.ParticleSystem);
    }

    public GameObject[] ObjectsToRotate()
    {
        GameObject[] objs = new GameObject[howMuchToSpawn];

        float nextX = -10f;

        for (int i = 0; i < objs.Length; ++i)
        {
            // Placed at world y 43 and turned 90 degrees about x; nextX steps by 200, so two
            // copies sit at x -10 and 190.
            objs[i] = Instantiate(leavesPrefab, new Vector3(nextX, 43), Quaternion.identity * Quaternion.Euler(90, 0, 0)) as GameObject;
            objs[i].transform.parent = this.leavesRotator.transform;
            nextX += 200;

        }

        return objs;

    }
}
