/*
 * Exception naming a prefab that could not be found; Message and ToString both return the
 * formatted name, so prefab hero reads "PrefabNotFoundException prefab = hero".
 */
using System;

/// <summary>
/// 找不到Prefab時拋出的例外
/// </summary>
public class PrefabNotFoundException : Exception
{
    /// <summary>
    /// 找不到的Prefab名稱
    /// </summary>
    public string prefabname = string.Empty;

    public PrefabNotFoundException(string prefabname)
    {
        this.prefabname = prefabname;
    }

    public override string Message
    {
        get { return string.Format("PrefabNotFoundException prefab = {0}", this.prefabname); }
    }

    public override string ToString()
    {
        return this.Message;
    }
}
