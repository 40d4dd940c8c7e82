/*
 * Forwards a switch activation to the rotater that MapBuilder assigns.
 */
using UnityEngine;

public class GravitySwitch : MonoBehaviour
{
    public MapRotater rotater;

    public void SwitchGravity()
    {
        rotater.RotateMap();
    }
}
