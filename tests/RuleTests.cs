// The rules that the jobs rest on: spawning, gold, ticks and the game's end.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    /// <summary>
    /// Returns null for an empty cell, as the terrain test asserts.
    /// </summary>
    static GameObject At(int x, int y) => MapController.instance.ObjectMap()[x, y];
    /// <summary>
    /// Spawns directly through SpawnController, without any key press.
    /// </summary>
    static void Place(bool cold, int order, int x, int y) => SpawnController.instance.SpawnChess(cold, order, new Vector3(x, y));

    [Fact]
    public void SpawnIsRefusedForTooLittleGoldAnOccupiedCellTheWrongHalfOrABlockedType()
    {
        Begin("Main");
        // Right after the start, cold gold is 5 and a K tap leaves cell (3,4) at 0.
        Run(1);
        Run(1, "K");
        Run(2);
        Assert.Equal(0, Code(3, 4));
        Assert.Equal(5, Gold(true));
        // Lets gold grow, then stops the clock so that both sides' gold stays fixed for the exact
        // comparisons below.
        Run(296);
        GameController.instance.SetClockActive(false);
        // A refused K press moves the cold gold label away from this resting x, while the gold
        // itself is unchanged.
        float home = Obj("Cold Gold").transform.localPosition.x;
        Run(1, "K");
        Run(2);
        Assert.Equal(0, Code(3, 4));
        Assert.Equal(Gold(false), Gold(true));
        Assert.NotEqual(home, Obj("Cold Gold").transform.localPosition.x);

        // The first O spawns 101 at (3,4) for 5 gold; the second finds the cell taken and costs
        // nothing.
        Run(1, "O");
        Run(1, "O");
        Run(2);
        Assert.Equal(101, Code(3, 4));
        Assert.Equal(Gold(false) - 5, Gold(true));

        // At 15 frames a cell, 75 frames walk the cold hero five cells to x 8, where O is refused.
        Run(75, "RightArrow");
        Run(1, "O");
        Run(2);
        Assert.Equal(8, Mathf.RoundToInt(Hero(true).x));
        Assert.Equal(0, Code(8, 4));
        Assert.Equal(Gold(false) - 5, Gold(true));

        // With type control 0 or 2 the T press leaves (12,4) empty; with -1 it spawns 201, and the
        // warm side's 5 gold evens both sides again.
        SpawnController.instance.ChangeTypeControl(0);
        Run(1, "T");
        SpawnController.instance.ChangeTypeControl(2);
        Run(1, "T");
        Assert.Equal(0, Code(12, 4));
        SpawnController.instance.ChangeTypeControl(-1);
        Run(1, "T");
        Run(2);
        Assert.Equal(201, Code(12, 4));
        Assert.Equal(Gold(true), Gold(false));
    }

    [Fact]
    public void BountyRisesFromThirtyToSixtyPercentAndPaysTheKillersSide()
    {
        Begin("Main");
        Run(2);
        // At the start the reward is 6, and the next frame shows it added to the side passed as
        // true; after 60.2 seconds the same call returns 9, and after 125 seconds it returns 12.
        Assert.Equal(6, ResourceController.instance.KillForResource(true, 4));
        Run(1);
        Assert.Equal(Gold(false) + 6, Gold(true));
        RunUntil(() => Time.time > 60.2f, 4000);
        Assert.Equal(9, ResourceController.instance.KillForResource(false, 4));
        RunUntil(() => Time.time > 125f, 4000);
        Assert.Equal(12, ResourceController.instance.KillForResource(false, 4));
    }

    [Fact]
    public void EveryAttackOfATickComesBeforeAnyMove()
    {
        Begin("Main");
        Run(2);
        Place(true, 1, 6, 4);
        Place(false, 1, 8, 4);
        // Both units walk until the cold one stands at (7,4), beside the warm one at (8,4), and
        // both are still on 15 HP.
        RunUntil(() => Code(7, 4) == 101, 200);
        Assert.Equal((15, 15), (HP(7, 4).CurrentHP(), HP(8, 4).CurrentHP()));
        // Both drop to 14 in the same tick, so neither moved away before the other's attack
        // landed.
        RunUntil(() => HP(7, 4).CurrentHP() < 15, 90);
        Assert.Equal((14, 14), (HP(7, 4).CurrentHP(), HP(8, 4).CurrentHP()));
    }

    [Fact]
    public void MageHitsEachEnemyInItsDiamondOnceEverySecondTick()
    {
        Begin("Main");
        Run(2);
        Place(true, 4, 7, 4);
        Place(false, 1, 8, 4);
        Place(false, 1, 9, 5);
        Run(1);
        // Near is one cell from the mage; far is at (9,5), two columns and one row off.
        HPManager mage = HP(7, 4), near = HP(8, 4), far = HP(9, 5);
        var nearAfterTicks = new List<int>();
        for (int tick = 0; tick < 3; tick++)
        {
            int before = mage.CurrentHP();
            // The mage's own HP drop marks each tick; near reads 10, 10, 5 over three ticks, so
            // the first and third ticks hit and the second does not.
            RunUntil(() => mage.CurrentHP() < before, 90);
            nearAfterTicks.Add(near.CurrentHP());
            if (tick == 0) Assert.Equal(10, far.CurrentHP());
        }
        Assert.Equal(new[] { 10, 10, 5 }, nearAfterTicks);
        Assert.Equal(5, far.CurrentHP());
    }

    [Fact]
    public void AssasinBlinksBehindTheFarthestEnemyInItsRow()
    {
        Begin("Main");
        Run(2);
        Place(true, 3, 2, 6);
        Place(false, 1, 9, 6);
        Place(false, 1, 11, 6);
        // From (2,6) the assassin lands at (12,6), one cell past the enemy at 11, and its old cell
        // returns to 0.
        RunUntil(() => Code(12, 6) == 103, 90);
        Assert.Equal(0, Code(2, 6));
        // Three more frames let its transform settle exactly on x 12.
        Run(3);
        Assert.Equal(12f, At(12, 6).transform.position.x);
    }

    [Fact]
    public void DistanceToABaseCountsTheRowsBesideItsMiddleRow()
    {
        Begin("Main");
        Run(3);
        Place(true, 1, 6, 7);
        Place(true, 1, 6, 5);
        Place(false, 1, 10, 3);
        // ChessDistance is private, so it is reached through reflection and measured against the
        // base objects at (14,4) and (0,4).
        MethodInfo distance = typeof(ChessController).GetMethod("ChessDistance", BindingFlags.NonPublic | BindingFlags.Instance);
        int To(int x, int y, int baseX) => (int)distance.Invoke(At(x, y).GetComponent<ChessController>(), new object[] { At(baseX, 4) });
        // Each expected sum is written as a column part plus a row part; rows 5 and 3, one row off
        // the middle, each add 1, and row 7 adds 2.
        Assert.Equal(8 + 2, To(6, 7, 14));
        Assert.Equal(8 + 1, To(6, 5, 14));
        Assert.Equal(9 + 1, To(10, 3, 0));
    }

    [Fact]
    public void CellsThatUnitsLeaveOrDieOnReturnToTheirTerrain()
    {
        Begin("Main");
        Run(2);
        // Edits the terrain array in place; the assertions below show that cleared cells read
        // their codes from this array.
        int[,] terrain = MapController.instance.TerrianMap();
        terrain[5, 2] = 3;
        terrain[6, 2] = 4;
        Place(true, 1, 5, 2);
        // When the unit leaves (5,2), that cell reads its terrain 3 again.
        RunUntil(() => Code(6, 2) == 101, 90);
        Assert.Equal(3, Code(5, 2));
        // 15 damage kills it, so (6,2) reads terrain 4, holds no object, and the chess list is
        // back to 4.
        HP(6, 2).Hurt(15);
        Run(1);
        Assert.Equal(4, Code(6, 2));
        Assert.Null(At(6, 2));
        Assert.Equal(4, SpawnController.instance.GetChessList().Count);
    }

    [Fact]
    public void GameEndActsOnceForTheFirstBaseToFall()
    {
        Begin("Main");
        Run(3);
        // The cold base falls one frame before the warm base, and only that first fall sets the
        // end screen.
        HP(0, 4).Hurt(50);
        Run(1);
        HP(14, 4).Hurt(50);
        Run(5);
        Assert.Equal("Fire Victory!", Label("End Text").text);
        Assert.Equal(Color.red, Label("End Text").color);
        Assert.True(Camera.main.GetComponent<Distortion>().enabled);
        Assert.False(Camera.main.GetComponent<FrostEffect>().enabled);
        Assert.Equal(1, Count("Flame Border"));
        // Only one Flame Border is active, centred at (7.5,4).
        Assert.Equal(new Vector3(7.5f, 4), Obj("Flame Border").transform.position);
    }

    [Fact]
    public void MenuStopsAtItsEndsAndTheStickMustComeBack()
    {
        Begin("Start");
        // Up at the top entry and a second Down at the bottom entry leave the selection where it
        // was.
        Run(100);
        Run(1, "UpArrow");
        Assert.NotNull(Obj("Selection 0"));
        Run(1, "DownArrow");
        Run(1, "DownArrow");
        Assert.NotNull(Obj("Selection 1"));
        Run(1, "pad0.leftStick=0,0");
        Run(1, "pad0.leftStick=0,1");
        // At 0.5 the stick has not come back, so -1 does not move the selection; at 0.1 it counts
        // as back.
        Run(1, "pad0.leftStick=0,0.5");
        Run(1, "pad0.leftStick=0,-1");
        Assert.NotNull(Obj("Selection 0"));
        Run(1, "pad0.leftStick=0,0.1");
        Run(1, "pad0.leftStick=0,-1");
        Assert.NotNull(Obj("Selection 1"));
    }

    [Fact]
    public void TutorialWaitsForBothHeroesAndBothSpawns()
    {
        Begin(Scenes.Tutorial);
        RunUntil(() => Obj("Blue Square") != null, 2500);
        // Warm hero at (12,4) keeps the square; only (11,3) with the cold hero at (4,3) clears it.
        Walk(4, 3, 12, 4);
        Run(30);
        Assert.NotNull(Obj("Blue Square"));
        Walk(4, 3, 11, 3);
        RunUntil(() => Obj("Blue Square") == null, 30);
        RunUntil(() => Obj("Right Stick") != null, 1500);
        // O alone leaves the Right Stick prompt; it goes only after T as well.
        Run(1, "O");
        Run(30);
        Assert.NotNull(Obj("Right Stick"));
        Run(1, "T");
        RunUntil(() => Obj("Right Stick") == null, 30);
    }
}
