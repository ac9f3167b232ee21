/*
 * Sets the end-of-stage bonus counters directly and checks how AddBonusScore adds them to
 * totalScore. Parallel runs are turned off for the assembly because every test shares LoopHandler
 * and other static state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreRulesTests : Play
{
    [Fact]
    public void BonusAddsTimeLeftOnlyForAClearedStageInRange()
    {
        ScoreHandler.numCombos = 2; ScoreHandler.numKills = 3; ScoreHandler.maxHits = 4; ScoreHandler.maxMeters = 10;
        StageHandler.currentStage = 16;
        StageHandler.playTime = 70.5f;

        ScoreHandler.totalScore = 100;
        ScoreHandler.AddBonusScore(true);
        // The counters 2, 3, 4 and 10 add 20, 30, 40 and 50. A cleared stage 16 at 70.5 s adds 475
        // for time left, and an uncleared one adds nothing for time.
        Assert.Equal(100 + 20 + 30 + 40 + 50 + 475, ScoreHandler.totalScore);

        ScoreHandler.totalScore = 100;
        ScoreHandler.AddBonusScore(false);
        Assert.Equal(100 + 20 + 30 + 40 + 50, ScoreHandler.totalScore);

        StageHandler.playTime = 200;
        ScoreHandler.totalScore = 100;
        ScoreHandler.AddBonusScore(true);
        // At 200 s the total is 240, which is 100 plus the counter bonus of 140 with no time part.
        Assert.Equal(240, ScoreHandler.totalScore);
    }
}
