/*
 * Keeps the player's run state in one singleton: inventory keyed by GUID, employees hired in a
 * fixed order from a recruit list, and two long balances, money and QiYun. Items and employees
 * take their GUIDs from the same generator. Every balance change, whether add or set, dispatches
 * CURRENCYUPDATE.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class Player : CSingleton<Player>
    {
        private GUIDGeneratorWithNumber mGUIDGen;
        public Dictionary<ulong, Item> Inventory;

        private List<Employee> mListEmployees;
        private List<int> mListEmployeeRecriutID;
        /// <summary>
        /// Index of the next hire in mListEmployeeRecriutID; it only grows, so each listed ID is
        /// hired at most once.
        /// </summary>
        private int RecruitIndex;

        private long mOwnMoney;
        private long mOwnQiYun;

        public bool MoneyCanUnderZero;
        public bool AddMoneyByTenPercent;

        public Player()
        {
            mGUIDGen = new GUIDGeneratorWithNumber(10000);
            Inventory = new Dictionary<ulong, Item>();
            mListEmployees = new List<Employee>();
            mListEmployeeRecriutID = new List<int>() { 6, 10, 7, 8, 9 };
            mOwnMoney = 100000;
            mOwnQiYun = 100000;
            MoneyCanUnderZero = true;
        }

        public void AddItem(int aID, int aOrder, int aDurability)
        {
            Item item = new Item();
            item.GUID = mGUIDGen.GetGUID();
            item.ID = aID;
            item.Order = aOrder;
            item.Durability = aDurability;

            // Dictionary.Add throws on a repeated key, so this relies on the generator never
            // returning the same GUID twice.
            Inventory.Add(item.GUID, item);
        }

        public Employee AddEmployee()
        {
            if(! CanRecruit())
            {
                return null;
            }

            Employee em = new Employee();
            em.GUID = mGUIDGen.GetGUID();
            em.TableID = mListEmployeeRecriutID[RecruitIndex];
            // After the fifth hire the index equals the list count, and CanRecruit turns false.
            RecruitIndex++;
            em.RofCfg = RofManager.GetSingleton().EmployeeTable.GetDataByID(em.TableID);
            mListEmployees.Add(em);

            return em;
        }

        public bool CanRecruit()
        {
            return RecruitIndex < mListEmployeeRecriutID.Count;
        }

        public List<Employee> GetAllEmployees()
        {
            // Returns the live list, so a caller that modifies it changes Player's own employees.
            return mListEmployees;
        }

        public Employee GetEmployee(ulong aGUID)
        {
            for(int i = 0; i < mListEmployees.Count; ++i)
            {
                if(mListEmployees[i].GUID == aGUID)
                {
                    return mListEmployees[i];
                }
            }
            return null;
        }

        public void AddMoney(long aValue)
        {
            // A negative value subtracts; no bound is checked here.
            mOwnMoney += aValue;
            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE);
        }

        public long GetMoney()
        {
            return mOwnMoney;
        }

        public void AddQiYun(long aValue)
        {
            mOwnQiYun += aValue;
            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE);
        }

        public long GetQiYun()
        {
            return mOwnQiYun;
        }

        public bool AddRandomGoods(int aProbability = 100)
        {
            // Integer Random.Range excludes its top value, so the roll is 1 to 100 and succeeds
            // when it is at most aProbability: 100 always succeeds, 0 never does, and 30 succeeds
            // three times in ten.
            if (Random.Range(1, 100 + 1) > aProbability)
            {
                return false;
            }
            int n = RofManager.GetSingleton().GoodsTable.RowNum;
            int goodsIndex = Random.Range(1, n + 1);
            // The goods ID is 1 to RowNum, Order is 0 to 4 and Durability is 21 to 100.
            AddItem(goodsIndex, Random.Range(0, 5), Random.Range(21, 101));

            return true;
        }

        public void SetMoney(int aValue)
        {
            mOwnMoney = aValue;
            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE);
        }

        public void SetQiYun(int aValue)
        {
            mOwnQiYun = aValue;
            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE);
        }
    }
}
