/*
 * A rich card with no behaviour of its own beyond the base class.
 */
using UnityEngine;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class EmptyCard : AbstractRichCardBase
    {
        public EmptyCard() : base()
        {
        }
    }
}
