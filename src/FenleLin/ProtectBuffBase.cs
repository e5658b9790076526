/*
 * An infinite, positive buff that resists normal damage from the sources listed in protectedTypes,
 * which subclasses fill. When it resists, it adds the subclass-supplied performance action.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
	public abstract class ProtectBuffBase : AbilityBuffBase
	{
		protected List<EDamageSourceType> protectedTypes = new List<EDamageSourceType>();

		public ProtectBuffBase() : base()
		{
			this.mBuffSustainRule = EBuffSustainRule.Infinity;
			this.utilityType = EBuffUtilityType.Positive;
		}

		public override bool CheckAbleToResistDamage(int currentTurnIndex, int playerIndex, DamageData damage, out List<DisplayActionBase> subActions)
		{
			subActions = new List<DisplayActionBase>();

			// All four conditions must hold. Damage taken on the protected player's own turn,
			// non-normal damage such as reflected damage, and unlisted sources all pass through.
			// The buff itself is not removed here.
			if (currentTurnIndex != playerIndex && this.mBuffSustainRule == EBuffSustainRule.Infinity && damage.damageType == EDamageType.NormalDamage && protectedTypes.Contains(damage.damageSource))
			{
				subActions.Add(this.PermormanceEffect(playerIndex));
				return true;
			}

			return false;
		}

		public abstract PerformanceDA PermormanceEffect(int targetIndex);
	}
}
