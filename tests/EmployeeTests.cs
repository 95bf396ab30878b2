/*
 * The staff pages, played as a person plays them, and the rules they rest on: the
 * recruit list runs out, the major tabs filter the list, a show-type change is raised only when
 * the view changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test opens the staff pages from a fresh game and checks nodes by path, the staff list's
    /// cards, and the state of EmployeeManager, Player and the global events. The main page offers
    /// buttons only for the views not open, so the info view hides BtnEmployeeInfo and job
    /// placement hides BtnJobPlacement; the info view filters the list by major tab, starting on
    /// pawn. Recruiting hires table rows 7, 8 and 9 in order, each bringing an actor onto the map,
    /// and then runs out.
    /// </summary>
    public class EmployeeTests
    {
        private static GameBoot OpenStaff()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.True(tGame.Host.Click("BtnEmployee"));
            return tGame;
        }


        /// <summary>
        /// The names on the cards of the staff list, in order.
        /// </summary>
        private static List<string> CardNames(GameBoot aGame)
        {
            List<string> tNames = new List<string>();
            Transform tContent = aGame.Find("SVInfo/Viewport/Content").transform;
            for (int i = 0; i < tContent.childCount; i++)
                tNames.Add(tContent.GetChild(i).Find("TextName").GetComponent<TextMeshProUGUI>().text);
            return tNames;
        }


        private static string Name(int aTableID)
        {
            return RofManager.GetSingleton().EmployeeTable.GetDataByID(aTableID).Name;
        }


        private static float AngleZ(GameObject aNode)
        {
            // Degrees about Z from 2·atan2(z, w), valid for a rotation about Z alone: at 90° z = w
            // ≈ 0.707, so atan2 gives 45° and the result is 90.
            Quaternion tRotation = aNode.transform.localRotation;
            return 2f * MathF.Atan2(tRotation.z, tRotation.w) * 180f / MathF.PI;
        }


        [Fact]
        public void StaffButtonOpensThePageWithThePawnMajorsCards()
        {
            GameBoot tGame = OpenStaff();

            Assert.NotNull(tGame.Find("ui_employee_main(Clone)"));
            Assert.Equal("100000", tGame.Text("UICurrencyMoney/TextCount"));
            Assert.Equal("100000", tGame.Text("UICurrencyQiYun/TextCount"));
            Assert.Null(tGame.Find("ui_employee_main(Clone)/BtnEmployeeInfo"));
            Assert.NotNull(tGame.Find("ui_employee_main(Clone)/BtnJobPlacement"));
            Assert.NotNull(tGame.Find("ui_employee_main(Clone)/BtnRecruit"));
            Assert.False(tGame.Find("ui_employee_info(Clone)/NodeTabMajor/BtnPawn").GetComponent<Button>().interactable);

            // The pawn tab starts selected and lists staff rows 6 and 10. Card 1 is row 10, and
            // each of its labels 1 to 3 is shown exactly when its traits hold 2001 to 2003 in
            // turn.
            Assert.Equal(new List<string> { Name(6), Name(10) }, CardNames(tGame));
            Transform tCard = tGame.Find("SVInfo/Viewport/Content").transform.GetChild(1);
            Assert.Equal("touxiang_10", tCard.Find("ImgHead").GetComponent<Image>().sprite.name);
            List<int> tTrait = RofManager.GetSingleton().EmployeeTable.GetDataByID(10).Trait;
            for (int i = 1; i <= 3; i++)
                Assert.Equal(tTrait.Contains(2000 + i), tCard.Find("NodeLabel" + i).gameObject.activeSelf);

            // No sale staff exist at the start, so that tab's list is empty and its button becomes
            // the selected one.
            Assert.True(tGame.Host.Click("BtnSale"));
            Assert.Empty(CardNames(tGame));
            Assert.False(tGame.Find("NodeTabMajor/BtnSale").GetComponent<Button>().interactable);
            tGame.AssertNoErrors();
        }


        [Fact]
        public void ClickingACardSwingsInItsDetailAndCloseClosesIt()
        {
            GameBoot tGame = OpenStaff();
            // Index 1 picks the second card, row 10, as the detail's sprite and texts confirm.
            Assert.True(tGame.Host.Click("Content/NodeEmployeeItemTemp(Clone)", 1));

            Hotfix.Rof.RofEmployeeRow tRow = RofManager.GetSingleton().EmployeeTable.GetDataByID(10);
            Assert.Equal("guyuan_10", tGame.Find("ui_employee_info_detail(Clone)/NodeRotate/ImgCharacter").GetComponent<Image>().sprite.name);
            Assert.Equal(tRow.Name, tGame.Text("ui_employee_info_detail(Clone)/NodeRotate/TextName"));
            Assert.Equal("典当师", tGame.Text("NodeRotate/TextMajor"));
            Assert.Equal($"￥{tRow.Salary}/天", tGame.Text("NodeRotate/TextSalary"));
            Assert.Equal("典当师", tGame.Text("NodeRotate/TextJob"));
            Assert.Equal(tRow.Des1, tGame.Text("NodeRotate/TextDesc"));
            Assert.NotNull(tGame.Find("ui_employee_info_detail(Clone)/NodeRotate/NodeLabel3"));
            Assert.Null(tGame.Find("ui_employee_info_detail(Clone)/NodeRotate/NodeLabel1"));

            GameObject tRotate = tGame.Find("ui_employee_info_detail(Clone)/NodeRotate");
            // The detail swings in from a positive angle below 90° and five frames later rests at
            // -2°.
            float tAngle = AngleZ(tRotate);
            Assert.True(tAngle > 0f && tAngle < 90f, $"swinging in at {tAngle}");
            tGame.Host.RunFrames(5);
            Assert.Equal(-2f, AngleZ(tRotate), 3);

            Assert.True(tGame.Host.Click("NodeRotate/BtnClose"));
            tGame.Host.RunFrames(1);
            Assert.Null(tGame.Find("ui_employee_info_detail(Clone)"));
            Assert.NotNull(tGame.Find("ui_employee_info(Clone)"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void RecruitHiresTheNextThreeAndPutsThemOnTheMap()
        {
            GameBoot tGame = OpenStaff();
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnRecruit"));
            Assert.NotNull(tGame.Find("ui_employee_recruit(Clone)/NodeRecruitCost"));

            int[] tIDs = { 7, 8, 9 };
            string[] tMajors = { "迎宾", "保洁", "保安" };
            string[] tActors = { "prefab_role_009(Clone)", "prefab_role_007(Clone)", "prefab_role_006(Clone)" };
            // Each recruit hires the next row, 7 then 8 then 9, shows it on the success page,
            // stores it after the two starting staff at index 2 + i and adds its actor to the map.
            for (int i = 0; i < 3; i++)
            {
                Assert.DoesNotContain("actor " + tActors[i], tGame.Host.Show());
                Assert.True(tGame.Host.Click("BtnGainResumes"));
                Assert.Equal(Name(tIDs[i]), tGame.Text("ui_employee_recruit_success(Clone)/NodeRotate/TextName"));
                Assert.Equal(tMajors[i], tGame.Text("ui_employee_recruit_success(Clone)/NodeRotate/TextMajor"));
                Assert.Equal("guyuan_" + tIDs[i], tGame.Find("ui_employee_recruit_success(Clone)/NodeRotate/ImgCharacter").GetComponent<Image>().sprite.name);
                Assert.Contains("actor " + tActors[i], tGame.Host.Show());
                Assert.Equal(tIDs[i], CSingleton<Player>.GetSingleton().GetAllEmployees()[2 + i].TableID);
                Assert.True(tGame.Host.Click("ui_employee_recruit_success(Clone)/BtnClose"));
                tGame.Host.RunFrames(1);
                Assert.Null(tGame.Find("ui_employee_recruit_success(Clone)"));
            }

            // Once the rows run out, the button and its cost are hidden.
            Assert.Null(tGame.Find("ui_employee_recruit(Clone)/BtnGainResumes"));
            Assert.Null(tGame.Find("ui_employee_recruit(Clone)/NodeRecruitCost"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void JobPlacementSwitchesTheTabsAndGoBackClosesThePage()
        {
            GameBoot tGame = OpenStaff();
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnJobPlacement"));
            tGame.Host.RunFrames(1);

            // After a frame the info page is gone and the main page offers info and recruit in
            // place of job placement.
            Assert.Equal(EEmployeeShowType.JobPlacement, EmployeeManager.GetSingleton().GetUIShowType());
            Assert.Null(tGame.Find("ui_employee_main(Clone)/BtnJobPlacement"));
            Assert.NotNull(tGame.Find("ui_employee_main(Clone)/BtnEmployeeInfo"));
            Assert.NotNull(tGame.Find("ui_employee_main(Clone)/BtnRecruit"));
            Assert.Null(tGame.Find("ui_employee_info(Clone)"));

            // Going back closes the staff page and shows the main screen again.
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnGoBack"));
            tGame.Host.RunFrames(1);
            Assert.Null(tGame.Find("ui_employee_main(Clone)"));
            Assert.NotNull(tGame.Find("ui_main(Clone)/BtnEmployee"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void RecruitingRunsOutAndEachMajorTabListsOnlyItsOwn()
        {
            GameBoot tGame = OpenStaff();
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnRecruit"));
            for (int i = 0; i < 3; i++)
            {
                Assert.True(tGame.Host.Click("BtnGainResumes"));
                Assert.True(tGame.Host.Click("ui_employee_recruit_success(Clone)/BtnClose"));
            }
            // One frame lets the last success page close before the extra recruit.
            tGame.Host.RunFrames(1);

            // Nobody left: a recruit opens nothing, raises nothing and hires nobody.
            int tRecruitEvents = 0;
            // Registered after the three hires, so only the extra recruit below can be counted.
            GlobalEvent.Add(GlobalEventType.EMPLOYEE_RECRUIT, aArgs => tRecruitEvents++);
            EmployeeManager.GetSingleton().Recruit();
            tGame.Host.RunFrames(1);
            Assert.Equal(0, tRecruitEvents);
            Assert.Null(tGame.Find("ui_employee_recruit_success(Clone)"));
            // AddEmployee gives null with no row left and the count stays at two starting staff
            // plus three. In "actor prefab_role_00X" index 20 is X, so the recruits' 006, 007 and
            // 009 make the three matches.
            Assert.Null(CSingleton<Player>.GetSingleton().AddEmployee());
            Assert.Equal(5, CSingleton<Player>.GetSingleton().GetAllEmployees().Count);
            Assert.Equal(3, tGame.Host.Show().Split('\n').Count(aLine => aLine.StartsWith("actor prefab_role_00") && aLine[20] >= '6'));

            // A recruit tab opened afterwards starts with the button and its cost hidden.
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnGoBack"));
            Assert.True(tGame.Host.Click("BtnEmployee"));
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnRecruit"));
            Assert.NotNull(tGame.Find("ui_employee_recruit(Clone)"));
            Assert.Null(tGame.Find("ui_employee_recruit(Clone)/BtnGainResumes"));
            Assert.Null(tGame.Find("ui_employee_recruit(Clone)/NodeRecruitCost"));

            // Each major tab lists exactly the staff of that major.
            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnEmployeeInfo"));
            // The pawn list is unchanged, and the sale, maintain and logistics tabs list only rows
            // 7, 8 and 9 respectively.
            Assert.Equal(new List<string> { Name(6), Name(10) }, CardNames(tGame));
            string[] tTabs = { "BtnSale", "BtnMaintain", "BtnLogistics" };
            for (int i = 0; i < 3; i++)
            {
                Assert.True(tGame.Host.Click("ui_employee_info(Clone)/NodeTabMajor/" + tTabs[i]));
                Assert.Equal(new List<string> { Name(7 + i) }, CardNames(tGame));
            }
            tGame.AssertNoErrors();
        }


        [Fact]
        public void ShowTypeChangeIsRaisedOnlyWhenTheViewChanges()
        {
            GameBoot tGame = OpenStaff();
            int tChanges = 0;
            // Counts show-type events from the first tab click on.
            GlobalEvent.Add(GlobalEventType.EMPLOYEE_SHOW_TYPE_CHANGE, aArgs => tChanges++);

            Assert.True(tGame.Host.Click("ui_employee_main(Clone)/BtnRecruit"));
            Assert.Equal(1, tChanges);
            GameObject tRecruitPage = tGame.Find("ui_employee_recruit(Clone)");
            Assert.NotNull(tRecruitPage);

            // The same view again: no event, and the open tab page is kept, not rebuilt.
            EmployeeManager.GetSingleton().SetUIShowType(EEmployeeShowType.Recruit);
            // Two frames pass so a rebuild, if any, would have replaced the page object compared
            // below.
            tGame.Host.RunFrames(2);
            Assert.Equal(1, tChanges);
            Assert.Same(tRecruitPage, tGame.Find("ui_employee_recruit(Clone)"));
            tGame.AssertNoErrors();
        }
    }
}
