/*
 * Destroys its own GameObject once lifeTime seconds of scaled game time have passed since Awake.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float lifeTime;
	private float Timer;

	void Awake()
	{
		Timer = 0;
	}
	void Update()
	{	
		Timer += Time.deltaTime;
		if(Timer >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
