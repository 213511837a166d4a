/*
 * A crate that reacts to its first hard impact. When the relative collision speed exceeds
 * hitThreshold, it enlarges its box collider, emits particles, plays a sound and hides its mesh.
 * From then on each frame it drifts toward the first contact point, and 1.5 seconds later the
 * object is destroyed.
 */
using UnityEngine;

public class TNT : MonoBehaviour {
    public BoxCollider boxCollider;
    public Vector3 expandedSize;
    public float moveSpeed;
    public int emitAmount;
    private Vector3 wantedPos;
    public ParticleSystem[] particles;
    public MeshRenderer meshRender;
    public AudioSource audioS;
    private bool hit;
    public float hitThreshold;
    void OnCollisionEnter(Collision collider)
    {
        // The hit flag makes the impact fire at most once; later collisions are ignored.
        if (!hit)
        {
            if (collider.relativeVelocity.magnitude > hitThreshold)
            {
                boxCollider.size = expandedSize;
                wantedPos = collider.contacts[0].point;
                hit = true;
                foreach (ParticleSystem par in particles)
                {
                    par.Emit(emitAmount);
                }
                audioS.Play();
                meshRender.enabled = false;
                Invoke("Delete", 1.5f);
            }
        }
    }
    void Update()
    {
        if (hit)
        {
            // Lerp by deltaTime times moveSpeed covers a fraction of the remaining gap each frame,
            // so the object eases toward wantedPos and slows as it nears it.
            transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * moveSpeed);
        }
    }
    void Delete()
    {
        Destroy(gameObject);
    }
}
