/*
 * Turns the whole level half a turn over RotateFrame frames, so the level ends upside down under
 * unchanged gravity. During the turn, direct-child physics objects are frozen and kept upright,
 * player movement is blocked, and the music crossfades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapRotater : MonoBehaviour
{
    [SerializeField]
    private Transform container;

    [SerializeField]
    private int RotateFrame;

    private bool isForward;
    public bool isRotating;

    public ChangerBGM bgm;

    // Start is called before the first frame update
    void Start()
    {
        isForward = true;
        isRotating = false;
    }

    public void RotateMap()
    {
        StartCoroutine(RotateMapCoroutine());
    }

    IEnumerator RotateMapCoroutine()
    {
        // A request that arrives mid-turn is dropped, so overlapping switch presses cannot stack
        // rotations.
        if (isRotating) yield break;

        bgm.Change();

        PlayerController.isMovable = false;
        isRotating = true;

        // This is the per-frame step; for example, a RotateFrame of 60 gives 3 degrees.
        float rotateDelta = 180f / RotateFrame;
        List<GameObject> movable = GetMovableObject();
        foreach (var v in movable)
        {
            Rigidbody2D rb = v.GetComponent<Rigidbody2D>();
            // Bodies are made kinematic with zero velocity so that gravity and momentum do not
            // move them while the level turns under them.
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
        }

        for (int i = 0; i < RotateFrame; i++)
        {
            container.Rotate(Vector3.forward, rotateDelta);

            foreach (var v in movable)
            {
                // Counter-rotating each child cancels the container's turn, so the child keeps its
                // world orientation.
                v.transform.Rotate(Vector3.forward, -rotateDelta);
            }

            yield return null;
        }

        // Snaps to exactly 180 or 0 degrees to discard accumulated float error.
        container.localRotation = Quaternion.Euler(0, 0, isForward ? 180 : 0);
        foreach (var v in movable)
        {
            v.GetComponent<Rigidbody2D>().isKinematic = false;
        }
        isForward = !isForward;

        PlayerController.isMovable = true;
        isRotating = false;
    }

    private List<GameObject> GetMovableObject()
    {
        List<GameObject> ret = new List<GameObject>();

        // Only direct children are scanned, so the carried egg, which is parented to the player,
        // is not collected.
        for (int i = 0; i < container.childCount; i++)
        {
            GameObject obj = container.GetChild(i).gameObject;
            if (obj.GetComponent<Rigidbody2D>() != null)
            {
                ret.Add(obj);
            }
        }

        return ret;
    }
}
