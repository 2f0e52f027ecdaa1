using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The tables' rules and layout. Cell keys: 0-49 number cells, 60 red, 61 black, 62 small,
    /// 63 big, 64 even, 65 odd, 66-68 the 2-to-1 columns, 69/70 big even/odd, 71/72 small even/odd,
    /// 73-77 heads (tens digit), 78-80 dozens.
    /// </summary>
    public static class UIGame7Config
    {
        /// <summary>
        /// The number the server takes as betStart for each side area; it is a number inside the
        /// area, the same on the tables the constant names.
        /// </summary>
        public const int BET_START_RED = 1;
        public const int BET_START_BLACK = 2;
        public const int BET_START_SMALL = 1;
        public const int BET_START_BIG_50 = 25;
        public const int BET_START_BIG_2436 = 24;
        public const int BET_START_EVEN = 2;
        public const int BET_START_ODD = 1;
        public const int BET_START_TWOTOONE1 = 1;
        public const int BET_START_TWOTOONE2 = 2;
        public const int BET_START_TWOTOONE3 = 3;
        public const int BET_START_BIGEVEN_50 = 26;
        public const int BET_START_BIGEVEN_2436 = 24;
        public const int BET_START_BIGODD_50 = 25;
        public const int BET_START_BIGODD_2436 = 23;
        public const int BET_START_SMALLEVEN = 2;
        public const int BET_START_SMALLODD = 1;
        public const int BET_START_HEAD0 = 1;
        public const int BET_START_HEAD1 = 10;
        public const int BET_START_HEAD2 = 20;
        public const int BET_START_HEAD3 = 30;
        public const int BET_START_HEAD4 = 40;
        public const int BET_START_FIRSTTWELVE = 1;
        public const int BET_START_SECONDTWELVE = 13;
        public const int BET_START_THIRDTWELVE = 25;

        public static readonly float TweenTime = 0.3f;
        public static readonly Vector2 Table3DPositionH = new Vector2(0f, 120f);
        public static readonly Vector2 Table3DPositionV = new Vector2(0f, 80f);
        public static readonly Vector2 Table3DRotationH = new Vector2(-35f, 0f);
        public static readonly Vector3 Table3DScaleH = new Vector3(0.8f, 0.8f, 1f);
        public static readonly Vector3 Table3DScaleV = new Vector3(0.9f, 0.9f, 1f);

        /// <summary>
        /// Names of the side cells, from key 60 on.
        /// </summary>
        private static readonly string[] ExternNames =
        {
            "red", "black", "small", "big", "even", "odd", "column1", "column2", "column3",
            "bigEven", "bigOdd", "smallEven", "smallOdd", "head0", "head1", "head2", "head3", "head4",
            "dozen1", "dozen2", "dozen3",
        };

        private static readonly int[] ExternKeys24 = { 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72 };
        private static readonly int[] ExternKeys36 = { 60, 61, 62, 63, 64, 65, 66, 67, 68, 78, 79, 80 };
        private static readonly int[] ExternKeys50 = { 62, 63, 64, 65, 69, 70, 71, 72, 73, 74, 75, 76, 77 };

        /// <summary>
        /// The highest ball of the table; the 50-ball table's zero cell is ball 50.
        /// </summary>
        public static int GetMaxIndex(enTableType type)
        {
            return type == enTableType.T24 ? 24 : type == enTableType.T36 ? 36 : 50;
        }

        /// <summary>
        /// The last small number: balls up to it are small, the others big.
        /// </summary>
        public static int GetTableMidNum(enTableType type)
        {
            return type == enTableType.T24 ? 12 : type == enTableType.T36 ? 18 : 24;
        }

        /// <summary>
        /// Red and black as on a roulette wheel for 36 balls; odd red and even black on the others,
        /// whose zero cell (50 or 0) is green.
        /// </summary>
        public static Color GetNumberColor(enTableType type, int ball)
        {
            if (type == enTableType.T50 && ball % 50 == 0)
            {
                return Color.green;
            }
            bool oddIsRed = type != enTableType.T36 || ball <= 10 || (ball >= 19 && ball <= 28);
            return (ball % 2 == 1) == oddIsRed ? Color.red : Color.black;
        }

        /// <summary>
        /// The dozen of a 36-ball number or the head (tens digit) of a 50-ball one, from 0; -1 when
        /// the table has none or the ball is not on it.
        /// </summary>
        public static int GetDozenOrHeadIndex(enTableType type, int ball)
        {
            if (ball < 1 || ball > GetMaxIndex(type))
            {
                return -1;
            }
            switch (type)
            {
                case enTableType.T36:
                    return (ball - 1) / 12;
                case enTableType.T50:
                    return ball % 50 / 10;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The 2-to-1 column of a number on the 24 and 36 tables, from 0; -1 otherwise.
        /// </summary>
        public static int Get2To1Index(enTableType type, int ball)
        {
            if (type == enTableType.T50 || ball < 1 || ball > GetMaxIndex(type))
            {
                return -1;
            }
            return (ball - 1) % 3;
        }

        /// <summary>
        /// The keys of the side cells the table has.
        /// </summary>
        public static int[] GetExternKeys(enTableType type)
        {
            return type == enTableType.T24 ? ExternKeys24 : type == enTableType.T36 ? ExternKeys36 : ExternKeys50;
        }

        public static string GetExternName(int key)
        {
            return ExternNames[key - 60];
        }

        /// <summary>
        /// An amount in thousands or millions: 500 gives "500", 1500 "1.5K", 2000000 "2M".
        /// </summary>
        public static string GetKg(long value)
        {
            if (value >= 1000000 || value <= -1000000)
            {
                return (value / 1000000m).ToString("0.##", CultureInfo.InvariantCulture) + "M";
            }
            if (value >= 1000 || value <= -1000)
            {
                return (value / 1000m).ToString("0.##", CultureInfo.InvariantCulture) + "K";
            }
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Starts the text at the given font size and shrinks it until it fits its width.
        /// </summary>
        public static void AutoFixTextSize(Text text, int fontSize)
        {
            text.resizeTextForBestFit = false;
            text.fontSize = fontSize;
            while (text.preferredWidth > text.rectTransform.sizeDelta.x && text.fontSize > 1)
            {
                text.fontSize--;
            }
        }
    }
}
