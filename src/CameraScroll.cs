using UnityEngine;

public class CameraScroll : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows the target; y stays fixed and z is pinned at -10 so the camera sits in
        // front of the 2D scene.
        transform.position = new Vector3(target.position.x, transform.position.y, -10f);
    }
}
