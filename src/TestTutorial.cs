/*
 * MonoBehaviour whose lifecycle methods and click handler are all empty.
 */
using UnityEngine;

public class TestTutorial : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
    }

    public void OnClick_GetNextLeaf()
    {
    }
}
