/*
 * Supplies a shared pseudo-random source and the helpers built on it: picking names from fixed
 * string pools, drawing list elements, shuffling in place, producing a Base64 token and drawing
 * ranged numbers. Every helper draws from the Instance property, which hands out one static
 * System.Random and replaces it with a freshly seeded one after enough reads, so callers never
 * hold their own generator. Name generation runs GenerateName, then GenerateCombinedName or
 * GeneratePresetName, then GetRandomNElementsFromList with n = 1, which samples without
 * reordering.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Dorvimex.Core.Libraries
{
    public class RandomGenerator
    {
        /// <summary>
        /// Counts Instance reads since the last reseed and goes back to 0 whenever the generator is
        /// replaced.
        /// </summary>
        static int counter = 0;
        /// <summary>
        /// In the default unchecked context the cast to int keeps only the low 32 bits of the tick
        /// count that TimeControl returns.
        /// </summary>
        static System.Random _instance = new System.Random((int)TimeControl.GetNowTime().Ticks);

        /// <summary>
        /// Pool of first halves for GenerateCombinedName; it must stay non-empty because the caller
        /// reads index 0 of the sampled result.
        /// </summary>
        static List<string> prefixList = new List<string>( new string[] {
            "真．",
            "新約．",
            "斬佛",
            "滅神",
            "黑暗大",
            "飛天",
            "狂氣",
            "咒殺",
            "赤瞳",
            "病嬌",
            "不下",
            "霸王",
            "肌肉",
            "爆乳",
            "潮",
            "宅",
            "鬼神",
            "究極",
            "五秒",
            "御劍",
            "銀月",
            "部落",
            "地獄",
            "黃昏",
            "闇夜",
            "九陽",
            "屠龍",
            "暴走",
            "正義",
            "渾沌",
            "邪惡",
            "巫毒",
            "老馬",
            "人外",
            "萬惡",
            "討魔",
            "謊言",
            "永遠",
            "偉大",
            "護國",
            "銀河",
            "幼幼",
            "魔法",
            "變態",
            "過激",
            "覺醒",
            "怪力",
            "人造",
            "手工",
            "兼職",
            "掃地",
            "八卦",
            "打不倒的",
            "孔明的"
        });

        /// <summary>
        /// Pool of second halves appended after a prefix; the same non-empty rule as prefixList
        /// applies.
        /// </summary>
        static List<string> suffixList = new List<string>(new string[]{
            "少女",
            "廚",
            "娘",
            "手",
            "偽娘",
            "女神",
            "天使",
            "魔王",
            "勇者",
            "戰神",
            "族",
            "軍團",
            "之歌",
            "曲",
            "鬼",
            "呂布",
            "無雙",
            "陷阱",
            "後宮",
            "愛妃",
            "皇帝",
            "霸主",
            "神將",
            "武士",
            "家族",
            "男",
            "控",
            "蘿莉",
            "大叔",
            "大姊姊",
            "阿嬤",
            "劍癡",
            "神箭",
            "龍",
            "咆哮",
            "之怒",
            "總統",
            "主人",
            "女僕",
            "執事",
            "法師",
            "制裁",
            "死神",
            "英雄",
            "巨劍",
            "國軍",
            "鬥士",
            "紳士",
            "教鞭",
            "淑女",
            "鋼彈",
            "牛奶",
            "餅乾",
            "女王",
            "休假中"
        });

        /// <summary>
        /// Whole names that GeneratePresetName returns unchanged.
        /// </summary>
        static List<string> presetName = new List<string>(new string[]
        {
            "義勇軍",
            "正義之槌",
            "替天行道",
            "護國勇士",
            "討魔大軍"
        });

        public RandomGenerator()
        {
        }
        public static System.Random Instance
        {
            get
            {
                // Every read counts, so a helper that reads Instance inside a loop advances the
                // counter once per iteration. The read that takes the counter to 10001 seeds a new
                // generator and restarts the count at 0.
                ++counter;
                if (counter > 10000 || _instance == null)
                {
                    _instance = new System.Random((int)TimeControl.GetNowTime().Ticks);
                    counter = 0;
                }
                return _instance;
            }
        }

        public static string GenerateCombinedName()
        {
            string prefixName = GetRandomNElementsFromList(prefixList, 1)[0];
            string suffixName = GetRandomNElementsFromList(suffixList, 1)[0];
            return prefixName + suffixName;
        }

        public static string GeneratePresetName()
        {
            return GetRandomNElementsFromList(presetName, 1)[0];
        }

        public static string GenerateName(int CombinedRate, int PresetRate)
        {
            // r lies in [0, CombinedRate + PresetRate). With rates 3 and 1, r = 0..2 gives a
            // combined name and r = 3 a preset one, so 3 draws in 4 are combined. If both rates
            // are 0, Next(0) returns 0, which takes the preset branch; a negative sum makes Next
            // throw.
            int r = Instance.Next(CombinedRate + PresetRate);
            if (r < CombinedRate) return GenerateCombinedName();
            return GeneratePresetName();
        }

        public static T Generate<T>(IList<T> list)
        {
            // The list must be non-empty: for an empty list Next(0) yields 0 and index 0 is then
            // read.
            return list[Instance.Next(list.Count)];
        }
        public static string GetRandomString( int length = 64 )
        {
            // The first 8 bytes hold the current UTC tick count, lowest byte first, so the token
            // begins with a time stamp; length must therefore be at least 8.
            ulong dt = (ulong)DateTime.UtcNow.Ticks;
            byte[] result = new byte[length];
            for (int i = 0; i < 8; ++i)
            {
                result[i] = (byte)(dt & 0xff);
                dt = dt >> 8;
            }

            for (int i = 8; i < length; ++i)
            {
                // Next(0xFF) has an exclusive upper bound and gives values from 0 to 254.
                result[i] = (byte)Instance.Next(0xFF);
            }

            // Base64 makes 4 characters for every 3 bytes, rounded up: the default 64 bytes give
            // 88 characters.
            return Convert.ToBase64String(result);
        }
        /*
        * Select n random elements, in original order, from the list.
        */
        public static List<T> GetRandomNElementsFromList<T>(List<T> list, int n)
        {
            if (list == null)
            {
                return new List<T>();
            }
            // When n covers the whole list, the caller's own list object is returned rather than a
            // copy, so later edits to the result change the source.
            if (list.Count <= n)
            {
                return list;
            }

            int needed = n;
            List<T> outList = new List<T>();

            for (int i = 0; i < list.Count; i++)
            {

                // Keeps element i with probability needed / remaining. Once needed equals the
                // number of elements left, the ratio is 1 and all of them are taken; once needed
                // reaches 0, nothing more is taken, so exactly n elements come out in source
                // order. Example with 4 items and n = 2: item 0 is kept with chance 2/4; if it was
                // kept, item 1 has chance 1/3, otherwise 2/3.
                if (Instance.NextDouble() < ((double)needed) / (list.Count - i))
                {
                    outList.Add(list[i]);
                    --needed;
                }
            }
            return outList;
        }
        public static T GetRandomOneElementFromList<T>(List<T> list)
        {
            // A null or empty list gives default(T) instead of throwing.
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            // The upper bound is exclusive, so the index stays within 0 to Count - 1.
            int chooseIndex = nextInt(0, list.Count<T>());

            return list[chooseIndex];
        }
        public static List<T> GetRandomNElementsFromList<T>(IEnumerable<T> list, int n)
        {
            // Copies the sequence first, so the whole-list shortcut returns that copy rather than
            // the caller's collection. An argument of type List<T> binds to the List overload
            // instead.
            return GetRandomNElementsFromList<T>(new List<T>(list), n);
        }

        public static void GetRandomSortList<T>(List<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Swaps each position with a position drawn from the whole list, in place; nothing
                // is returned.
                int chooseIndex = Instance.Next(list.Count);
                T tempObj = list[i];
                list[i] = list[chooseIndex];
                list[chooseIndex] = tempObj;
            }

        }

        public static float nextFloat(float a, float b)
        {
            // The draw lies in [0, 1) and is scaled onto b - a in double before the result is
            // narrowed to float.
            double tmp = a + Instance.NextDouble() * (b - a);
            return (float)tmp;
        }
        public static double nextDouble(double a, double b)
        {
            // Uses the same mapping as nextFloat without narrowing: a = 2, b = 4 and a draw of
            // 0.25 give 2.5.
            return a + Instance.NextDouble() * (b - a);
        }
        public static int nextInt(int a, int b)
        {
            // The upper bound b is exclusive; an a greater than b makes Random.Next throw
            // ArgumentOutOfRangeException.
            return Instance.Next(a, b);
        }

    }
}
