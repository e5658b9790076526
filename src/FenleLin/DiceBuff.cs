/*
 * A buff holding a dice value, clamped to zero or above at construction, that fills placeholders
 * in icon names and descriptions.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
namespace FenleLin
{
	public class DiceBuff : BuffBase
    {
        public int diceValue;

        public DiceBuff(int diceValue)
        {
            this.diceValue = diceValue;

            // Zero and negative inputs are both stored as 0.
            if (this.diceValue <= 0)
            {
                this.diceValue = 0;
            }
        }

        public DiceBuff Copy()
        {
            // MemberwiseClone makes a shallow copy, so any reference-type fields are shared with
            // the original.
            return (DiceBuff)this.MemberwiseClone();
        }

        public string GetRealIconName(string name)
        {
            // The value is padded to two digits: 7 gives "07" and 12 gives "12".
            return string.Format(name, diceValue.ToString("00"));
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, diceValue);
        }
    }
}
