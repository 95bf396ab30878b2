/*
 * The map's customers and staff, scrolling, the trade notice and the pause,
 * played as a person plays them; then the seat and counter hand-out, the scroll borders and the
 * path step lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Reads private fields by reflection to reach the current map, its actor list and each actor's
    /// avatar, and runs frames at 30 per game second.
    /// </summary>
    public class MapTests
    {
        private const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

        private static Map CurrentMap()
        {
            // Reads MapManager's private mCurrentMap on every call, so the map is looked up again
            // each time.
            return (Map)typeof(MapManager).GetField("mCurrentMap", Field).GetValue(MapManager.GetSingleton());
        }


        private static List<MapActor> Actors()
        {
            // Returns the map's own mActorList reference, so a later read shows spawns and
            // removals.
            return (List<MapActor>)typeof(Map).GetField("mActorList", Field).GetValue(CurrentMap());
        }


        private static GameObject Avatar(MapActor aActor)
        {
            return (GameObject)typeof(MapActor).GetField("mAvatar", Field).GetValue(aActor);
        }


        private static Vector3 Pos(MapActor aActor)
        {
            // A local position, comparable with GetPosByCoordinate results.
            return Avatar(aActor).transform.localPosition;
        }


        /// <summary>
        /// Runs frames until aDone holds and gives the game time it took.
        /// </summary>
        private static float RunUntil(GameBoot aGame, Func<bool> aDone, float aLimit)
        {
            // Frame i is counted as i/30 s of game time, so a 3.1 s limit allows 93 frames.
            for (int i = 1; i <= aLimit * 30; i++)
            {
                aGame.Host.RunFrames(1);
                if (aDone())
                    return i / 30f;
            }
            Assert.Fail("not within " + aLimit + " s");
            // Assert.Fail throws first, but the method still needs a return value on this path.
            return 0;
        }


        private static List<TextMeshProUGUI> Bubbles()
        {
            // Speech bubbles are every TextMeshPro label under SceneCanvas, where scene pages are
            // opened.
            return GameObject.Find("2DUIRoot").transform.Find("SceneCanvas").GetComponentsInChildren<TextMeshProUGUI>().ToList();
        }


        /// <summary>
        /// Hires the next aCount employees on the staff page's recruit tab.
        /// </summary>
        private static void Recruit(GameBoot aGame, int aCount)
        {
            // Each hire opens a success page, and its close button must be pressed before the next
            // BtnGainResumes.
            Assert.True(aGame.Host.Click("BtnEmployee"));
            Assert.True(aGame.Host.Click("BtnRecruit"));
            for (int i = 0; i < aCount; i++)
            {
                Assert.True(aGame.Host.Click("BtnGainResumes"));
                Assert.True(aGame.Host.Click("ui_employee_recruit_success(Clone)/BtnClose"));
            }
            Assert.True(aGame.Host.Click("BtnGoBack"));
        }


        [Fact]
        public void CustomerSitsTradesAndLeaves()
        {
            GameBoot tGame = GameBoot.Play();
            Map tMap = CurrentMap();
            // The first customer appears 2.85–2.95 s after Play, at the birth coordinate, already
            // moving.
            Assert.InRange(RunUntil(tGame, () => Actors().Count == 1, 3.1f), 2.85f, 2.95f);
            ActorGuKe tGuKe = (ActorGuKe)Actors()[0];
            Assert.True(Vector3.Distance(Pos(tGuKe), tMap.GetPosByCoordinate(CommonDefine.CustomerBornCoordinate)) < 0.1f);
            Assert.Equal(EMapActorState.MOVE, tGuKe.GetState());

            // The talk lines are indexed by TableID - 1, so customer table IDs start at 1.
            string[] tLines = CommonDefine.CustomerTalk[tGuKe.TableID - 1];
            bool tTalked = false;
            // Builds a wait for a given state that also checks, on every frame, for one of this
            // customer's lines in a bubble 0.3 right of and 1.6 above the avatar. tTalked
            // accumulates over all the waits.
            Func<EMapActorState, Func<bool>> tUntil = aState => () =>
            {
                tTalked |= Bubbles().Any(b => tLines.Contains(b.text) && b.transform.parent.parent.position == Pos(tGuKe) + new Vector3(0.3f, 1.6f, 0));
                return tGuKe.GetState() == aState;
            };
            RunUntil(tGame, tUntil(EMapActorState.SIT_WAIT), 15);
            Assert.Equal(tGuKe.SeatSlot.Seat.Position, Pos(tGuKe));
            // The customer sits for 1.45–1.6 s before moving on.
            Assert.InRange(RunUntil(tGame, tUntil(EMapActorState.MOVE), 5), 1.45f, 1.6f);
            RunUntil(tGame, tUntil(EMapActorState.TRADE_WAIT), 15);
            Assert.Equal(tMap.GetPosByCoordinate(CommonDefine.TradeCoordinate[0]), Pos(tGuKe));
            tGame.Host.RunFrames(1);
            // The trade tip appears one frame after the customer reaches the first trade counter.
            GameObject tTip = tGame.Find("MapTradeTip(Clone)");

            tGame.Host.Wait(2.5f);
            // The slider is near 0.5 after 2.5 s, and the customer leaves 2.4–2.6 s later, so the
            // trade lasts about 5 s. The tip is destroyed by the next frame.
            Assert.InRange(tTip.transform.Find("Slider").GetComponent<Slider>().value, 0.45f, 0.55f);
            Assert.InRange(RunUntil(tGame, tUntil(EMapActorState.MOVE), 5), 2.4f, 2.6f);
            tGame.Host.RunFrames(1);
            Assert.True(tTip == null);
            RunUntil(tGame, tUntil(EMapActorState.DESTROY), 20);
            Assert.Equal(tMap.GetPosByCoordinate(CommonDefine.CustomerBornCoordinate), Pos(tGuKe));
            // The avatar is captured before the frame that removes the actor, so its destruction
            // can still be checked afterwards.
            GameObject tAvatar = Avatar(tGuKe);
            tGame.Host.RunFrames(1);
            Assert.DoesNotContain(tGuKe, Actors());
            Assert.True(tAvatar == null);
            Assert.True(tTalked);
            tGame.AssertNoErrors();
        }


        [Fact]
        public void GreeterGreetsEachNewCustomerByDayAndByNight()
        {
            GameBoot tGame = GameBoot.Play();
            Recruit(tGame, 1);
            // Show lists the map's actors, and the hired greeter stands at cell (10, 16).
            Assert.Contains("actor prefab_role_009(Clone) at (10, 16)", tGame.Host.Show());
            // The first line is expected by day. The date click at the end of each pass moves the
            // clock twelve hours, so the second pass is at night.
            foreach (string tLine in new[] { "如花欢迎您，有梦想谁都了不起！", "不需要的灵魂拿来换不锈钢盆Skr~" })
            {
                int tCustomers = Actors().Count;
                RunUntil(tGame, () => Actors().Count > tCustomers, 3.1f);
                tGame.Host.RunFrames(1);
                Assert.Equal(tLine, Bubbles().Single().text);
                // Bubble lifetime is checked against wall-clock time: after 1.5 s of sleep the
                // bubble is still there, and it must be gone within about two more seconds of 50
                // ms steps.
                Thread.Sleep(1500);
                tGame.Host.RunFrames(2);
                Assert.Equal(tLine, Bubbles().Single().text);
                for (int i = 0; i < 40 && Bubbles().Count > 0; i++)
                {
                    Thread.Sleep(50);
                    tGame.Host.RunFrames(1);
                }
                Assert.Empty(Bubbles());
                Assert.True(tGame.Host.Click("ImgBGDate"));
            }

            // Two customers within one greeting's two seconds: each bubble closes on its own.
            string tDay = "如花欢迎您，有梦想谁都了不起！";
            // After the night pass the date click brings day two's 07:00, so the day greeting is
            // expected again.
            RunUntil(tGame, () => Bubbles().Count(b => b.text == tDay) == 2, 6.5f);
            for (int i = 0; i < 60 && Bubbles().Any(b => b.text == tDay); i++)
            {
                Thread.Sleep(50);
                tGame.Host.RunFrames(1);
            }
            Assert.DoesNotContain(Bubbles(), b => b.text == tDay);
        }


        [Fact]
        public void GuardWandersAndCleanerStopsThreeSecondsAtEachCell()
        {
            GameBoot tGame = GameBoot.Play();
            // Three hires bring in the cleaner (prefab_role_007) and the guard (prefab_role_006).
            Recruit(tGame, 3);
            Map tMap = CurrentMap();
            Transform tCleaner = tGame.Find("prefab_role_007(Clone)").transform;
            Transform tGuard = tGame.Find("prefab_role_006(Clone)").transform;
            HashSet<Vector3> tGuardSpots = new HashSet<Vector3>();
            List<float> tStops = new List<float>();
            Vector3 tLast = tCleaner.localPosition;
            int tStill = 0;
            // Forty seconds at 30 frames per second.
            for (int i = 0; i < 30 * 40; i++)
            {
                tGame.Host.RunFrames(1);
                tGuardSpots.Add(tGuard.localPosition);
                if (tCleaner.localPosition == tLast)
                {
                    tStill++;
                    continue;
                }
                // Only pauses longer than 10 frames count as stops; shorter still runs are
                // dropped.
                if (tStill > 10)
                {
                    tStops.Add(tStill / 30f);
                    // Converts a position back to a cell from x = -4.075 + 0.55·cx and y = -7.525
                    // + 0.55·cy, e.g. x 0.325 gives (0.325 + 4.075) / 0.55 = 8. The equality then
                    // proves the stop sits exactly on a cell centre.
                    Vector3Int tCell = new Vector3Int((int)Math.Round((tLast.x + 4.075f) / 0.55f), (int)Math.Round((tLast.y + 7.525f) / 0.55f), 0);
                    Assert.Equal(tMap.GetPosByCoordinate(tCell), tLast);
                    Assert.InRange(tCell.x, 2, 12);
                    Assert.InRange(tCell.y, 1, 15);
                }
                tStill = 0;
                tLast = tCleaner.localPosition;
            }
            Assert.True(tStops.Count >= 2);
            Assert.All(tStops, s => Assert.InRange(s, 2.95f, 3.1f));
            // More than 600 distinct guard positions across 1200 frames mean the guard is moving
            // in most frames.
            Assert.True(tGuardSpots.Count > 600);
        }


        [Fact]
        public void DraggingSidewaysScrollsTheCamera()
        {
            GameBoot tGame = GameBoot.Play();
            // Negative drags move the camera right, 300 px by 2.33 units, so 150 px back gives
            // 1.17. A 15 px drag leaves it at 0.00, so short drags do not scroll.
            tGame.Host.Drag(-15);
            Assert.Contains("camera x: 0.00", tGame.Host.Show());
            tGame.Host.Drag(-300);
            Assert.Contains("camera x: 2.33", tGame.Host.Show());
            tGame.Host.Drag(150);
            Assert.Contains("camera x: 1.17", tGame.Host.Show());
        }


        [Fact]
        public void TradeNoticeShowsWhileACustomerWaitsAndMovesTheCamera()
        {
            GameBoot tGame = GameBoot.Play();
            // Waits up to 40 s for the notice on the main page.
            RunUntil(tGame, () => tGame.Find("ui_main(Clone)/MapTradeTip") != null, 40);
            Assert.Contains(Actors(), a => a.GetState() == EMapActorState.TRADE_WAIT);
            Assert.True(tGame.Host.Click("ui_main(Clone)/MapTradeTip"));
            // Clicking the notice moves the camera to x 8.50 and hides the notice, while the
            // customer keeps waiting.
            Assert.Contains("camera x: 8.50", tGame.Host.Show());
            Assert.Null(tGame.Find("ui_main(Clone)/MapTradeTip"));
            Assert.Contains(Actors(), a => a.GetState() == EMapActorState.TRADE_WAIT);
        }


        [Fact]
        public void MapStopsWhileTheAuctionIsOpen()
        {
            GameBoot tGame = GameBoot.Play();
            tGame.Host.Wait(4f);
            Assert.True(tGame.Host.Click("BtnAuction"));
            // Everything after "camera x:" describes the map. An identical string 4 s later, with
            // still one actor, means the map neither moved nor spawned while the auction page was
            // open.
            string tMap = tGame.Host.Show().Split("camera x:")[1];
            tGame.Host.Wait(4f);
            Assert.Equal(tMap, tGame.Host.Show().Split("camera x:")[1]);
            Assert.Single(Actors());
            Assert.True(tGame.Host.Click("ui_auction_main(Clone)/BtnGoBack"));
            tGame.Host.Wait(3f);
            // After going back, the map changes again and a second customer arrives within 3 s.
            Assert.NotEqual(tMap, tGame.Host.Show().Split("camera x:")[1]);
            Assert.Equal(2, Actors().Count);
        }


        [Fact]
        public void BillboardFacesItsCamera()
        {
            GameBoot tGame = GameBoot.Start();
            Camera tCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            tCamera.transform.position = new Vector3(3f, 4f, -10f);
            GameObject tSign = new GameObject("Sign", typeof(TUIBillboard));
            tSign.transform.position = new Vector3(1f, 1f, 5f);
            tSign.GetComponent<TUIBillboard>().TargetCamera = tCamera;
            tGame.Host.RunFrames(1);
            // The billboard's forward axis must point from the sign toward the camera.
            Vector3 tWant = (tCamera.transform.position - tSign.transform.position).normalized;
            Assert.True(Vector3.Distance(tWant, tSign.transform.rotation * Vector3.forward) < 0.001f);
        }


        [Fact]
        public void SeatsAndCountersAreHandedOutAndReturned()
        {
            GameBoot tGame = GameBoot.Play();
            Dictionary<MapSeatSlot, HashSet<ActorGuKe>> tSeated = new Dictionary<MapSeatSlot, HashSet<ActorGuKe>>();
            HashSet<ActorGuKe> tTraded = new HashSet<ActorGuKe>();
            int tMost = 0;
            for (int i = 0; i < 30 * 90; i++)
            {
                tGame.Host.RunFrames(1);
                tMost = Math.Max(tMost, Actors().Count);
                List<ActorGuKe> tSitting = Actors().OfType<ActorGuKe>().Where(a => a.GetState() == EMapActorState.SIT_WAIT).ToList();
                // No two sitting customers share a slot, and every occupied slot reports itself
                // unavailable.
                Assert.Equal(tSitting.Count, tSitting.Select(a => a.SeatSlot).Distinct().Count());
                Assert.All(tSitting, a => Assert.False(a.SeatSlot.Available));
                // Records every customer seen in each slot. A slot with more than one customer
                // means seats are returned and reused.
                tSitting.ForEach(a => (tSeated.TryGetValue(a.SeatSlot, out var s) ? s : tSeated[a.SeatSlot] = new HashSet<ActorGuKe>()).Add(a));
                List<ActorGuKe> tTrading = Actors().OfType<ActorGuKe>().Where(a => a.GetState() == EMapActorState.TRADE_WAIT).ToList();
                // Trading customers stand at distinct spots, so no counter is shared.
                Assert.Equal(tTrading.Count, tTrading.Select(a => Pos(a)).Distinct().Count());
                tTraded.UnionWith(tTrading);
            }
            Assert.Contains(tSeated.Values, s => s.Count > 1);
            Assert.True(tTraded.Count > 2);
            // Over the 90 s run the map holds at most seven actors at once.
            Assert.Equal(7, tMost);
        }


        [Fact]
        public void ScrollingStopsAtTheMapBorders()
        {
            GameBoot tGame = GameBoot.Play();
            // At the left border a rightward drag keeps x at 0.00. Six 300 px drags would add 14
            // units, but x stops at 10.00.
            tGame.Host.Drag(300);
            Assert.Contains("camera x: 0.00", tGame.Host.Show());
            for (int i = 0; i < 6; i++)
                tGame.Host.Drag(-300);
            Assert.Contains("camera x: 10.00", tGame.Host.Show());
        }


        [Fact]
        public void PathsTakeStraightStepsWhereTheyAreShorter()
        {
            GameBoot.Play();
            // From (2,5) to (8,5) the path has 7 cells counting both ends, all in row 5. The
            // diagonal case (2,2) to (6,6) needs only 5 cells, so it takes four diagonal steps.
            List<Vector3Int> tPath = CurrentMap().GetPath(new Vector3Int(2, 5, 0), new Vector3Int(8, 5, 0));
            Assert.Equal(7, tPath.Count);
            Assert.All(tPath, c => Assert.Equal(5, c.y));
            Assert.Equal(5, CurrentMap().GetPath(new Vector3Int(2, 2, 0), new Vector3Int(6, 6, 0)).Count);
        }
    }
}
