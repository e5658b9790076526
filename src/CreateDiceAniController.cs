/*
 * Spawns dice one at a time in front of the main camera and hands each to its DiceForRecord
 * component. It destroys a dice once that component sets saveFinish, then spawns the next, until
 * numberOfAni dice have been made. Start first deletes every file and subfolder under dir.
 */
using UnityEngine;
using System.IO;

public class CreateDiceAniController : MonoBehaviour
{
    public float dicePosition_AtFrontOfCamera;
    public Vector3 force;
    public float torqueFactor;
    public GameObject dicePre;
    public int numberOfAni;

    private bool isCreating;

    private int remainDiceToCreate;
    private DiceForRecord nowDice;
    public string dir;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any value set in the Inspector before ClearDir and each spawned dice read it.
        dir = "Assets/Resources/Animation/DiceAnimation/";
        isCreating = false;
        remainDiceToCreate = numberOfAni;
        ClearDir();
    }

    // Update is called once per frame
    void Update()
    {
        if(remainDiceToCreate > 0)
        {
            // Only one dice exists at a time: a new one is made only after the current one reports
            // saveFinish.
            if (!isCreating)
            {
                isCreating = true;
                CreateDice();
                remainDiceToCreate -= 1;
            }

            if (nowDice.saveFinish)
            {
                Destroy(nowDice.gameObject);
                isCreating = false;
            }
        }
        else
        {
            Debug.Log("fin");
        }
    }

    void ClearDir()
    {
        DirectoryInfo di = new DirectoryInfo(dir);

        foreach (FileInfo file in di.GetFiles())
        {
            file.Delete();
        }
        foreach (DirectoryInfo subDirectory in di.GetDirectories())
        {
            subDirectory.Delete(true);
        }
    }

    void CreateDice()
    {
        // Example: a camera at (0,1,-10) looking along +z with a distance of 3 gives a spawn point
        // of (0,1,-7).
        Vector3 tempPositioin = Camera.main.transform.position + Camera.main.transform.forward * dicePosition_AtFrontOfCamera;
        GameObject tempDice = Instantiate(dicePre, tempPositioin, Quaternion.identity);
        tempDice.transform.rotation = Random.rotation;
        tempDice.SetActive(true);
        nowDice = tempDice.GetComponent<DiceForRecord>();
        nowDice.dirName = dir;
        nowDice.force = force;
        nowDice.torqueFactor = torqueFactor;
    }
}
