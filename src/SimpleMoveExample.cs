/*
 * Makes an object wander between random targets inside a box around its start position. Each frame
 * it eases part of the remaining way to the target. Within 0.1 units of it, it picks a new target
 * 0.7 to 4 units off in a random direction, clamped to BoundingVolume per axis.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour
{


    private Vector3 m_previous;
    private Vector3 m_target;
    private Vector3 m_originalPosition;


    public Vector3 BoundingVolume = new Vector3(3,1,3);
    public float Speed = 10;


    // Use this for initialization
    void Start () {

        m_originalPosition = transform.position;

        m_previous = transform.position;
        m_target = transform.position;
    
    }
	
	// Update is called once per frame
	void Update () {

        // With Speed 10 at 60 fps, t is about 0.17, so roughly a sixth of the gap closes per
        // frame.
        transform.position = Vector3.Lerp(m_previous, m_target, Time.deltaTime * Speed);

        m_previous = transform.position;

        if (Vector3.Distance(m_target, transform.position) < 0.1f)
        {
            m_target = transform.position + Random.onUnitSphere*Random.Range(0.7f,4f);

            m_target.Set(Mathf.Clamp(m_target.x,  m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x),
                Mathf.Clamp(m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y),
                Mathf.Clamp(m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z));

        }
	
	}
    
}
