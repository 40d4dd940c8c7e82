using UnityEngine;
using UnityEngine.UI;

public class TextUI : MonoBehaviour
{
    public Text stage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame from the static stage number.
        stage.text = "STAGE " + MapBuilder.stageNum.ToString();
    }
}
