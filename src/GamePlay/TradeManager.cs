/*
 * Runs one haggle at a time. StartFunc builds a TradeDataClass for the chosen customer and opens
 * the trade UI. After that, UseSkill, ChangePayPrice, ForceSetPayPrice and TryToDeal all work on
 * that shared TradeData until EndFunc sends the customer away, unpauses the map and clears it.
 * Building a TradeDataClass rolls the goods (a soul at night), their prices, the customer's buffs
 * and two dialog pools. Skills move CunstomerPrice and the values XinQing, XinRenDu, YuWang and
 * KongJu, and every price change goes through ResetPayPrice. TryToDeal turns the offer-to-ask
 * ratio and those values into a success chance, and on success charges money by day or QiYun by
 * night.
 */
namespace GamePlay
{
    using Hotfix.Rof;
    using TFramework;
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// All per-trade state lives in TradeData, and every public method except StartFunc and
    /// GetGoodsStateValue dereferences it, so those methods are only valid between StartFunc and
    /// EndFunc.
    /// </summary>
    public class TradeManager:CSingleton<TradeManager>
    {
        /// <summary>
        /// Holds the state of one trade, filled in a single pass by the constructor. The employee
        /// row is always ID 1, and the day time read at construction decides which branch every
        /// later roll takes.
        /// </summary>
        public class TradeDataClass
        {
            public RofCustomerRow CustomerRof;
            public RofEmployeeRow EmployeeRof;
            /// <summary>
            /// Filled only in the day. At night it stays empty, so every buff check in this file is
            /// false for soul trades.
            /// </summary>
            public List<EBuffType> Buffs;
            /// <summary>
            /// 不同角色的对话池
            /// Key：EDialogType 枚举，标记对话所属的环节类型（如打招呼、讨价还价、成交结果等）
            /// Value：List<string>，该环节下的多条对话文本（可随机选择展示）
            /// </summary>
            public Dictionary<EDialogType, List<string>> Dialogs;
            /// <summary>
            /// XinQing and XinRenDu feed the day deal chance, YuWang and KongJu the night one.
            /// Skills clamp them at 0 but put no cap on them above.
            /// </summary>
            public int XinQing;
            public int XinRenDu;
            public int YuWang;
            public int KongJu;
            public TradeGoodsData GoodsData;
            /// <summary>
            /// The amount the player currently offers, and the amount TryToDeal deducts on success.
            /// </summary>
            public long PayPrice;
            /// <summary>
            /// Base for ChangePayPrice steps. It is the lower of the customer and employee prices
            /// and, unlike PayPrice, is not capped by the player's funds.
            /// </summary>
            public long OriginPayPrice;
            public EDayTime DayTime;
            /// <summary>
            /// Set to true by a failed day-time case 2 skill.
            /// </summary>
            public bool IsSelent;
            public ActorGuKe GuKeCS;
            /// <summary>
            /// Net number of manual price steps away from OriginPayPrice: positive after raises,
            /// negative after cuts. It returns to 0 whenever the offer is recomputed.
            /// </summary>
            public int AddPriceCount;
            public Dictionary<EDialogType, List<string>> EmployeeDialogs;
            /// <summary>
            /// The order of these steps matters. DayTime must be set before the buffs, dialogs and
            /// goods are built, because all three branch on it. Buffs must exist before
            /// BuildDialogPool checks them, and GoodsData must exist before the prices below are
            /// read.
            /// </summary>
            public TradeDataClass(int aCustomerID, ActorGuKe aGuKeCS, int aTableIndex)
            {
                //生成玩家的初始心情值
                XinQing = CommonDefine.OriginXinQing;
                XinRenDu = CommonDefine.OriginXinRenDu;
                YuWang = CommonDefine.OriginYuWang;
                KongJu = CommonDefine.OriginKongJu;

                CustomerRof = RofManager.GetSingleton().CustomerTable.GetDataByID(aCustomerID);
                EmployeeRof = RofManager.GetSingleton().EmployeeTable.GetDataByID(1);
                DayTime = CSingleton<GameTimeManager>.GetSingleton().GetEDayTime();
                BuildBuffList();
                BuildDialogPool();
                BulidGoodsData();
                // Unless the player may go below zero, the opening offer is also capped by what
                // they hold: money by day, QiYun by night. Example: ask 450, employee price 500
                // and money 300 give PayPrice 300, while OriginPayPrice stays 450.
                if (CSingleton<Player>.GetSingleton().MoneyCanUnderZero)
                {
                    // Mathf.Min works on floats, so the long prices are converted to float and the
                    // result is cast back to long.
                    PayPrice = (long)Mathf.Min(GoodsData.CunstomerPrice, GoodsData.EmployeePrice);
                }
                else
                {
                    PayPrice = (long)Mathf.Min(GoodsData.CunstomerPrice, GoodsData.EmployeePrice, DayTime == EDayTime.Day ? CSingleton<Player>.GetSingleton().GetMoney() : CSingleton<Player>.GetSingleton().GetQiYun());
                }
                OriginPayPrice = (long)Mathf.Min(GoodsData.CunstomerPrice, GoodsData.EmployeePrice);
                IsSelent = false;
                GuKeCS = aGuKeCS;
                AddPriceCount = 0;
            }

