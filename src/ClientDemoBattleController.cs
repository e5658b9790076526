/*
 * Runs a battle that nobody plays: every player gets the Demo input, and UI and syncing are off.
 * The camera view is widened, and display actions go to demo handlers found by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using FenleLin;
using FenleLin.DisplayActionHandler;
using Dorvimex.Game.Utilities;

public class ClientDemoBattleController : ClientBattleControllerBase
{
    /// <summary>
    /// Multiplies the orthographic size; for example a size of 5 becomes 7.4, so more of the map is
    /// shown.
    /// </summary>
    private const float DEMO_FOV_RATIO = 1.48f;

    public override bool IS_SYNCING
    {
        get { return false; }
    }

    public override EBattleConnectionType GetConnectionType()
    {
        return EBattleConnectionType.Demo;
    }

    public override bool ShouldShowUI()
    {
        return false;
    }

    void Awake()
    {
        mInstance = this;
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            inputTypes.Add(BattleInputType.Demo);
        }
    }

    protected override UnityEngine.Camera InitCamera()
    {
        var cam = InitCamera_Begin();
        cam.orthographicSize *= DEMO_FOV_RATIO;
        InitCamera_After(cam);

        return cam;
    }

    public override void InitHandler()
    {
        base.InitHandler();
        // Picks concrete classes whose direct base is a closed ClientDAHandlerBase_Demo<T>. Deeper
        // subclasses are not matched, and each needs a parameterless constructor for Activator.
        var typelist = Assembly.GetAssembly(typeof(IDAHandlerBase)).GetTypes()
            .Where(myType =>
                myType.IsClass && !myType.IsAbstract &&
                myType.BaseType.IsGenericType &&
                myType.BaseType.GetGenericTypeDefinition() == typeof(ClientDAHandlerBase_Demo<>)
                    .GetGenericTypeDefinition());

        foreach (Type h in typelist)
        {
            Type genericType = h.BaseType.GetGenericArguments().First();
            var handler = (IDAHandlerBase) Activator.CreateInstance(h);
            // The table is keyed by T, so a demo handler replaces any handler that
            // base.InitHandler stored for the same type.
            handlerTable[genericType] = handler;
        }
    }
}
