/*
 * Keeps a game clock in seconds that runs 60 times faster than real time, saves it to PlayerPrefs
 * at each game midnight, and reports day or night from its hour.
 */
using System;
using UnityEngine;

namespace GamePlay
{
    public class GameTimeManager : TFramework.CSingleton<GameTimeManager>
    {
        public int GameTime                       { get { return (int)mGameTime; } }
        float               mGameTime;
        float               mNextSaveTime;
        float               mWholeDaytime;
        bool                mTimeCanPass;
        readonly float      TimeSpeed = 60.0f;

        public bool Init()
        {
            // Starts at 25200 seconds (hour 7) when nothing is saved; a time past 365 days is
            // pulled back one year and saved.
            mGameTime = PlayerPrefs.GetInt("GameTime", 25200);
            mWholeDaytime = 24.0f * 60 * 60;
            if (mGameTime > mWholeDaytime * 365.0f)
            {
                mGameTime -= mWholeDaytime * 365.0f;
                SaveGameTime();
            }
            // Next whole-day boundary: from 25200 this is 25200 + 86400 - 25200 = 86400.
            mNextSaveTime = mGameTime + mWholeDaytime - mGameTime % mWholeDaytime;
            mTimeCanPass = true;
            return true;
        }

        public void SetTimePasses(bool aCan)
        {
            mTimeCanPass = aCan;
        }

        public void Update()
        {
            if (mTimeCanPass)
            {
                // One real second adds one game minute, so a game day lasts 24 real minutes.
                mGameTime += Time.deltaTime * TimeSpeed;
                if (mGameTime >= mNextSaveTime)
                {
                    SaveGameTime();
                    mNextSaveTime += mWholeDaytime;
                }
            }
        }

        public void SaveGameTime()
        {
            PlayerPrefs.SetInt("GameTime", GameTime);
            PlayerPrefs.Save(); 
        }

        public EDayTime GetEDayTime()
        {
            // Seconds become DateTime ticks (10,000,000 per second), so Hour is the hour within
            // the current game day.
            System.DateTime curTime = new System.DateTime(GameTime * 1000L * 10000L);
            if (curTime.Hour >= CommonDefine.DayTimeStart && curTime.Hour < CommonDefine.NightTimeStart)
            {
                return EDayTime.Day;
            }
            return EDayTime.Night;
        }

        public void ChangeDayToNight()
        {
            // Adds 12 game hours; the save point stays put, so the next Update saves if it was
            // crossed.
            mGameTime += mWholeDaytime/2.0f;
        }
    }
}
