using System.IO;
using BuildPaper_PA1;
using Xunit;

namespace BuildPaper.Tests
{
    // The ribbon's group 三人行试卷: 创建, 暂存, 退出, through the add-in as the Word stand-in loads it.
    public class RibbonTests
    {
        [Theory]
        [InlineData(2, typeof(ModeOne))]
        [InlineData(3, typeof(ModeTwo))]
        [InlineData(4, typeof(ModeThree))]
        public void Create_OpensThePaneOfTheCompanionsMode(int mode, System.Type pane)
        {
            using (var word = WordSession.Start(mode))
            {
                word.Click("创建");

                Assert.IsType(pane, word.Pane);
                Assert.StartsWith("智慧出卷", RibbonX.ctp1.Title);
                Assert.Equal("215017295875345701", MsgForm.qrID);
            }
        }

        [Fact]
        public void Create_WithoutCompanion_OpensNoPane()
        {
            using (var word = WordSession.Start(companion: false))
            {
                word.Click("创建");

                Assert.Null(word.Pane);
            }
        }
    }
}
