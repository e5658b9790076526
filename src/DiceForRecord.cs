using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Used by CreateDiceAniController to make dice roll recordings: the dice is thrown with a force and a
/// random spin, its position and rotation are recorded every frame until it lies still, and the recording
/// is written into dirName as "Dice_{face}_{number}.txt", face being the dice face on top (GetDiceValue.DiceFace).
/// </summary>
public class DiceForRecord : MonoBehaviour
{
    public string dirName;
    public Vector3 force;
    public float torqueFactor;

    /// <summary>
    /// Movement per frame under which the dice counts as still.
    /// </summary>
    public float stillDistance = 0.001f;
    /// <summary>
    /// Frames the dice has to stay still before the recording ends.
    /// </summary>
    public int stillFrameCount = 10;
    public float maxRecordSeconds = 10f;

    [NonSerialized] public bool saveFinish = false;

    private List<float> times = new List<float>();
    private List<Vector3> positions = new List<Vector3>();
    private List<Vector3> eulerAngles = new List<Vector3>();

    private IEnumerator Start()
    {
        // Force and torque are applied once. Without a Rigidbody nothing moves, and recording ends
        // after stillFrameCount still frames.
        saveFinish = false;

        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.AddForce(force);
            Vector3 spinAxis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            body.AddTorque(spinAxis * torqueFactor);
        }

        float time = 0f;
        int stillFrames = 0;
        // Frame 0 is recorded first so the loop always has a previous entry to compare with.
        Record(time);

        // Recording also stops at maxRecordSeconds, even if the dice is still rolling.
        while (time < maxRecordSeconds && stillFrames < stillFrameCount)
        {
            yield return null;
            time += Time.deltaTime;

            // The last entries are read before Record so the comparison is with the previous
            // frame.
            Vector3 lastPosition = positions[positions.Count - 1];
            Vector3 lastEuler = eulerAngles[eulerAngles.Count - 1];
            Record(time);

            // Rotation uses the same threshold in degrees. Euler angles can wrap, for example from
            // 359.9 to 0.1, and that counts as movement.
            bool isStill = Vector3.Distance(lastPosition, transform.position) < stillDistance
                           && Vector3.Distance(lastEuler, transform.eulerAngles) < stillDistance;
            // Any moving frame resets the count, so 10 consecutive still frames are needed with
            // the default setting.
            stillFrames = isStill ? stillFrames + 1 : 0;
        }

        Save();
        saveFinish = true;
    }

    private void Record(float time)
    {
        times.Add(time);
        positions.Add(transform.position);
        eulerAngles.Add(transform.eulerAngles);
    }

    /// <summary>
    /// The face of the dice model that points most upward, numbered as GetDiceValue.DiceFace
    /// (the number the roll clips carry after '_').
    /// </summary>
    private int GetTopFace()
    {
        GetDiceValue.DiceFace[] faces = new GetDiceValue.DiceFace[]
        {
            GetDiceValue.DiceFace.Top,
            GetDiceValue.DiceFace.Bottom,
            GetDiceValue.DiceFace.Front,
            GetDiceValue.DiceFace.Back,
            GetDiceValue.DiceFace.Right,
            GetDiceValue.DiceFace.Left,
        };
        // Each value is the world y of a face's outward axis, and the largest one points most
        // upward. On a tie, the earlier face in the list wins.
        float[] ups = new float[]
        {
            transform.up.y,
            -transform.up.y,
            transform.forward.y,
            -transform.forward.y,
            transform.right.y,
            -transform.right.y,
        };

        int best = 0;
        for (int i = 1; i < ups.Length; i++)
        {
            if (ups[i] > ups[best])
            {
                best = i;
            }
        }
        return (int)faces[best];
    }

    private void Save()
    {
        Directory.CreateDirectory(dirName);

        int face = GetTopFace();
        // Numbering continues from the existing files for this face: the first is
        // Dice_{face}_0.txt, the next Dice_{face}_1.txt.
        int number = Directory.GetFiles(dirName, "Dice_" + face + "_*.txt").Length;
        string path = Path.Combine(dirName, "Dice_" + face + "_" + number + ".txt");

        StringBuilder builder = new StringBuilder();
        builder.AppendLine("time,posX,posY,posZ,rotX,rotY,rotZ");
        for (int i = 0; i < times.Count; i++)
        {
            // InvariantCulture keeps '.' as the decimal point, so commas only separate columns.
            builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6}",
                times[i], positions[i].x, positions[i].y, positions[i].z, eulerAngles[i].x, eulerAngles[i].y, eulerAngles[i].z));
        }
        File.WriteAllText(path, builder.ToString());
    }
}
