using UnityEngine;

public class GroundDetection : MonoBehaviour
{
    public bool isNotJump;

    public GameObject parent;


    // Start is called before the first frame update
    void Start()
    {
        parent = transform.parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Standing on the egg you are carrying does not count as ground.
        if (parent.tag == "Player")
        {
            if (!parent.GetComponent<PlayerController>().isHavingEgg || collision.gameObject.tag != "Egg")
            {
                isNotJump = true;
            }
        }
        
        // A box landing on a switch flips the map without any key press.
        if (collision.gameObject.tag == "Switch" && parent.tag == "Box")
        {
            collision.gameObject.GetComponent<GravitySwitch>().SwitchGravity();
            collision = null;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit clears grounding, even while another collider is still touched.
        isNotJump = false;
    }
}
