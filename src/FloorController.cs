/*
 * Merges a vertical run of Floor tiles into one tall collider. At start, each tile probes just
 * below its box and absorbs every Floor tile found there, growing downward and removing the
 * absorbed tile's collider and controller.
 */
using UnityEngine;

public class FloorController : MonoBehaviour
{
    BoxCollider2D bc2d;

    // Start is called before the first frame update
    void Start()
    {
        bc2d = GetComponent<BoxCollider2D>();
        //単体の見た目サイズ
        float siz = bc2d.size.y;

        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - bc2d.size.y / 2 - siz / 8), Vector2.down, siz / 4);

        while (hit.collider != null && hit.collider.tag == "Floor")
        {
            bc2d.size = new Vector2(bc2d.size.x, bc2d.size.y + siz);
            // Growing by one tile while shifting down by half a tile keeps the top edge fixed;
            // with a 0.64 box, the size becomes 1.28 and the offset becomes -0.32.
            bc2d.offset = new Vector2(bc2d.offset.x, bc2d.offset.y - siz / 2);
            Destroy(hit.collider.GetComponent<BoxCollider2D>());
            Destroy(hit.collider.GetComponent<FloorController>());

            hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + bc2d.offset.y - bc2d.size.y / 2 - siz / 8), Vector2.down, siz / 4);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
