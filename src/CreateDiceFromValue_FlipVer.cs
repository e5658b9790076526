/*
 * Plays a randomly chosen dice roll clip and turns a child transform so the roll ends showing a
 * requested value. The value is mapped to a face through the six face-number fields, and the clip
 * name's digit is read as a face. That pair selects one of nine fixed Euler rotations, which is
 * applied to childTr. Awake builds all three tables from the face fields as they are at that
 * moment, so later edits to those fields have no effect. Init must follow Awake, and Rolling
 * reports whether the clip is still playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateDiceFromValue_FlipVer : MonoBehaviour
{
    public Transform childTr;
    Animation anim;

    /// <summary>
    /// Die value shown on each face of the model. The six must differ, since Dictionary.Add throws
    /// on a repeated key in InitValueToFaceDic.
    /// </summary>
    public int TopFaceValue = 2;
    public int BottomFaceValue = 5;
    public int LeftFaceValue = 3;
    public int RightFaceValue = 4;
    public int FrontFaceValue = 1;
    public int BackFaceValue = 6;

    Vector3[] seuquenceOfAngle;
    /// <summary>
    /// Maps (face named by the clip's digit, face holding the requested value) to an index into
    /// seuquenceOfAngle.
    /// </summary>
    Dictionary<Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>, int> transformDic;
    Dictionary<int, GetDiceValue.DiceFace> valueToFaceDic;
    // Use this for initialization
    void Awake()
    {
        InitTranformMatrix();
        anim = GetComponent<Animation>();
    }

    void Start()
    {

    }
    void InitTranformMatrix()
    {
        InitValueToFaceDic();
        
        InitDic();
        InitRotationMatrix();
    }
    public void Init(int value, float targetLength = 2.5f)
    {
        int ani = FindRandomAnim();
        // The clip digit is cast straight to a face, so digits 1 to 6 must match the enum's face
        // values; the identity entries in InitDic use the same casts.
        GetDiceValue.DiceFace first = (GetDiceValue.DiceFace)ani;
        // A value matching none of the six face fields throws KeyNotFoundException here.
        GetDiceValue.DiceFace second = valueToFaceDic[value];
        SetRotation(first, second);
        // Scales playback so the clip lasts targetLength seconds: an 8 s clip with the default 2.5
        // gives speed 3.2.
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
        // With no underscore, IndexOf gives -1, so the name's first character is read instead;
        // GetNumericValue returns -1 for a non-digit.
        int firstInt = aniName.IndexOf('_') + 1;
        AnimationClip nowAc = acs[ranInt];

        anim.AddClip(nowAc, "roll");
        return (int)char.GetNumericValue(aniName[firstInt]);
    }
    void SetRotation(GetDiceValue.DiceFace ani, GetDiceValue.DiceFace value)
    {
        int sequenceToFind = transformDic[new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(ani, value)];
        // Sets the world rotation of childTr outright, so any rotation it had before is replaced,
        // not added to. Example: Front then Top gives index 5, a -90 degree turn about z.
        childTr.rotation = Quaternion.Euler(seuquenceOfAngle[sequenceToFind]);
    }
    void InitValueToFaceDic()
    {
        valueToFaceDic = new Dictionary<int, GetDiceValue.DiceFace>();
        valueToFaceDic.Add(TopFaceValue, GetDiceValue.DiceFace.Top);
        valueToFaceDic.Add(BottomFaceValue, GetDiceValue.DiceFace.Bottom);
        valueToFaceDic.Add(RightFaceValue, GetDiceValue.DiceFace.Right);
        valueToFaceDic.Add(LeftFaceValue, GetDiceValue.DiceFace.Left);
        valueToFaceDic.Add(FrontFaceValue, GetDiceValue.DiceFace.Front);
        valueToFaceDic.Add(BackFaceValue, GetDiceValue.DiceFace.Back);
    }
    void InitDic()
    {
        transformDic = new Dictionary<Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>, int>();

        // The same face on both sides needs no turn: index 1 is the zero rotation.
        for (int i = 1; i <= 6; ++i)
        {
            transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>((GetDiceValue.DiceFace)i, (GetDiceValue.DiceFace)i), 1);
        }

		// Together with the loop, these 30 entries cover all 36 ordered pairs of faces. Opposite
		// faces map to half turns 4 and 8, and every other pair to a quarter turn.
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Front, GetDiceValue.DiceFace.Top), 5);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Front, GetDiceValue.DiceFace.Left), 7);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Front, GetDiceValue.DiceFace.Right), 6);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Front, GetDiceValue.DiceFace.Bottom), 0);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Front, GetDiceValue.DiceFace.Back), 8);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Top, GetDiceValue.DiceFace.Front), 0);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Top, GetDiceValue.DiceFace.Left), 2);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Top, GetDiceValue.DiceFace.Right), 3);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Top, GetDiceValue.DiceFace.Bottom), 4);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Top, GetDiceValue.DiceFace.Back), 5);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Left, GetDiceValue.DiceFace.Front), 6);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Left, GetDiceValue.DiceFace.Top), 3);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Left, GetDiceValue.DiceFace.Right), 4);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Left, GetDiceValue.DiceFace.Bottom), 2);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Left, GetDiceValue.DiceFace.Back), 7);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Right, GetDiceValue.DiceFace.Front), 7);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Right, GetDiceValue.DiceFace.Top), 2);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Right, GetDiceValue.DiceFace.Left), 4);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Right, GetDiceValue.DiceFace.Bottom), 3);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Right, GetDiceValue.DiceFace.Back), 6);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Bottom, GetDiceValue.DiceFace.Front), 5);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Bottom, GetDiceValue.DiceFace.Top), 4);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Bottom, GetDiceValue.DiceFace.Left), 3);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Bottom, GetDiceValue.DiceFace.Right), 2);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Bottom, GetDiceValue.DiceFace.Back), 0);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Back, GetDiceValue.DiceFace.Front), 8);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Back, GetDiceValue.DiceFace.Top), 0);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Back, GetDiceValue.DiceFace.Left), 6);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Back, GetDiceValue.DiceFace.Right), 7);
		transformDic.Add(new Tuple<GetDiceValue.DiceFace, GetDiceValue.DiceFace>(GetDiceValue.DiceFace.Back, GetDiceValue.DiceFace.Bottom), 5);
    }
    void InitRotationMatrix()
    {
        // Each entry turns about one axis only, so Unity's z-x-y order of applying Euler angles
        // does not change the result. Indices 0, 2, 3, 5, 6 and 7 are quarter turns, 4 and 8 are
        // half turns, and 1 is none.
        seuquenceOfAngle = new Vector3[9];
        seuquenceOfAngle[0] = new Vector3(0, 0, 90);
        seuquenceOfAngle[1] = new Vector3(0, 0, 0);
        seuquenceOfAngle[2] = new Vector3(90, 0, 0);
        seuquenceOfAngle[3] = new Vector3(-90, 0, 0);
        seuquenceOfAngle[4] = new Vector3(180, 0, 0);
        seuquenceOfAngle[5] = new Vector3(0, 0, -90);
        seuquenceOfAngle[6] = new Vector3(0, 90, 0);
        seuquenceOfAngle[7] = new Vector3(0, -90, 0);
        seuquenceOfAngle[8] = new Vector3(0, 0, 180);
    }
}
