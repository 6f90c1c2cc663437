using System.Linq;
using UnityEngine;
using Xunit;

namespace CommandoX.Tests
{
    public class MissionTests : EngineTest
    {
        [Fact]
        public void WalkingThroughTheCheckpointsPassesTheMission()
        {
            LevelScene level = LevelScene.Load();
            Engine.Run(0.5f);
            foreach (MissionTrigger checkpoint in level.Checkpoints)
            {
                level.Player.transform.position = checkpoint.transform.position;
                Engine.Run(0.2f);
            }
            Engine.Run(4f);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(Level.Status.Passed, level.Level.MissionStatus);
            Assert.Contains("MISSION   COMPLETED", Engine.ActiveTexts());
        }
    }
}
