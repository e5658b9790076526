using UnityEngine;

public class PossessGodWeak : PossessGodBad
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Re-sorts this god among the others on the character every frame.
        GodOrder();
    }
}
