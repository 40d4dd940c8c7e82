using UnityEngine;

public class GroundDetection : MonoBehaviour
{
    public bool isNotJump;

    public GameObject parent;

    // True from a box's switch press until its foot leaves the switch.
    private bool isSwitched;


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
        // Once per landing, so a box still on the switch after the flip does not flip it again.
        if (collision.gameObject.tag == "Switch" && parent.tag == "Box" && !isSwitched)
        {
            collision.gameObject.GetComponent<GravitySwitch>().SwitchGravity();
            isSwitched = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit clears grounding, even while another collider is still touched.
        isNotJump = false;
        if (collision.gameObject.tag == "Switch") isSwitched = false;
    }
}
