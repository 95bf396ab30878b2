/*
 * Holds game-wide tables as static read-only data: parallel condition and rarity lists pairing a
 * label with a price factor, staff and trade tuning numbers, fixed grid cells for staff, customer
 * spawning and trading, the seat layout, customer chat lines and atlas keys. readonly only fixes
 * each reference, so the lists, arrays and Seat objects stay mutable, and any edit to them changes
 * them for every reader in the game.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public static class CommonDefine
    {
        /// <summary>
        /// GoodsStateDesc and GoodsStateValue are parallel: one index picks a label and its
        /// multiplier, so both must keep four entries in the same order; index 0 gives 1.2 and
        /// index 3 gives 0.8.
        /// </summary>
        public static readonly List<string> GoodsStateDesc = new List<string>() { "完好如初", "女生自用", "矿场归来", "战地成色" };
        public static readonly List<float> GoodsStateValue = new List<float>() { 1.2f, 1.0f, 0.9f, 0.8f };

        /// <summary>
        /// A parallel pair like the condition lists, but with five entries; Player.AddRandomGoods
        /// rolls an Order of 0 to 4, the same span as these lists' indices, where index 4 gives the
        /// 2.0 multiplier.
        /// </summary>
        public static readonly List<string> GoodsOrderDesc = new List<string>() { "烂大街", "闪瞎眼", "活久见", "稀世珍藏", "本应天上有" };
        public static readonly List<float> GoodsOrderValue = new List<float>() { 0.8f, 1.0f, 1.2f, 1.5f, 2f };
        
        /// <summary>
        /// These tuning numbers are static readonly rather than const, so callers read them at run
        /// time instead of copying the value in when they compile.
        /// </summary>
        public static readonly int RecuritPrice = 100;
        public static readonly int OriginXinQing = 100;
        public static readonly int OriginXinRenDu = 100;
        public static readonly int OriginYuWang = 100;
        public static readonly int OriginKongJu = 100;
        public static readonly int AuctionOrderLimit = 3;
        public static readonly int AuctionWaitTime = 5;

        public static readonly float MaxTradeTime = 5;
        public static readonly int DayTimeStart = 7;
        public static readonly int NightTimeStart = 19;

        public static readonly int UseSkillLimitTimes = 3;

        public static readonly int IncreasePriceValue = 100;

        /// <summary>
        /// Grid cells here always use z = 0; YingBinPos is one fixed cell, while each PathRange
        /// list holds two cells, and both lists currently hold the same (2,1) and (13,16).
        /// </summary>
        public static readonly Vector3Int YingBinPos = new Vector3Int(10, 16, 0);
        public static readonly List<Vector3Int> BaoAnPathRange = new List<Vector3Int>() { new Vector3Int(2, 1, 0), new Vector3Int(13, 16, 0) };
        public static readonly List<Vector3Int> BaoJiePathRange = new List<Vector3Int>() { new Vector3Int(2, 1, 0), new Vector3Int(13, 16, 0) };

        /// <summary>
        /// The three trade cells share x = 18 and differ only in y.
        /// </summary>
        public static readonly Vector3Int CustomerBornCoordinate = new Vector3Int(7, 16, 0);
        public static readonly List<Vector3Int> TradeCoordinate = new List<Vector3Int>() { new Vector3Int(18, 16, 0), new Vector3Int(18, 10, 0), new Vector3Int(18, 3, 0) };
        /// <summary>
        /// Each Seat pairs a grid cell with a Vector3 position. Within a block, one cell lower in y
        /// sits 0.55 lower, e.g. (8,13) gives 0.35 - 0.55 = -0.2; columns four cells apart are 1.55
        /// apart in x (x 8 gives 0.75 and x 12 gives 2.3; x 3 gives -2.2 and x 7 gives -0.65).
        /// LeftOrRight is 0 for columns 3 and 8 and 1 for columns 7 and 12. The list has 32 seats,
        /// and moving a cell without also moving its position breaks this pairing.
        /// </summary>
        public static readonly List<Seat> SeatList = new List<Seat>()
        {
            new Seat{ Coordinate = new Vector3Int(8, 14, 0), Position = new Vector3(0.75f, 0.35f) , LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(8, 13, 0), Position = new Vector3(0.75f, 0.35f - 0.55f), LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(8, 12, 0), Position = new Vector3(0.75f, 0.35f - 0.55f - 0.55f), LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(8, 11, 0), Position = new Vector3(0.75f, 0.35f - 0.55f - 0.55f - 0.55f), LeftOrRight = 0},

            new Seat{ Coordinate = new Vector3Int(12, 14, 0), Position = new Vector3(0.75f + 1.55f, 0.35f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 13, 0), Position = new Vector3(0.75f + 1.55f, 0.35f - 0.55f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 12, 0), Position = new Vector3(0.75f + 1.55f, 0.35f - 0.55f - 0.55f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 11, 0), Position = new Vector3(0.75f + 1.55f, 0.35f - 0.55f - 0.55f - 0.55f), LeftOrRight = 1 },

            new Seat{ Coordinate = new Vector3Int(8, 7, 0), Position = new Vector3(0.75f, -3.85f), LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(8, 6, 0), Position = new Vector3(0.75f, -4.4f), LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(8, 5, 0), Position = new Vector3(0.75f, -4.95f), LeftOrRight = 0},

            new Seat{ Coordinate = new Vector3Int(8, 4, 0), Position = new Vector3(0.75f, -5.5f), LeftOrRight = 0},
            new Seat{ Coordinate = new Vector3Int(12, 7, 0), Position = new Vector3(0.75f + 1.55f, -3.85f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 6, 0), Position = new Vector3(0.75f + 1.55f, -4.4f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 5, 0), Position = new Vector3(0.75f + 1.55f, -4.95f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(12, 4, 0), Position = new Vector3(0.75f + 1.55f, -5.5f), LeftOrRight = 1 },
           
            new Seat{ Coordinate = new Vector3Int(3, 14, 0), Position = new Vector3(-2.2f, 0.35f ), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 13, 0), Position = new Vector3(-2.2f, 0.35f - 0.55f), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 12, 0), Position = new Vector3(-2.2f, 0.35f - 0.55f - 0.55f), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 11, 0), Position = new Vector3(-2.2f, 0.35f - 0.55f - 0.55f - 0.55f), LeftOrRight = 0 },

            new Seat{ Coordinate = new Vector3Int(7, 14, 0), Position = new Vector3(-0.65f, 0.35f ), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 13, 0), Position = new Vector3(-0.65f, 0.35f - 0.55f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 12, 0), Position = new Vector3(-0.65f, 0.35f - 0.55f - 0.55f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 11, 0), Position = new Vector3(-0.65f, 0.35f - 0.55f - 0.55f - 0.55f), LeftOrRight = 1 },

            new Seat{ Coordinate = new Vector3Int(3, 7, 0), Position = new Vector3(-2.2f, -3.85f ), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 6, 0), Position = new Vector3(-2.2f, -4.4f), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 5, 0), Position = new Vector3(-2.2f, -4.95f), LeftOrRight = 0 },
            new Seat{ Coordinate = new Vector3Int(3, 4, 0), Position = new Vector3(-2.2f, -5.5f), LeftOrRight = 0 },

            new Seat{ Coordinate = new Vector3Int(7, 7, 0), Position = new Vector3(-0.65f, -3.85f ), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 6, 0), Position = new Vector3(-0.65f, -4.4f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 5, 0), Position = new Vector3(-0.65f, -4.95f), LeftOrRight = 1 },
            new Seat{ Coordinate = new Vector3Int(7, 4, 0), Position = new Vector3(-0.65f, -5.5f), LeftOrRight = 1 },
        };

        /// <summary>
        /// A plain mutable holder; because every seat lives in the shared static list, a change to
        /// one field is seen by every user of SeatList.
        /// </summary>
        public class Seat
        {
            public Vector3Int Coordinate;
            public Vector3 Position;
            public int LeftOrRight;
        }

        /// <summary>
        /// Five groups of five lines each; a caller needs both indices between 0 and 4, or it gets
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly string[][] CustomerTalk = new string[][] {
            new string[]{ "我视金钱为粪土，我爸视我为化粪池", "青春没有售价 10秒直达拉萨", "这可是最新款的爱疯100", "美女，加个wechat", "一亿？又侮辱我" },
            new string[]{ "每天醒来第一件事，就是想睡觉", "真的经常被自己蠢哭，又舍不得揍自己", "满脑子的智慧，硬生生地撑大了我的脸", "心机之蛙一直摸你肚子" , "现在的人吃饱了没事就找对象，我就厉害了，我根本吃不饱" },
            new string[]{ "收个关门弟子，之前那个被门夹死了", "些人就是不知足，已经有双下巴了，还想要双眼皮" , "我爸开法拉利，我妈开保时捷，我开玩笑", "给工厂说再加点狠活" , "临期商品打折卖咯" },
            new string[]{ "我哪里不好你跟我说，我把你删了", "饿了不知道吃什么，想吃点爱情的苦" , "保持美丽的秘诀，以前是睡觉，现在是修图", "最近直播火箭变少了", "爱豆又塌房了" },
            new string[]{ "你真的是上帝造人的草稿", "打麻将又输了", "又是平平无奇收租的一天" , "昨晚上又给帅哥刷了50个火箭" , "再买一栋楼就好了" },
        };

        /// <summary>
        /// ResourcesManager.InitAtlas registers its two atlases under these keys; GetSpriteInAtlas
        /// returns null for any other key.
        /// </summary>
        public static class AtlasName
        {
            public static readonly string Goods = "Goods";
            public static readonly string Main = "Main";
        }
    }
}
