/*
 * Groups the card rules by ruleType and then by typeValue after the base load. It looks rules up
 * by enum for the distance, area and target groups and returns null for missing entries.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using FenleLin;

namespace Dorvimex.Game.Entity
{
    public class CardRuleExcelManager : DataWithIDManager<CardRuleExcelEntity, string>
    {
        #region 构造器
        public CardRuleExcelManager()
        {

        }
        #endregion

        /// <summary>
        /// These group keys must equal the ruleType values in the table, or the lookups below find
        /// nothing.
        /// </summary>
        public const string RULE_DISTANCE = "Distance";

        public const string RULE_AREA = "Area";

        public const string RULE_TARGET = "Target";

        public static CardRuleExcelManager Instance = new CardRuleExcelManager();

        private Dictionary<string, Dictionary<string, CardRuleExcelEntity>> table = new Dictionary<string, Dictionary<string, CardRuleExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);
            // Rebuilt on each Init. A repeated typeValue within one group makes Dictionary.Add
            // throw, which ends Init after base.Init has already run.
            table = new Dictionary<string, Dictionary<string, CardRuleExcelEntity>>();
            foreach (var entity in m_list)
            {
                if (!table.ContainsKey(entity.ruleType))
                {
                    table.Add(entity.ruleType, new Dictionary<string, CardRuleExcelEntity>());
                }
                table[entity.ruleType].Add(entity.typeValue, entity);
            }
            return ret;
        }

        public CardRuleExcelEntity GetDistanceExcel(EDistanceRule rule)
        {
            try
            {
                // The key is the enum member name. A missing group or value throws
                // KeyNotFoundException, which the catch turns into null.
                return table[RULE_DISTANCE][rule.ToString()];

            }
            catch(Exception)
            {
                return null;
            }
        }

        public CardRuleExcelEntity GetAreaExcel(EDistanceRule rule)
        {
            try
            {
                // Takes the same enum as the distance rules but looks it up in the Area group.
                return table[RULE_AREA][rule.ToString()];

            }
            catch (Exception)
            {
                return null;
            }
        }

        public CardRuleExcelEntity GetTargetExcel(EBattleTargetType rule)
        {
            try
            {
                return table[RULE_TARGET][rule.ToString()];

            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
