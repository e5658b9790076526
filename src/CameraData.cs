/*
 * Stores a camera's position and rotation angles as six separate floats, plus projection settings,
 * so protobuf-net can serialize them. The Vector3 constructor splits vectors into components and
 * the getters rebuild them. Orthographic size defaults to 41 and field of view to 60 unless set or
 * deserialized.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class CameraData
{
    [ProtoMember(10)]
    public float posX;
    [ProtoMember(20)]
    public float posY;
    [ProtoMember(30)]
    public float posZ;
    [ProtoMember(40)]
    public float angX;
    [ProtoMember(50)]
    public float angY;
    [ProtoMember(60)]
    public float angZ;
    [ProtoMember(65)]
    public bool orthographic;
    [ProtoMember(70)]
    public float orthogonalSize = 41f;
    [ProtoMember(75)]
    public float fieldOfView = 60;

    public CameraData()
    {

    }

    /// <summary>
    /// Only position and angles are set here; the projection fields keep their defaults.
    /// </summary>
    public CameraData(Vector3 pos , Vector3 ang)
    {
        posX = pos.x;
        posY = pos.y;
        posZ = pos.z;
        angX = ang.x;
        angY = ang.y;
        angZ = ang.z;
    }

    public Vector3 GetCameraPosition()
    {
        return new Vector3(posX, posY, posZ);
    }

    public Vector3 GetCameraAngle()
    {
        return new Vector3(angX, angY, angZ);
    }

    public override string ToString()
    {
        var p = new Vector3(posX, posY, posZ);
        var a = new Vector3(angX, angY, angZ);

        return string.Format("Pos={0}, Ang={1}", p.ToString(), a.ToString());
    }
}
