using UnityEngine;
using UnityEngine.UI;

public class NotImplementButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs ButtonAnimationComponent on this object; the button is non-interactable from
        // start.
        GetComponent<ButtonAnimationComponent>().SetInteractable(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
