/*
 * Places a sundry board object from its data. It stores the data and, unless the data is null,
 * applies its x, y, z as local position and its direction as rotation.
 */
using UnityEngine;
using FenleLin;

public class SundryBehaviorBase : FenleLinObject
{
    public SundryObjectBase data;

    public virtual void SetData(SundryObjectBase data)
    {
        this.data = data;
        if (this.data == null)
        {
            return;
        }

        transform.localPosition = new Vector3(data.x, data.y, data.z);//unity pos
        SetRotation(data.direction);
    }
}
