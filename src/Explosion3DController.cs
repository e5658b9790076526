/*
 * Caches the sibling ObjectEffectWithTrigger, waits five seconds after Start, then calls its
 * OnFinish to end the explosion effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion3DController : ItemControllerBase
{
    private IEnumerator Start()
    {
        objectEffectWithTrigger = GetComponent<ObjectEffectWithTrigger>();
        yield return new WaitForSeconds(5);
        objectEffectWithTrigger.OnFinish();
    }
}
