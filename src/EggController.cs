using UnityEngine;

public class EggController : MonoBehaviour
{
    public bool isNothaved;

    private Rigidbody2D rb2d;

    private GameObject parent;

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        isNothaved = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isNothaved)
        {
            // While lying free the egg may fall but never slide sideways or spin.
            rb2d.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            if (parent == null)
            {
                // Cached once on first carried frame; the egg's parent is the player only after
                // GetEgg reparents it.
                parent = gameObject.transform.parent.gameObject;
            }

            rb2d.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            // Pinned one chip above the carrier every frame, overriding physics.
            transform.position = new Vector2(parent.transform.position.x, parent.transform.position.y + MapStatus.MAPCHIP_SIZE);
        }
    }
}
