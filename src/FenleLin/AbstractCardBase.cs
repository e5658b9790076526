/*
 * Serializable base for cards that holds a control index, a control status and how the card was
 * obtained. Clone returns a shallow memberwise copy, so any referenced objects are shared with the
 * original.
 */
using System;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
	[Serializable]
	public abstract class AbstractCardBase
	{
		public int controlIndex;
		public ECardControllStatus controllStatus;
		public ECardGetType cardGetType;
		/// <summary>
		/// Constructor
		/// </summary>
		protected AbstractCardBase()
		{}
		/// <summary>
		/// 複製一份此卡片物件
		/// </summary>
		public virtual AbstractCardBase Clone()
		{
			return (AbstractCardBase)this.MemberwiseClone();
		}
	}
}
