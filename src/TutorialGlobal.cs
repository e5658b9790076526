/*
 * Defines editor-configured tutorial actions and protobuf-serialized conditions. ExecuteAction
 * switches on actionType and reads strParam1 to strParam3 or objParam as that case needs. It sends
 * a server request, writes a client or temp flag, calls a sub-function component, or changes local
 * settings; a type with no case does nothing. TutorialCondition only holds its two operands and
 * compare rule and leaves evaluation to TutorialConditionChecker.
 */
using UnityEngine;

using ProtoBuf;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

[Serializable]
public class TutorialActionData
{
    public ETutorialActionType actionType;
    public UnityEngine.GameObject objParam = null;
    public string strParam1 = string.Empty;
    public string strParam2 = string.Empty;
    public string strParam3 = string.Empty;

    public void ExecuteAction()
    {
        switch (actionType)
        {
            case ETutorialActionType.SetServerFlag:
                {
                    string flagKey = strParam1;
                    string flagValue = strParam2;
                    // Key and value are sent as given, with none of the "NULL" substitution the
                    // client-flag case applies.
                    SetPlayerFlagRequestAndResponseHandler request = new SetPlayerFlagRequestAndResponseHandler(flagKey, flagValue);

                    request.Send();
                }
                break;
            case ETutorialActionType.SetClientFlag:
                {
                    string flagKey = strParam1;
                    string flagValue = strParam2;

                    // Empty or null parts become "NULL" so the dictionary never gets a null key,
                    // and the table is then saved to PlayerPrefs.
                    if (string.IsNullOrEmpty(flagKey))
                    {
                        flagKey = "NULL";
                    }

                    if (string.IsNullOrEmpty(flagValue))
                    {
                        flagValue = "NULL";
                    }

                    ClientDataController.Instance.clientLocalData.clientFlagTable[flagKey] = flagValue;
                    ClientDataController.Instance.clientLocalData.ClientFlagsSetToPlayerPref();
                }
                break;
            case ETutorialActionType.SetServerMultiFlag:
                {
                    string flagKey = strParam1;
                    string flagValue = strParam2;

                    if (string.IsNullOrEmpty(flagKey))
                    {
                        flagKey = "NULL";
                    }

                    if (string.IsNullOrEmpty(flagValue))
                    {
                        flagValue = "NULL";
                    }

                    SetPlayerMultiFlagRequestAndResponseHandler request = new SetPlayerMultiFlagRequestAndResponseHandler(flagKey, flagValue);

                    request.Send();
                }
                break;
            case ETutorialActionType.SetTempFlag:
                {
                    string flagKey = strParam1;
                    string flagValue = strParam2;

                    // No "NULL" substitution here, so a null key makes the Dictionary indexer
                    // throw ArgumentNullException; nothing is saved to PlayerPrefs.
                    ClientDataController.Instance.clientLocalData.tempFlagTable[flagKey] = flagValue;

                    Debug.LogError("Set TMP Flag: " + flagKey + " to " + flagValue);
                }
                break;
			case ETutorialActionType.RunSubFunction:
				{
                    // Nothing runs unless objParam is set and carries a Tutorial_SubFunctionBase.
                    if (objParam != null)
                    {
                        Tutorial_SubFunctionBase subFunctionBase = objParam.GetComponent<Tutorial_SubFunctionBase>();
                        if (subFunctionBase != null)
                        {
                            subFunctionBase.RunFunctions(strParam1, strParam2, strParam3);
                        }
                    }
				}
				break;
            case ETutorialActionType.TutorialCheat:
                {
                    string cheatKey = strParam1;
                    // bool.Parse accepts only "true" or "false" in any case and throws
                    // FormatException otherwise.
                    bool cheatBoolValue = bool.Parse(strParam2);

                    TutorialCheatRequestAndResponseHandler request = new TutorialCheatRequestAndResponseHandler(cheatKey, cheatBoolValue);

                    request.Send();
                }
                break;
            case ETutorialActionType.InitPlayerPref: // because of dirty data ,we do this stupid opertion
                {
                    // Overwrites these options with fixed values and saves them, whatever the
                    // player had chosen.
                    ClientDataController.Instance.clientLocalData.autoUpgradeWonder = false;
                    ClientDataController.Instance.clientLocalData.castCardDirectly = true;
                    ClientDataController.Instance.clientLocalData.useFatFinger = false;
                    ClientDataController.Instance.clientLocalData.showDestination = true;
                    ClientDataController.Instance.clientLocalData.music_on = true;
                    ClientDataController.Instance.clientLocalData.voice_on = false;
                    ClientDataController.Instance.clientLocalData.soundFx_on = true;
                    ClientDataController.Instance.clientLocalData.SFX_on = true;
                    ClientDataController.Instance.clientLocalData.notification_on = true;

                    ClientDataController.Instance.clientLocalData.SetToPlayerPref();
                }
                break;

            case ETutorialActionType.Battle_ForceAction:
                {
                    bool isForceAction = false;
                    // A failed parse leaves isForceAction false, and that value is still applied.
                    bool isParse = bool.TryParse(strParam1, out isForceAction);
                    ClientTutorialFakeBattleController.SpecificInstance.SetIsForceAction = isForceAction;

                    int actionID = -1;
                    // The action ID is changed only when strParam2 parses, so "abc" keeps the
                    // previous ID.
                    isParse = int.TryParse(strParam2, out actionID);
                    if (isParse == true)
                    {
                        ClientTutorialFakeBattleController.SpecificInstance.SetCurrentForceActionID = actionID;
                    }
                }
                break;
        }
    }
}

[Serializable]
[ProtoContract]
public class TutorialCondition
{
	/// <summary>
	/// Protobuf field tags; serialized tutorial data is matched by these numbers, so renumbering
	/// breaks reading existing binaries.
	/// </summary>
	[ProtoMember(10)]
	public ETutorialConditionType value1_Type = ETutorialConditionType.FixedValue;

	[ProtoMember(20)]
	public string value1_Index = string.Empty;

	[ProtoMember(30)]
	public ETutorialConditionType value2_Type = ETutorialConditionType.FixedValue;

	[ProtoMember(40)]
	public string value2_Index = string.Empty;

	[ProtoMember(50)]
	public EComapreRule compareRule = EComapreRule.Equal;

	public bool GetCheckResult()
	{
		// The comparison logic lives in TutorialConditionChecker; this passes the whole condition.
		return TutorialConditionChecker.CheckCondition(this);
	}
}
