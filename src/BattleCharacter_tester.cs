/*
 * Lets number keys drive the BattleCharacter on the same object: 1, 2 and 3 set its speed directly
 * to 0, 0.5 and 1, and 4 starts an attack with no callbacks.
 */
using UnityEngine;

[RequireComponent(typeof(BattleCharacter))]
public class BattleCharacterTester : MonoBehaviour
{
    private BattleCharacter bc;

    private void Start()
    {
        bc = GetComponent<BattleCharacter>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            bc.SetDirectSpeed(0.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            bc.SetDirectSpeed(0.5f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            bc.SetDirectSpeed(1.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            bc.Attack();
        }
    }
}
