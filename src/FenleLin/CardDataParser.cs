using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;

namespace FenleLin
{
	/// <summary>
	/// Turns the class names of the card tables (BaseCard.cardFunctionID) into new card and passive buff objects.
	/// The name in the table is the class name itself, e.g. "BasicBombCard" or "PrincessSarah_PassiveBuff".
	/// </summary>
	public class CardDataParser
	{
		private static CardDataParser mInstance;
		public static CardDataParser Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new CardDataParser();
				}
				return mInstance;
			}
		}

		private Dictionary<string, Type> cardClassTable;
		private Dictionary<string, Type> passiveClassTable;

		public void init()
		{
			// The tables are built only once, and later calls return at once.
			if (cardClassTable != null && passiveClassTable != null)
			{
				return;
			}

			Dictionary<string, Type> cardTable = new Dictionary<string, Type>();
			Dictionary<string, Type> passiveTable = new Dictionary<string, Type>();

			// Only the assembly holding AbstractRichCardBase is scanned.
			Type[] allTypes = Assembly.GetAssembly(typeof(AbstractRichCardBase)).GetTypes();
			foreach (Type t in allTypes)
			{
				if (!t.IsClass || t.IsAbstract)
				{
					continue;
				}
				// A class that is both a card and a passive buff goes only into the card table.
				if (typeof(AbstractRichCardBase).IsAssignableFrom(t))
				{
					AddType(cardTable, t);
				}
				else if (typeof(CharacterPassiveBuffBase).IsAssignableFrom(t))
				{
					AddType(passiveTable, t);
				}
			}

			// The tables are assigned only after both are complete.
			cardClassTable = cardTable;
			passiveClassTable = passiveTable;
		}

		private static void AddType(Dictionary<string, Type> table, Type t)
		{
			// When two classes share a short name, the first one found keeps it and a warning is
			// logged. The second can still be found by its full name.
			if (table.ContainsKey(t.Name))
			{
				DorvimexLogger.LogWarning("CardDataParser: class name used twice: " + t.FullName + " / " + table[t.Name].FullName);
			}
			else
			{
				table.Add(t.Name, t);
			}
			// the namespace-qualified name is accepted as well
			if (t.FullName != t.Name && !table.ContainsKey(t.FullName))
			{
				table.Add(t.FullName, t);
			}
		}

		private Type FindType(Dictionary<string, Type> table, string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			Type t;
			// Leading and trailing spaces in the name are ignored, but case must match.
			if (table.TryGetValue(className.Trim(), out t))
			{
				return t;
			}
			return null;
		}

		/// <summary>
		/// A new card object of the class named in the table; null when no card class has that name.
		/// </summary>
		public AbstractRichCardBase GetCardClassByName(string cardFunctionID)
		{
			init();
			Type t = FindType(cardClassTable, cardFunctionID);
			if (t == null)
			{
				DorvimexLogger.LogError("CardDataParser: no card class named " + cardFunctionID);
				return null;
			}
			// The true argument also allows a non-public parameterless constructor.
			return (AbstractRichCardBase)Activator.CreateInstance(t, true);
		}

		/// <summary>
		/// A new character passive buff of the class named in the table, built with its level data.
		/// A name no passive class has gives a passive without effect.
		/// </summary>
		public CharacterPassiveBuffBase GetPassiveClassByName(string cardFunctionID, CardLevelExcelEntity cardLevel)
		{
			init();
			Type t = FindType(passiveClassTable, cardFunctionID);
			if (t == null)
			{
				DorvimexLogger.LogError("CardDataParser: no passive buff class named " + cardFunctionID);
				return new CharacterPassiveBuffBase(cardLevel);
			}
			// Passive classes need a public constructor that takes the CardLevelExcelEntity.
			return (CharacterPassiveBuffBase)Activator.CreateInstance(t, new object[] { cardLevel });
		}
	}
}
