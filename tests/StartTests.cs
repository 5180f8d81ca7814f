/*
 * Each test checks the step from the start scene into the game: a stage button loads its stage,
 * loading a stage by its number steers the next stage, and a click on an empty map cell places a
 * connection tile. Each test starts from TestWorld.Start and drives the example through
 * TestWorld.Run commands.
 */
using System.Linq;
using BRIRENIX;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

namespace Tests
{
    // The start: a stage chosen in the start scene is loaded, and a click on the map reaches the game.
    public class StartTests
    {
        [Fact]
        public void AStageChosenInTheStartSceneIsLoaded()
        {
            TestWorld.Start();
            Assert.Contains("text Stage3ButtonLabel", TestWorld.Run("show"));

            TestWorld.Run("press Stage3Button");

            Assert.Equal(3, ST4100_StageManager.GetCurrentStage().stageNumber);
            // Loading a stage activates every object listed as specific to it, and the tilemap
            // keeper exists afterwards.
            Assert.True(ST4100_StageManager.GetCurrentStage().StageSpecfificObjects.All(o => o.activeInHierarchy));
            Assert.NotNull(M2010_TilemapKeeper.instance);
        }

        [Fact]
        public void TheNextStageFollowsAStageLoadedDirectlyByName()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button");

            // Stage 4 is loaded by raising the event directly while stage 2 is running, so
            // skipping must lead to 5, not 3.
            E1010_Events.OnLoadStage.Invoke("4");
            TestWorld.Run("press SkipStageButton");

            Assert.Equal(5, ST4100_StageManager.GetCurrentStage().stageNumber);
        }

        [Fact]
        public void AClickOnAnEmptyCellPlacesAConnectionTile()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button");
            var cell = new Vector3Int(2, 1, 0);
            Assert.False(M2010_TilemapKeeper.instance.GetConnectionTilemap().HasTile(cell));

            string shown = TestWorld.Run("click 2 1", "show");

            Assert.IsAssignableFrom<T1010_ConnectionTile>(M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(cell));
            // The "show" output lists the placed tile under its cell as "2,1 Connection=".
            Assert.Contains("2,1 Connection=", shown);
        }
    }
}
