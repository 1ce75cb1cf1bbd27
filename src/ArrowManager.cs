/*
 * Each object with this component can be launched along its own up direction and reacts to any
 * collider entering its trigger. Contact with the box collider stops the entering object. A later
 * contact with the circle collider attaches that object as a child and may add a coin. A hit sound
 * plays on every entry.
 */
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    public BoxCollider2D boxCollider2D;
    public CircleCollider2D circleCollider2D;

    [HideInInspector]
    public ShopManager shopManager;

    public float forceArrowUp = 200;

    void Start()
    {

    }

    public void SetArrowSprite(Sprite sprite)
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    public void Fire()
    {
        GetComponent<Rigidbody2D>().AddForce(transform.up * forceArrowUp);
        SoundManager.instance.PlayFireAudio();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject arrow = other.gameObject;
        Rigidbody2D arrowRB2D = arrow.GetComponent<Rigidbody2D>();

        // The box collider freezes the entering object by making it kinematic and zeroing its
        // velocity, and that kinematic state is what the circle branch below requires.
        if (other.IsTouching(boxCollider2D))
        {
            arrowRB2D.bodyType = RigidbodyType2D.Kinematic;
            arrowRB2D.velocity = Vector2.zero;
        }
        else if (other.IsTouching(circleCollider2D) && arrowRB2D.bodyType == RigidbodyType2D.Kinematic)
        {
            // With the circle collider disabled, later entries can no longer match this branch.
            circleCollider2D.enabled = false;
            arrow.transform.SetParent(transform);

            // A coin is added only when the entering object's child named this way is active.
            if (other.transform.Find("Star Particle").gameObject.activeSelf)
            {
                UIManager.instance.OffsetCoins(1);
            }
        }

        SoundManager.instance.PlayHitAudio();
    }
}
