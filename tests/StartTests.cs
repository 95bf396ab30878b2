/*
 * Jobs 1 to 8: the start screen, played as a person plays it.
 */
using GamePlay;
using TFramework;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootOpensTheStartScreenWithTheHealthNotice()
        {
            GameBoot tGame = GameBoot.Start(0.5f);
            Assert.NotNull(RofManager.GetSingleton().GoodsTable.GetDataByID(1));
            Assert.NotNull(tGame.Find("ui_start(Clone)/NodeHealthAdvice"));
            Assert.Null(tGame.Find("ui_start(Clone)/BtnPlayGame"));
            Assert.Null(tGame.Find("ui_start(Clone)/NodeProtocol"));
            tGame.AssertNoErrors();
        }
    }
}