            private void BuildBuffList()
            {
                Buffs = new List<EBuffType>();
                if (DayTime == EDayTime.Day)
                {
                    // Trait holds int IDs that are cast to EBuffType. A BAOTU trait is kept only
                    // when Random.Range(0, 2) yields 1.
                    foreach (int item in CustomerRof.Trait)
                    {
                        //制作一个50%概率不抢劫的人
                        if (item == (int)EBuffType.BAOTU)
                        {
                            int tRandomValue = Random.Range(0, 2);
                            if (tRandomValue == 0)
                            {
                                continue;
                            }
                        }
                        Buffs.Add((EBuffType)item);
                    }
                }                
            }
            /// <summary>
            /// 顾客对话池
            /// </summary>
            public void BuildDialogPool()
            {
                // Each key gets a fresh list because the dictionary stores the list reference;
                // reusing one list would make several keys share the same lines. Dictionary.Add
                // throws on a repeated key, so each dialog type is added exactly once per
                // dictionary.
                Dialogs = new Dictionary<EDialogType, List<string>>();
                //伸出手的时候顾客将会介绍这件东西的情况
                List<string> tTemporaryList = new List<string>();
                if (DayTime == EDayTime.Day)
                {
                    // Most lines carry a {0} format slot wrapped in a rich-text color tag, so they
                    // must be formatted with one argument before display.
                    tTemporaryList.Add("看仔细了啊，我这可不是大路货，可别打了眼。您给<color=#FC0000>{0}</color>整就行，我赶时间。");
                    Dialogs.Add(EDialogType.WAITING, tTemporaryList);

                    //讨价成功时的反馈
                    tTemporaryList = new List<string>();
                    tTemporaryList.Add("你说的对，这东西不值那么多，那给我<color=#FC0000>{0}</color>就好了。");
                    // Buffs only swap a single entry, so every skill pool here holds four lines
                    // whatever the buffs are.
                    if (Buffs.Contains(EBuffType.XURONG))
                    {
                        tTemporaryList.Add("哎呀，好吧，既然你这么了解我那就<color=#FC0000>{0}</color>吧。");
                    }
                    else
                    {
                        tTemporaryList.Add("说的好听，便宜一点<color=#FC0000>{0}</color>卖你好了。");
                    }
                    tTemporaryList.Add("你很懂嘛！怎么样，<color=#FC0000>{0}</color>是不是并不高？");
                    tTemporaryList.Add("那我就吃点亏，<color=#FC0000>{0}</color>卖了。");
                    Dialogs.Add(EDialogType.SKILLSUCCESS, tTemporaryList);

                    //讨价失败时的反馈
                    tTemporaryList = new List<string>();
                    if (Buffs.Contains(EBuffType.BAOTU))
                    {
                        tTemporaryList.Add("敢这么和我说话？你是不是不知道我是谁？我要<color=#FC0000>{0}</color>，一分不少，再废话我把店砸了！");
                    }
                    else
                    {
                        tTemporaryList.Add("什么话？什么话这是！不给<color=#FC0000>{0}</color>我是不会卖了");
                    }
                    tTemporaryList.Add("油嘴滑舌，休想骗我，给我闭嘴吧，<color=#FC0000>{0}</color>不讲价！");
                    tTemporaryList.Add("你懂个毛线！就<color=#FC0000>{0}</color>，想坑我？没门儿！");
                    tTemporaryList.Add("我这东西货真价实，再压价不如不卖了，就<color=#FC0000>{0}</color>，不收拉倒。");
                    Dialogs.Add(EDialogType.SKILLFAIL, tTemporaryList);

                    //初始化新的列表
                    tTemporaryList = new List<string>();
                }
                else
                {
                    tTemporaryList.Add("最近手头紧，听说您这里收灵魂，您给<color=#FC0000>{0}</color>就行，我急着用。");
                    Dialogs.Add(EDialogType.WAITING, tTemporaryList);

                    //讨价成功时的反馈
                    tTemporaryList = new List<string>();
                    tTemporaryList.Add("谁这辈子能光做好事呢，<color=#FC0000>{0}</color>求您收下吧。");
                    tTemporaryList.Add("还有这种好事儿！<color=#FC0000>{0}</color>这个价格我也不是不能接受。");
                    tTemporaryList.Add("这…这是什么？<color=#FC0000>{0}</color>太贵了您可以还价，快停下来！");
                    tTemporaryList.Add("生而为人我很抱歉，这样，<color=#FC0000>{0}</color>就好，怎么样？");
                    Dialogs.Add(EDialogType.SKILLSUCCESS, tTemporaryList);

                    //讨价失败时的反馈
                    tTemporaryList = new List<string>();
                    tTemporaryList.Add("看仔细了啊，我这可不是大路货，可别打了眼。您给<color=#FC0000>{0}</color>整就行，我赶时间。");
                    tTemporaryList.Add("我现在做什么都没意思，你和我说这些干嘛呢？<color=#FC0000>{0}</color>，不二价。");
                    tTemporaryList.Add("就这点本事，我根本没在怕的，<color=#FC0000>{0}</color>快拿来。");
                    tTemporaryList.Add("我这辈子吃了那么多亏，这次一定不能再吃亏，多要一点吧，<color=#FC0000>{0}</color>。");
                    Dialogs.Add(EDialogType.SKILLFAIL, tTemporaryList);

                    //初始化新的列表
                    tTemporaryList = new List<string>();
                }

                //成交时的反馈
                if (Buffs.Contains(EBuffType.JIUGUI))
                {
                    tTemporaryList.Add("行！我行！");
                }
                else
                {
                    tTemporaryList.Add("好，卖你了。");
                }
                Dialogs.Add(EDialogType.DEALSUCCESS, tTemporaryList);

                // Each deal-failure key gets one fixed line, the same by day and by night.
                tTemporaryList = new List<string>();
                tTemporaryList.Add("这么少，不卖了！");
                Dialogs.Add(EDialogType.DEALFAILLowPrice, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("心情不好，看你就烦，不卖了！");
                Dialogs.Add(EDialogType.DEALFAILLowXinQing, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("你水平这么洼，信不过，根本信不过！");
                Dialogs.Add(EDialogType.DEALFAILLowXinRenDu, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("算了，提不起兴趣了，不卖了。");
                Dialogs.Add(EDialogType.DEALFAILLowYuWang, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("你这种货色也敢收灵魂？肯定是个骗子！");
                Dialogs.Add(EDialogType.DEALFAILLowKongJu, tTemporaryList);

                #region 雇员
                // The employee pool uses the same EDialogType keys as the customer pool, so one
                // type can look up both sides. Its day lines follow the same XURONG and BAOTU
                // swaps.
                tTemporaryList = new List<string>();
                EmployeeDialogs = new Dictionary<EDialogType, List<string>>();
                if (DayTime == EDayTime.Day)
                {
                    tTemporaryList.Add("嚯~就您这物件儿，哪能值上这个价儿啊？更别说成色这么差，我可犯不着收这么个破烂儿。");
                    if (Buffs.Contains(EBuffType.XURONG))
                    {
                        tTemporaryList.Add("哎呦，这不是那谁谁谁的同款吗，一看您就是铁粉儿！便宜点出给我，咱也能请去显摆显摆！");
                    }
                    else
                    {
                        tTemporaryList.Add("这宝贝您都舍得出手，那可真是便宜小店了，您看能不能再抬抬手？");
                    }
                    tTemporaryList.Add("这东西我熟，前阵子我们这收了好些个，我肯定给您个准价。");
                    tTemporaryList.Add("看您也是诚心卖，急着用钱吧？我也不磨叽，您再让一点，咱就成交。");
                    EmployeeDialogs.Add(EDialogType.SKILLSUCCESS, tTemporaryList);

                    tTemporaryList = new List<string>();
                    if (Buffs.Contains(EBuffType.BAOTU))
                    {
                        tTemporaryList.Add("我实打实的告诉你，你这个东西可不值你说的价，这我要是收了岂不是被人说成怨种？");
                    }
                    else
                    {
                        tTemporaryList.Add("嚯~就您这物件儿，哪能值上这个价儿啊？更别说成色这么差，我可犯不着收这么个破烂儿。");
                    }
                    tTemporaryList.Add("这宝贝您都舍得出手，那可真是便宜小店了，您看能不能再抬抬手？");
                    tTemporaryList.Add("这东西我熟，前阵子我们这收了好些个，我肯定给您个准价。");
                    tTemporaryList.Add("看您也是诚心卖，急着用钱吧？我也不磨叽，您再让一点，咱就成交。");
                    EmployeeDialogs.Add(EDialogType.SKILLFAIL, tTemporaryList);
                    tTemporaryList = new List<string>();
                }
                else
                {
                    // At night the employee's success and failure pools hold the same four lines.
                    tTemporaryList.Add("你可想清楚再要价，我这里可是查的出你这辈子做过的好坏事儿，休想打马虎眼。");
                    tTemporaryList.Add("我偷偷告诉你，我们收了你这魂儿，可是得用宝贝养着，不但不害你还让你转运，你便宜点我给你留个好位置。");
                    tTemporaryList.Add("嘿？上这儿狮子大开口来了，看你是不清楚我们的手艺，上小人儿，给我扎！");
                    tTemporaryList.Add("不要急，且听我一言：我们管宇宙万法的那个源头叫什么，你可知晓？不知，那就听我细说...(省略三万字)");
                    EmployeeDialogs.Add(EDialogType.SKILLSUCCESS, tTemporaryList);

                    tTemporaryList = new List<string>();
                    tTemporaryList.Add("你可想清楚再要价，我这里可是查的出你这辈子做过的好坏事儿，休想打马虎眼。");
                    tTemporaryList.Add("我偷偷告诉你，我们收了你这魂儿，可是得用宝贝养着，不但不害你还让你转运，你便宜点我给你留个好位置。");
                    tTemporaryList.Add("嘿？上这儿狮子大开口来了，看你是不清楚我们的手艺，上小人儿，给我扎！");
                    tTemporaryList.Add("不要急，且听我一言：我们管宇宙万法的那个源头叫什么，你可知晓？不知，那就听我细说...(省略三万字)");
                    EmployeeDialogs.Add(EDialogType.SKILLFAIL, tTemporaryList);
                    tTemporaryList = new List<string>();
                }

                if (Buffs.Contains(EBuffType.JIUGUI))
                {
                    tTemporaryList.Add("看您也是爽快人，咱们今天聊的投缘，我给您这个价,<color=#FC0000>{0}</color>，权当交个朋友，行不行？");
                }
                else
                {
                    tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                }
                EmployeeDialogs.Add(EDialogType.DEALSUCCESS, tTemporaryList);

                // All five failure keys get the same line, which has a {0} slot.
                tTemporaryList = new List<string>();
                tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                EmployeeDialogs.Add(EDialogType.DEALFAILLowPrice, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                EmployeeDialogs.Add(EDialogType.DEALFAILLowXinQing, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                EmployeeDialogs.Add(EDialogType.DEALFAILLowXinRenDu, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                EmployeeDialogs.Add(EDialogType.DEALFAILLowYuWang, tTemporaryList);

                tTemporaryList = new List<string>();
                tTemporaryList.Add("那您看，<color=#FC0000>{0}</color>这个价格怎么样？");
                EmployeeDialogs.Add(EDialogType.DEALFAILLowKongJu, tTemporaryList);
                #endregion
            }
            /// <summary>
            /// 获取该人物的交易物品信息
            /// </summary>
            private void BulidGoodsData()
            {
                // Weighted pick: the weights are summed and a roll in [0, total) is drawn. Each
                // entry's weight is then subtracted until the roll falls inside one entry.
                // Example: weights 3, 5 and 2 give a total of 10. A roll of 4 passes the first
                // entry (4 ≥ 3, leaving 1) and lands in the second (1 < 5).
                GoodsData = new TradeGoodsData();
                List<NNKV> tPool = DayTime == EDayTime.Day ? CustomerRof.GoodsPool : CustomerRof.SoulPool;
                int tWeightCount = 0;
                foreach (NNKV nnkv in tPool)
                {
                    tWeightCount += (int)nnkv.Value;
                }
                //确定物品信息
                int tRandom = UnityEngine.Random.Range(0,tWeightCount);
                // With an empty pool the loop never runs, so tID stays 0 and that ID is looked up
                // in the goods table.
                int tID = 0;
                for (int i = 0; i < tPool.Count; i++)
                {
                    if (tRandom >= (int)tPool[i].Value)
                    {
                        tRandom -= (int)tPool[i].Value;
                        continue;
                    }
                    else
                    {
                        tID = tPool[i].Key;
                        break;
                    }
                }
                GoodsData.ID = tID;
                //生成产地随机值
                GoodsData.Order = UnityEngine.Random.Range(0, 5);
                //生成耐久度，低于20个将不参与随机
                GoodsData.Durability = UnityEngine.Random.Range(21, 101);
                //拿到物品表中数据
                GoodsData.GoodsRof = RofManager.GetSingleton().GoodsTable.GetDataByID(tID);
                //如果是烦琐模式的话，就获取到卖什么呢的类型名词
                if (DayTime == EDayTime.Day)
                {
                    GoodsData.GoodsTypeName1 = RofManager.GetSingleton().GoodsTagTable.GetDataByID(GoodsData.GoodsRof.Type[0]).TagName;
                    GoodsData.GoodsTypeName2 = RofManager.GetSingleton().GoodsTagTable.GetDataByID(GoodsData.GoodsRof.Type[1]).TagName;
                    GoodsData.GoodsTypeName3 = RofManager.GetSingleton().GoodsTagTable.GetDataByID(GoodsData.GoodsRof.Type[2]).TagName;
                }
                else
                {
                    GoodsData.GoodsTypeName1 = GoodsData.GoodsTypeName2 = GoodsData.GoodsTypeName3 = string.Empty;
                }
                //计算真实价值
                float tStateVaule = CSingleton<TradeManager>.GetSingleton().GetGoodsStateValue(GoodsData.Durability);
                float tOriginValue = CommonDefine.GoodsOrderValue[GoodsData.Order];
                GoodsData.TruePrice = (int)(GoodsData.GoodsRof.Price * tStateVaule * tOriginValue);
                GoodsData.CunstomerPrice = GoodsData.TruePrice * UnityEngine.Random.Range(80, 121) / 100;
                GoodsData.EmployeePrice = GoodsData.TruePrice;
            }
        }
        /// <summary>
        /// 交易中的物品信息，不能借用库存信息（资深玩家会卡bug negative）
        /// </summary>
        public struct TradeGoodsData
        {
            /// <summary>
            /// Because this struct is stored in a field of TradeDataClass, its members are assigned
            /// in place through TradeData.GoodsData. Copying it into a local, as
            /// PutGoodsInInventory does, gives an independent value.
            /// </summary>
            public long EmployeePrice;
            public long CunstomerPrice;
            public int ID;
            public int Order;
            public int Durability;
            public RofGoodsRow GoodsRof;
            public string GoodsTypeName1;
            public string GoodsTypeName2;
            public string GoodsTypeName3;
            public long TruePrice;
        }
        /// <summary>
        /// Null outside a trade. Only StartFunc and EndFunc replace it.
        /// </summary>
        public TradeDataClass TradeData { get; private set; }
        /// <summary>
        /// 交易开始功能
        /// </summary>
        /// <param name="aCustomerID">顾客表里的ID</param>
        public void StartFunc(int aCustomerID, ActorGuKe aGuKeCS, int aTableIndex = 0)
        {
            // A new trade simply replaces TradeData, so calling StartFunc again before EndFunc
            // drops the earlier trade's state.
            TradeData = BuildTradeData(aCustomerID, aGuKeCS, aTableIndex);
            //其实直接初始化也行，因为这个低端游戏一次只能有一个交易在进行
            TUIManager.GetSingleton().RegisterUI("UITradeMain", "UI/Prefab/Trade/ui_trade_main");
            TUIManager.GetSingleton().RegisterUI("UITradeMask", "UI/Prefab/Trade/ui_trade_mask");
            TUIManager.GetSingleton().OpenUI("UITradeMain");

        }

        /// <summary>
        /// 交易结束功能
        /// </summary>
        public void EndFunc()
        {
            // The customer is set to EXIT before TradeData is cleared, because the actor is only
            // reachable through it. Unpausing here undoes the pause set when the trade tip was
            // clicked.
            TradeData.GuKeCS.SetState(EMapActorState.EXIT);
            CSingleton<MapManager>.GetSingleton().SetPause(false);
            TradeData = null;
            // Game time is saved after every trade, whether or not a deal was made.
            CSingleton<GameTimeManager>.GetSingleton().SaveGameTime();
            TUIManager.GetSingleton().UnRegisterUI("UITradeMain");
            TUIManager.GetSingleton().UnRegisterUI("UITradeMask");
        }
        /// <summary>
        /// 使用技能
        /// </summary>
        /// <param name="aIndex"> 技能选择</param>
        /// <returns> true-使用技能成功 ； false- 使用技能失败</returns>
        public bool UseSkill(int aIndex)
        {
            // Each case rolls 1 to 100, because integer Random.Range excludes its upper bound. A
            // test of "< 31" is therefore a 30 percent chance and "< 51" a 50 percent chance. Any
            // aIndex other than 1 to 4 changes nothing and returns true.
            switch (aIndex)
            {
                //白天技能
                case 1:
                    #region 深入了解
                    {
                        int tRandomValue = Random.Range(1, 101);
                        if (TradeData.DayTime == EDayTime.Day)
                        {
                            if (tRandomValue < 31)
                            {
                                // Success cuts the ask by 20 to 30 percent with integer math,
                                // never below 1. Example: 1000 with a roll of 25 becomes 750.
                                TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice * (100 - Random.Range(20, 31)) / 100;
                                if (TradeData.GoodsData.CunstomerPrice < 1)
                                {
                                    TradeData.GoodsData.CunstomerPrice = 1;
                                }
                                ResetPayPrice();
                                return true;
                            }
                            else
                            {
                                // Failure costs 20 to 50 XinQing. A BAOTU customer loses 30 more
                                // and raises the ask by half, so 450 becomes 675. XinQing is
                                // clamped at 0 only after both deductions.
                                TradeData.XinQing = TradeData.XinQing - Random.Range(20, 51);
                                if (TradeData.Buffs.Contains(EBuffType.BAOTU))
                                {
                                    TradeData.XinQing = TradeData.XinQing - 30;
                                    TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice + TradeData.GoodsData.CunstomerPrice / 2;
                                }
                                if (TradeData.XinQing < 0)
                                {
                                    TradeData.XinQing = 0;
                                }
                                // ResetPayPrice runs on every branch that changed CunstomerPrice,
                                // so the offer is recomputed from the new ask and any manual steps
                                // are discarded.
                                ResetPayPrice();
                                return false;
                            }
                        }
                        else
                        {
                            // The roll is at most 100, so the night version always succeeds,
                            // cutting the ask by 5 to 10 percent.
                            if (tRandomValue < 101)
                            {
                                TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice * (100 - Random.Range(5, 11)) / 100;
                                if (TradeData.GoodsData.CunstomerPrice < 1)
                                {
                                    TradeData.GoodsData.CunstomerPrice = 1;
                                }
                                ResetPayPrice();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        break;
                    }

                #endregion
                case 2:
                    #region 建立关系
                    {
                        int tRandomValue = Random.Range(1, 101);
                        if (TradeData.DayTime == EDayTime.Day)
                        {
                            if (tRandomValue < 51)
                            {
                                // Success adds 10 to 30 XinQing. A XURONG customer gains 30 more
                                // and halves the ask, with a floor of 1.
                                TradeData.XinQing = TradeData.XinQing + Random.Range(10, 31);
                                if (TradeData.Buffs.Contains(EBuffType.XURONG))
                                {
                                    TradeData.XinQing = TradeData.XinQing + 30;
                                    TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice / 2;
                                    if (TradeData.GoodsData.CunstomerPrice < 1)
                                    {
                                        TradeData.GoodsData.CunstomerPrice = 1;
                                    }
                                }
                                ResetPayPrice();
                                return true;
                            }
                            else
                            {
                                // Failure leaves prices and values untouched, so no price reset is
                                // needed.
                                TradeData.IsSelent = true;
                                return false;
                            }
                        }
                        else
                        {
                            // At night this skill moves YuWang by 20 in either direction without
                            // touching prices, so the offer and any manual steps survive.
                            if (tRandomValue < 51)
                            {
                                TradeData.YuWang = TradeData.YuWang + 20;
                                return true;
                            }
                            else
                            {
                                TradeData.YuWang = TradeData.YuWang - 20;
                                if (TradeData.YuWang < 0)
                                {
                                    TradeData.YuWang = 0;
                                }
                                return false;
                            }
                        }
                        break;
                    }
                #endregion
                case 3:
                    #region 疏导操作
                    {
                        // Moves KongJu at night and XinRenDu by day: plus or minus 20 on a 50
                        // percent roll, with a floor of 0. Prices are left alone.
                        if (TradeData.DayTime == EDayTime.Night)
                        {
                            int tRandomValue = Random.Range(1, 101);
                            if (tRandomValue < 51)
                            {
                                TradeData.KongJu = TradeData.KongJu + 20;
                                return true;
                            }
                            else
                            {
                                TradeData.KongJu = TradeData.KongJu - 20;
                                if (TradeData.KongJu < 0)
                                {
                                    TradeData.KongJu = 0;
                                }
                                return false;
                            }
                        }
                        else
                        {
                            int tRandomValue = Random.Range(1, 101);
                            if (tRandomValue < 51)
                            {
                                TradeData.XinRenDu = TradeData.XinRenDu + 20;
                                return true;
                            }
                            else
                            {
                                TradeData.XinRenDu = TradeData.XinRenDu - 20;
                                if (TradeData.XinRenDu < 0)
                                {
                                    TradeData.XinRenDu = 0;
                                }
                                return false;
                            }
                        }
                        break;
                    }
                #endregion
                case 4:
                    #region 讨价还价
                    {
                        // Day and night both succeed on a 50 percent roll and cut the ask by 5 to
                        // 10 percent. A day failure changes nothing. A night failure raises the
                        // ask by 5 to 10 percent, so 450 with a roll of 8 becomes 486.
                        int tRandomValue = Random.Range(1, 101);
                        //烦琐形式
                        if (TradeData.DayTime == EDayTime.Day)
                        {
                            if (tRandomValue < 51)
                            {
                                TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice * (100 - Random.Range(5, 11)) / 100;
                                if (TradeData.GoodsData.CunstomerPrice < 1)
                                {
                                    TradeData.GoodsData.CunstomerPrice = 1;
                                }
                                ResetPayPrice();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (tRandomValue < 51)
                            {
                                TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice * (100 - Random.Range(5, 11)) / 100;
                                if (TradeData.GoodsData.CunstomerPrice < 1)
                                {
                                    TradeData.GoodsData.CunstomerPrice = 1;
                                }
                                ResetPayPrice();
                                return true;
                            }
                            else
                            {
                                TradeData.GoodsData.CunstomerPrice = TradeData.GoodsData.CunstomerPrice * (100 + Random.Range(5, 11)) / 100;
                                ResetPayPrice();
                                return false;
                            }
                        }
                    }
                    break;
                #endregion
            }
            // Reached only for indexes outside 1 to 4, since every branch of the four cases
            // returns.
            return true;
        }

        /// <summary>
        /// 手动更改支付的价格
        /// </summary>
        /// <param name="aIsAdd"></param>
        /// <returns></returns>
        public bool ChangePayPrice(bool aIsAdd)
        {
            //获取最大可支付金额
            long tMaxCurrency = GetMaxCurrency();
            //这种情况下，所有增加动作都是不能处理的。
            if (tMaxCurrency <= TradeData.OriginPayPrice / 10)
            {
                return false;
            }
            //钱能低于10%加价
            if (CSingleton<Player>.GetSingleton().AddMoneyByTenPercent)
            {
                if (aIsAdd)
                {
                    // A raise is refused once the offer has already reached the funds ceiling.
                    if (TradeData.PayPrice >= tMaxCurrency)
                    {
                        return false;
                    }
                    TradeData.AddPriceCount += 1;
                }
                else
                {
                    // Cuts stop at a count of −9, which leaves one tenth of OriginPayPrice. An
                    // offer held down by the funds ceiling lies under its count's step, so the
                    // count drops to the first step below the offer.
                    do
                    {
                        if (TradeData.AddPriceCount == -9)
                        {
                            return false;
                        }
                        TradeData.AddPriceCount -= 1;
                    } while (TradeData.OriginPayPrice * (10 + TradeData.AddPriceCount) / 10 >= TradeData.PayPrice);
                }
                // Ten-percent steps: OriginPayPrice 450 with a count of 2 gives 540, and a count
                // of −9 gives 45. The result is then clamped to the funds ceiling.
                TradeData.PayPrice = TradeData.OriginPayPrice * (10 + TradeData.AddPriceCount) / 10;
                if (TradeData.PayPrice >= tMaxCurrency)
                {
                    TradeData.PayPrice = tMaxCurrency;
                }
                return true;
            }
            else//钱能低于CommonDefine.IncreasePriceValue
            {
                if (aIsAdd)
                {
                    if (TradeData.PayPrice >= tMaxCurrency)
                    {
                        return false;
                    }
                    TradeData.AddPriceCount += 1;
                }
                else
                {
                    // In fixed-step mode, cuts stop once the offer is already at or below one step
                    // of CommonDefine.IncreasePriceValue. As above, an offer held down by the funds
                    // ceiling drops to the first step below it.
                    if (TradeData.PayPrice <= CommonDefine.IncreasePriceValue)
                    {
                        return false;
                    }
                    do
                    {
                        TradeData.AddPriceCount -= 1;
                    } while (TradeData.OriginPayPrice + CommonDefine.IncreasePriceValue * TradeData.AddPriceCount >= TradeData.PayPrice);
                }
                // Each step is IncreasePriceValue. With a step of 50, OriginPayPrice 450 and a
                // count of 3 give an offer of 600.
                TradeData.PayPrice = TradeData.OriginPayPrice + CommonDefine.IncreasePriceValue * TradeData.AddPriceCount;

                if (TradeData.PayPrice >= tMaxCurrency)
                {
                    TradeData.PayPrice = tMaxCurrency;
                }
                return true;
            }
        }

        /// <summary>
        /// A JIUGUI customer always accepts. Otherwise the chance is min(100, offer as a percent of
        /// the ask) times the willingness ratio, with a floor of 10. Example: offer 400 against ask
        /// 500 gives 80; XinQing 60 and XinRenDu 50 give 0.3, so the chance is 24 percent. Even the
        /// worst case keeps 10 percent.
        /// </summary>
        public bool TryToDeal()
        {
            int tSuccessProbability = 0;
            if (TradeData.Buffs.Contains(EBuffType.JIUGUI))
            {
                tSuccessProbability = 100;
            }
            else
            {
                //心情值指向往
                float tWillingToTradeRatio = 1;
                if (TradeData.DayTime == EDayTime.Day)
                {
                    // The ratio is the product of two values over 10000, so 100 and 100 give 1.
                    // Values above 100 push the ratio past 1, and any chance of 100 or more always
                    // succeeds.
                    tWillingToTradeRatio = (float)TradeData.XinQing * TradeData.XinRenDu / (100 * 100);
                }
                else
                {
                    tWillingToTradeRatio = (float)TradeData.YuWang * TradeData.KongJu / (100 * 100);
                }
                tSuccessProbability = (int)Mathf.Max(10,Mathf.Min(100, (TradeData.PayPrice * 100f / TradeData.GoodsData.CunstomerPrice))*tWillingToTradeRatio);
            }
            // On success, by day the goods go into the inventory and money is deducted; at night
            // only QiYun is deducted. Failure changes nothing, and neither outcome ends the trade.
            if (Random.Range(1, 101) <= tSuccessProbability)
            {
                if (TradeData.DayTime == EDayTime.Day)
                {
                    PutGoodsInInventory();
                    CSingleton<Player>.GetSingleton().AddMoney(-TradeData.PayPrice);
                }
                else
                {
                    CSingleton<Player>.GetSingleton().AddQiYun(-TradeData.PayPrice);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 根据物品状态，获取对应的价值
        /// </summary>
        /// <param name="aDurability"> 耐久度</param>
        /// <returns></returns>
        public float GetGoodsStateValue(int aDurability)
        {
            float tStateVaule = 0;
            if (aDurability < 41)
            {
                tStateVaule = CommonDefine.GoodsStateValue[3];
            }
            else if (aDurability < 61)
            {
                tStateVaule = CommonDefine.GoodsStateValue[2];
            }
            else if (aDurability < 81)
            {
                tStateVaule = CommonDefine.GoodsStateValue[1];
            }
            else
            {
                tStateVaule = CommonDefine.GoodsStateValue[0];
            }
            return tStateVaule;
        }
        /// <summary>
        /// 强制设置物品价格
        /// </summary>
        /// <param name="aValue"></param>
        public void ForceSetPayPrice(int aValue)
        {
            TradeData.PayPrice = aValue;
            TradeData.OriginPayPrice = aValue;
            TradeData.AddPriceCount = 0;
        }

        private TradeDataClass BuildTradeData(int aCustomerID, ActorGuKe aGuKeCS, int aTableIndex)
        {
            return new TradeDataClass(aCustomerID, aGuKeCS, aTableIndex);
        }
        private void PutGoodsInInventory()
        {
            // The rolled ID, Order and Durability are passed on, so the stored item keeps the
            // qualities shown during the trade.
            TradeGoodsData tGoodsData = TradeData.GoodsData;
            CSingleton<Player>.GetSingleton().AddItem(tGoodsData.ID, tGoodsData.Order, tGoodsData.Durability);

        }
        /// <summary>
        /// Applies the constructor's offer rule to the current ask, so it must be called after
        /// every change to CunstomerPrice. It also resets AddPriceCount.
        /// </summary>
        private void ResetPayPrice()
        {
            if (CSingleton<Player>.GetSingleton().MoneyCanUnderZero)
            {
                TradeData.PayPrice = (long)Mathf.Min(TradeData.GoodsData.CunstomerPrice, TradeData.GoodsData.EmployeePrice);

            }
            else
            {
                TradeData.PayPrice = (long)Mathf.Min(TradeData.GoodsData.CunstomerPrice, TradeData.GoodsData.EmployeePrice, TradeData.DayTime == EDayTime.Day? CSingleton<Player>.GetSingleton().GetMoney():CSingleton<Player>.GetSingleton().GetQiYun());
            }
            TradeData.OriginPayPrice = (long)Mathf.Min(TradeData.GoodsData.CunstomerPrice, TradeData.GoodsData.EmployeePrice);
            TradeData.AddPriceCount = 0;
        }

        /// <summary>
        /// Funds ceiling for ChangePayPrice: money by day, QiYun by night, or long.MaxValue when
        /// the player may go below zero.
        /// </summary>
        private long GetMaxCurrency()
        {
            long tCurruncy = TradeData.DayTime == EDayTime.Day ? CSingleton<Player>.GetSingleton().GetMoney() : CSingleton<Player>.GetSingleton().GetQiYun();
            if (CSingleton<Player>.GetSingleton().MoneyCanUnderZero)
            {
                tCurruncy = long.MaxValue;
            }
            return tCurruncy;
        }
    }
}
