/*
 * Pairs a battle setting with AI player data in one object.
 */
using UnityEngine;

namespace Dorvimex.Game
{
    using FenleLin;

    public class BattleSettingAndAI
    {
        public BattleSetting battleSetting;
        public AIPlayerData aIPlayerData;
    }
}
