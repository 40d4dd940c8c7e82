using UnityEngine;

/// <summary>
/// Carries no logic; spikes are recognised by the Needle tag in PlayerController.
/// </summary>
public class Needle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
