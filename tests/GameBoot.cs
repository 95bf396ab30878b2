/*
 * Boots the game as the player does, through the player host's own scene and frame loop, after
 * resetting the scene, PlayerPrefs and every singleton and event table the game keeps in statics.
 * The game's log and the host's output are captured, so a test can read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class GameBoot
    {
        public readonly PlayerHost Host;
        public readonly StringWriter Output = new StringWriter();


        private GameBoot(bool aKeepPrefs)
        {
            Reset();
            if (!aKeepPrefs)
                PlayerPrefs.DeleteAll();
            Console.SetOut(Output);
            Host = new PlayerHost(Output);
            Host.Start();
        }


        /// <summary>
        /// The start screen after aSeconds; aKeepPrefs starts again on what the last run saved.
        /// </summary>
        public static GameBoot Start(float aSeconds = 0f, bool aKeepPrefs = false)
        {
            GameBoot tBoot = new GameBoot(aKeepPrefs);
            tBoot.Host.Wait(aSeconds);
            return tBoot;
        }


        /// <summary>
        /// Through the start screen and Play into the main screen.
        /// </summary>
        public static GameBoot Play()
        {
            GameBoot tBoot = Start(7f);
            Assert.True(tBoot.Host.Click("BtnPlayGame"));
            tBoot.Host.RunFrames(2);
            return tBoot;
        }


        /// <summary>
        /// The first active object whose path ends with aPath, found as the player finds what it presses.
        /// </summary>
        public GameObject Find(string aPath)
        {
            Transform tFound = Host.Find<Transform>(aPath, 0);
            return tFound == null ? null : tFound.gameObject;
        }


        /// <summary>
        /// The text of the label found as Find finds it.
        /// </summary>
        public string Text(string aPath)
        {
            return Find(aPath).GetComponent<TextMeshProUGUI>().text;
        }


        public void AssertNoErrors()
        {
            string tLog = Output.ToString();
            Assert.DoesNotContain("[Exception]", tLog);
            Assert.DoesNotContain("[Error]", tLog);
        }


        public static void Reset()
        {
            PlayerLoop.ResetScene();
            UnityEngine.Random.InitState(1);
            foreach (Type tType in typeof(Main).Assembly.GetTypes())
            {
                for (Type tBase = tType.BaseType; tBase != null; tBase = tBase.BaseType)
                {
                    if (tBase.IsGenericType && !tBase.ContainsGenericParameters
                        && (tBase.GetGenericTypeDefinition() == typeof(CSingleton<>) || tBase.GetGenericTypeDefinition() == typeof(MBSingleton<>)))
                        tBase.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
            typeof(RofManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            IDictionary<int, List<GlobalEventHandler>> tHandlers = (IDictionary<int, List<GlobalEventHandler>>)typeof(GlobalEvent)
                .GetField("mHandlers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            tHandlers.Clear();
        }
    }
}
