using System;
using System.Collections.Generic;
using FenleLin;
using UnityEngine;

/// <summary>
/// Keeps the UI panels that lie flat in the battle world, over the board (such as the direction choice).
/// Panels come from the "WorldUI/" prefabs and are made on first use.
/// </summary>
public class WorldFlatUIManager : MonoBehaviour
{
    private static WorldFlatUIManager mInstance = null;

    /// <summary>
    /// AddComponent runs Awake at once, which sets mInstance, so the new manager is the one
    /// returned.
    /// </summary>
    public static WorldFlatUIManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                new GameObject(typeof(WorldFlatUIManager).Name).AddComponent<WorldFlatUIManager>();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Where a panel made for a character is put, from the character's position.
    /// </summary>
    public Vector3 characterPanelOffset = new Vector3(0f, 5f, 0f);

    private Dictionary<Type, UIBase> panelTable = new Dictionary<Type, UIBase>();

    private void Awake()
    {
        // A manager created later replaces the earlier one as Instance.
        mInstance = this;
    }

    private void OnDestroy()
    {
        // A destroyed duplicate must not clear the manager that is still in use.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    /// <summary>
    /// Shows the direction choice over a character; callback gets the chosen direction.
    /// </summary>
    public BattleDestinationPanel CreateBattleSelectPanel(GameObject character, List<EDirection> directions, Action<EDirection> callback)
    {
        BattleDestinationPanel panel = GetPanel<BattleDestinationPanel>();
        // The position is in world space. For example, a character at (2, 0, 3) with the default
        // offset puts the panel at (2, 5, 3).
        panel.transform.position = character.transform.position + characterPanelOffset;
        panel.SetData(directions, callback);
        panel.Show();
        return panel;
    }

    public T GetPanel<T>() where T : UIBase
    {
        UIBase panel;
        // A stored panel that was destroyed is loaded again.
        if (panelTable.TryGetValue(typeof(T), out panel) && panel != null)
        {
            return (T)panel;
        }

        GameObject source = StaticDataGetter.LoadWorldUI(typeof(T).Name);
        GameObject panelObj = Instantiate(source, transform);
        panelObj.name = typeof(T).Name;

        T newPanel = panelObj.GetComponent<T>();
        // A prefab without the component gets one added.
        if (newPanel == null)
        {
            newPanel = panelObj.AddComponent<T>();
        }
        panelTable[typeof(T)] = newPanel;
        return newPanel;
    }

    public T HidePanel<T>(Action onFinishCallback = null) where T : UIBase
    {
        UIBase panel;
        if (!panelTable.TryGetValue(typeof(T), out panel) || panel == null)
        {
            // The callback runs even when there is nothing to hide, so callers can chain on it.
            if (onFinishCallback != null)
            {
                onFinishCallback();
            }
            return null;
        }

        // If the container is already inactive, the callback runs at once and Hide is not called.
        if (panel.container.activeSelf)
        {
            panel.Hide(onFinishCallback);
        }
        else if (onFinishCallback != null)
        {
            onFinishCallback();
        }
        return (T)panel;
    }
}
