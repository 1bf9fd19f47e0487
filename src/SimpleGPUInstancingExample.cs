/*
 * Spawns 1000 prefab copies and gives each a random color through its own MaterialPropertyBlock,
 * so all can share one material with instancing turned on.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public Transform Prefab;
    public Material InstancedMaterial;

	// Use this for initialization
    private void Awake()
    {
       
        InstancedMaterial.enableInstancing = true;

        int size = 5;

        for (int i = 0; i < 1000; i++)
        {
            // The int overload of Random.Range excludes its max, so x and z fall in -5..4 and y in
            // 0..9.
            Transform obj = Instantiate(Prefab, new Vector3(Random.Range(-size, size), size + Random.Range(-size, size), Random.Range(-size, size)), Quaternion.identity);

            MaterialPropertyBlock properties = new MaterialPropertyBlock();

			Color c = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));

			properties.SetColor("_Color", c);
			obj.GetComponent<MeshRenderer>().SetPropertyBlock(properties);

        }

    }

}
