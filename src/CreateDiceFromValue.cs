/*
 * Plays a randomly chosen dice roll clip and retextures the dice so the roll ends showing a
 * requested value. Each clip's name carries a digit after its first underscore. That digit and the
 * requested value pick one of nine texture orders, which SetMat applies slot by slot to the
 * renderer's materials. Awake must run first to build both tables and assign matList to the
 * renderer. Rolling lets callers poll until the clip has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateDiceFromValue : MonoBehaviour
{
    Animation anim;
    MeshRenderer mr;
    public List<Texture> texList;
    public List<Material> matList;

    /// <summary>
    /// Nine permutations of 1 to 6; entry i of a row is the 1-based texList index for material slot
    /// i.
    /// </summary>
    int[][] sequenceOfTex;
    /// <summary>
    /// Maps (clip digit, requested value) to a row of sequenceOfTex. InitDic fills all 36 pairs of
    /// 1 to 6, so any other number throws on lookup.
    /// </summary>
    Dictionary<Tuple<int, int>, int> transformDic;
    // Use this for initialization
    void Awake()
    {
        InitTranformMatrix();
        anim = GetComponent<Animation>();
        mr = GetComponent<MeshRenderer>();
        mr.materials = matList.ToArray();

    }
    void Start()
    {

    }
    void InitTranformMatrix()
    {
        InitDic();
        sequenceOfTex = new int[][]{new int[]{ 5, 1, 3, 2, 6, 4 }, //0
                                                    new int[]{ 1, 2, 3, 6, 5, 4 }, //1
                                                    new int[]{ 1, 3, 5, 6, 4, 2 }, //2
                                                    new int[]{ 1, 4, 2, 6, 3, 5 }, //3
                                                    new int[]{ 1, 5, 4, 6, 2, 3 }, //4
                                                    new int[]{ 2, 6, 3, 5, 1, 4 }, //5
                                                    new int[]{ 4, 2, 1, 3, 5, 6 }, //6
                                                    new int[]{ 3, 2, 6, 4, 5, 1 }, //7
                                                    new int[]{ 6, 5, 3, 1, 2, 4 } }; 
    }
    public void Init(int value, float targetLength = 2.5f)
    {
        int ani = FindRandomAnim();
        SetMat(ani, value);
        // Scales playback so the clip lasts targetLength seconds: a 5 s clip with the default 2.5
        // gives speed 2.
        float speed = anim["roll"].length / targetLength;
        anim["roll"].speed = speed;
        anim.Play("roll");
    }

    public bool Rolling()
    {
        return anim.IsPlaying("roll");
    }
    int FindRandomAnim()
    {
        AnimationClip[] acs = StaticDataGetter.GetAllDiceAnimationClip();
        int ranInt = UnityEngine.Random.Range(0, acs.Length);
        String aniName = acs[ranInt].name;
        // With no underscore, IndexOf gives -1 and the first character is read. A non-digit there
        // yields -1, which has no table entry.
        int firstInt = aniName.IndexOf('_') + 1;
        AnimationClip nowAc = acs[ranInt];

        anim.AddClip(nowAc, "roll");
        return (int)char.GetNumericValue(aniName[firstInt]);
    }
    void SetMat(int ani, int value)
    {
        int sequenceToFind = transformDic[new Tuple<int, int>(ani, value)];
        // Each row holds six entries, so the renderer may have at most six materials, and texList
        // needs at least six textures. Example: digit 2 and value 3 select row 2, {1,3,5,6,4,2},
        // so slot 1 gets texList[2].
        for(int i = 0; i < mr.materials.Length; ++i)
        {
            int texIndex = sequenceOfTex[sequenceToFind][i];
            mr.materials[i].SetTexture("_MainTex", texList[texIndex-1]);
        }
    }
    void InitDic()
    {
        transformDic = new Dictionary<Tuple<int,int>,int>();
        transformDic.Add(new Tuple<int, int>(1, 2), 5);
        transformDic.Add(new Tuple<int, int>(2, 6), 5);
        transformDic.Add(new Tuple<int, int>(6, 5), 5);
        transformDic.Add(new Tuple<int, int>(5, 1), 5);

        transformDic.Add(new Tuple<int, int>(2, 1), 0);
        transformDic.Add(new Tuple<int, int>(6, 2), 0);
        transformDic.Add(new Tuple<int, int>(5, 6), 0);
        transformDic.Add(new Tuple<int, int>(1, 5), 0);

        for (int i = 1; i <= 6; ++i)
        {
            transformDic.Add(new Tuple<int, int>(i, i), 1);
        }

        transformDic.Add(new Tuple<int, int>(3, 4), 4);
        transformDic.Add(new Tuple<int, int>(4, 3), 4);
        transformDic.Add(new Tuple<int, int>(2, 5), 4);
        transformDic.Add(new Tuple<int, int>(5, 2), 4);

        transformDic.Add(new Tuple<int, int>(1, 6), 8);
        transformDic.Add(new Tuple<int, int>(6, 1), 8);

        transformDic.Add(new Tuple<int, int>(3, 2), 3);
        transformDic.Add(new Tuple<int, int>(2, 4), 3);
        transformDic.Add(new Tuple<int, int>(4, 5), 3);
        transformDic.Add(new Tuple<int, int>(5, 3), 3);

        transformDic.Add(new Tuple<int, int>(2, 3), 2);
        transformDic.Add(new Tuple<int, int>(4, 2), 2);
        transformDic.Add(new Tuple<int, int>(5, 4), 2);
        transformDic.Add(new Tuple<int, int>(3, 5), 2);

        transformDic.Add(new Tuple<int, int>(1, 3), 7);
        transformDic.Add(new Tuple<int, int>(3, 6), 7);
        transformDic.Add(new Tuple<int, int>(6, 4), 7);
        transformDic.Add(new Tuple<int, int>(4, 1), 7);

        transformDic.Add(new Tuple<int, int>(3, 1), 6);
        transformDic.Add(new Tuple<int, int>(6, 3), 6);
        transformDic.Add(new Tuple<int, int>(4, 6), 6);
        transformDic.Add(new Tuple<int, int>(1, 4), 6);
    }
}
