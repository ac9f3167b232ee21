/*
 * Keeps the score as static state shared across the game. ComputeScore is called for each scoring
 * event and builds combos that multiply with each hit. Update closes a combo after 1.3 s without a
 * new hit, animates the combo label, and rebuilds totalScore from partialScore plus maxMeters.
 * AddBonusScore adds the end-of-stage bonuses, and FlushCombosStat counts a combo that is still
 * open. Init must run after Awake, because it writes to the text objects that Awake looks up.
 */
using UnityEngine;
using System;

[Serializable]
public class ScoreHandler : MonoBehaviour
{
  /// <summary>
  /// comboTimer is the time since the last combo hit, and currentHit is the length of the running
  /// combo. The last* fields are used to update the GUI text only when a value changes.
  /// </summary>
  public static float comboTimer = 0;
  public static int currentHit = 0;
  public static int lastCurrentHit = 0;
  public static int partialScore = 0;
  public static int totalScore = 0;
  public static int lastTotalScore = 0;
  public static int numCombos = 0;
  public static int numKills = 0;
  public static int numStars = 0;
  public static int maxHits = 0;
  public static int maxEnergy = 0;
  public static float maxMeters = 0;
  public static bool showComboStat = false;

  public static int ENERGY_MAX_COMBO_BONUS = 10;
  public static int ENERGY_MAX_HITS_BONUS = 10;
  public static int ENEMY_BONUS = 10;
  public static int TRAVELED_METERS_BONUS = 5;
  public static int TIME_BONUS = 50;

  /// <summary>
  /// These are the per-stage reference durations in seconds, which AddBonusScore uses to work out
  /// the time bonus.
  /// </summary>
  public static int STAGE_1_DURATION = 145;
  public static int STAGE_2_DURATION = 155;
  public static int STAGE_3_DURATION = 150;
  public static int STAGE_4_DURATION = 128;
  public static int STAGE_5_DURATION = 125;
  public static int STAGE_6_DURATION = 150;
  public static int STAGE_7_DURATION = 126;
  public static int STAGE_8_DURATION = 130;
  public static int STAGE_9_DURATION = 138;
  public static int STAGE_10_DURATION = 127;
  public static int STAGE_11_DURATION = 126;
  public static int STAGE_12_DURATION = 127;
  public static int STAGE_13_DURATION = 120;
  public static int STAGE_14_DURATION = 137;
  public static int STAGE_15_DURATION = 142;
  public static int STAGE_16_DURATION = 80;
  public static int STAGE_17_DURATION = 85;
  public static int STAGE_18_DURATION = 85;


  /// <summary>
  /// These are the states of the combo label animation. SCALE_DOWN shrinks the label back to its
  /// start size after a hit, FADE shrinks it to zero and hides it, and IDLE leaves it alone.
  /// </summary>
  public static int SCALE_DOWN = 1;
  public static int FADE = 2;
  public static int IDLE = 3;

  public static int textComboState = IDLE;

  public static float START_X_SCALE = 0.2f;
  public static float START_Y_SCALE = 0.3f;
  public static float END_X_SCALE = START_X_SCALE * 1.4f;
  public static float END_Y_SCALE = START_Y_SCALE * 1.4f;
  public static float HIT_MIN_TIME = 1.3f;

  public static string COMBO_STR = "x";
  public static string SCORE_STR = string.Empty;
  public static Vector3 tmpVector = new Vector3(0, 0, 1.0f);

  public static Transform textCombo;
  public static Transform textScore;

  public static GUIText comboGUIText;
  public static GUIText scoreGUIText;

  void Awake()
  {
    // Both objects are looked up by name, so the scene must contain GameObjects named textCombo
    // and textScore, each with a GUIText component.
    textCombo = GameObject.Find("textCombo").transform;
    textScore = GameObject.Find("textScore").transform;
    comboGUIText = (GUIText) textCombo.guiText;
    scoreGUIText = (GUIText) textScore.guiText;    
  }

  public void Init()
  {
    this.enabled = true;
    comboTimer = 0;
    currentHit = 0;
    lastCurrentHit = currentHit;
    partialScore = 0;
    totalScore = 0;
    lastTotalScore = totalScore;
    numCombos = 0;
    numKills = 0;
    numStars = 0;
    maxHits = 0;
    maxEnergy = 0;
    maxMeters = 0;
    textCombo.localScale = new Vector3(START_X_SCALE, START_Y_SCALE, 1.0f);
    comboGUIText.text = "x" + "0";
    scoreGUIText.text = "" + "0";
    showComboStat = false;
    tmpVector = new Vector3(0, 0, 1.0f);
  }

  void Update()
  {
    if (LoopHandler.gameInPause)
      return;

    float dt = Time.deltaTime;
    // The combo timer only runs while a combo is open. Each hit through ComputeScore resets it to
    // zero.
    if (currentHit >= 1)
    {
      comboTimer += dt;
      if (lastCurrentHit != currentHit)
      {
        comboGUIText.text = COMBO_STR + currentHit;
        lastCurrentHit = currentHit;
      }
      if (comboTimer > HIT_MIN_TIME)
      {
        // A single hit that times out is not counted as a combo. Only runs of two or more hits
        // increase numCombos and can raise maxHits.
        if (currentHit > 1)
        {
          numCombos += 1;
          if (currentHit > maxHits)
            maxHits = currentHit;
        }
        comboTimer = 0;
        currentHit = 0;
        lastCurrentHit = 0;
        // The label fades out whenever a combo window closes, even when that combo had only one
        // hit.
        textComboState = FADE;
      }
    }

    if (showComboStat)
    {
      if (textComboState == SCALE_DOWN)
      {
        tmpVector.x = tmpVector.y = dt;
        Vector3 comboScale = textCombo.localScale;
        comboScale.x -= tmpVector.x;
        comboScale.y -= tmpVector.y;
        // Only x is checked, and y is snapped together with it. Going from 1.4× (0.28) down to 0.2
        // at 1 unit per second takes about 0.08 s.
        if (comboScale.x <= START_X_SCALE)
        {
          comboScale.x = START_X_SCALE;
          comboScale.y = START_Y_SCALE;
          textComboState = IDLE;
        }
        textCombo.localScale = comboScale;
      } else if (textComboState == FADE)
      {
        tmpVector.x = tmpVector.y = dt;
        Vector3 comboScale = textCombo.localScale;
        comboScale.x -= tmpVector.x;
        comboScale.y -= tmpVector.y;
        if (comboScale.x <= 0)
        {
          tmpVector.x = tmpVector.y = 0;
          comboScale.x = tmpVector.x;
          comboScale.y = tmpVector.y;
          textComboState = IDLE;
          showComboStat = false;
          comboGUIText.enabled = false;
        }
        textCombo.localScale = comboScale;
      }
    }

    // totalScore is rebuilt from scratch on every unpaused frame, so anything added to it directly
    // lasts only until the next such frame.
    totalScore = (int) (partialScore + maxMeters);
    if (lastTotalScore != totalScore)
    {
      lastTotalScore = totalScore;
      scoreGUIText.text = SCORE_STR + totalScore;
    }
  }

  public void Clear()
  {
    this.enabled = false;
  }

  /// <summary>
  /// For a combo hit, the score is multiplied by the hit's position in the run. With a score of 10,
  /// three quick hits add 10, 20 and 30, for 60 in total. Each combo hit also adds 1 to maxEnergy,
  /// restarts the window and enlarges the label to 1.4×. The label is shown only during in-game
  /// update. Star and other non-combo events add the score once, and stars are also counted.
  /// </summary>
  public static void ComputeScore(int score, bool generateCombo, bool isStar)
  {
    if (generateCombo)
    {
      ScoreHandler.comboTimer = 0;
      ScoreHandler.currentHit += 1;
      int tmpScore = ScoreHandler.currentHit * score;
      ScoreHandler.partialScore += tmpScore;
      ScoreHandler.maxEnergy += 1;
      Vector3 comboScale = textCombo.localScale;
      comboScale.x = END_X_SCALE;
      comboScale.y = END_Y_SCALE;
      textCombo.localScale = comboScale;
      textComboState = SCALE_DOWN;
      // Outside in-game update, the score and scale still change, but the label stays hidden.
      if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE)
      {
        showComboStat = true;
        comboGUIText.enabled = true;
      }
    } else if (isStar)
    {
      partialScore += score;
      numStars += 1;
    } else
        partialScore += score;
  }

  public static void AddBonusScore(bool addTimeScore)
  {
    float timeScore = 0;

    // For example, finishing stage 1 after a playTime of 100 gives 145 − 100 = 45, which adds 45 ·
    // 50 = 2250. A stage id outside 1–18 gives no time bonus.
    if (addTimeScore)
    {
      int id = StageHandler.currentStage;
      if (id == 1)
        timeScore = STAGE_1_DURATION - StageHandler.playTime;
      else if (id == 2)
        timeScore = STAGE_2_DURATION - StageHandler.playTime;
      else if (id == 3)
        timeScore = STAGE_3_DURATION - StageHandler.playTime;
      else if (id == 4)
        timeScore = STAGE_4_DURATION - StageHandler.playTime;
      else if (id == 5)
        timeScore = STAGE_5_DURATION - StageHandler.playTime;
      else if (id == 6)
        timeScore = STAGE_6_DURATION - StageHandler.playTime;
      else if (id == 7)
        timeScore = STAGE_7_DURATION - StageHandler.playTime;
      else if (id == 8)
        timeScore = STAGE_8_DURATION - StageHandler.playTime;
      else if (id == 9)
        timeScore = STAGE_9_DURATION - StageHandler.playTime;
      else if (id == 10)
        timeScore = STAGE_10_DURATION - StageHandler.playTime;
      else if (id == 11)
        timeScore = STAGE_11_DURATION - StageHandler.playTime;
      else if (id == 12)
        timeScore = STAGE_12_DURATION - StageHandler.playTime;
      else if (id == 13)
        timeScore = STAGE_13_DURATION - StageHandler.playTime;
      else if (id == 14)
        timeScore = STAGE_14_DURATION - StageHandler.playTime;
      else if (id == 15)
        timeScore = STAGE_15_DURATION - StageHandler.playTime;
      else if (id == 16)
        timeScore = STAGE_16_DURATION - StageHandler.playTime;
      else if (id == 17)
        timeScore = STAGE_17_DURATION - StageHandler.playTime;
      else if (id == 18)
        timeScore = STAGE_18_DURATION - StageHandler.playTime;
    }
    // Running over the reference time gives zero bonus rather than a penalty.
    if (timeScore < 0)
      timeScore = 0;
    // The bonuses go straight into totalScore rather than partialScore. An unpaused, enabled
    // Update would overwrite them with partialScore + maxMeters.
    totalScore = (int) (totalScore + (ENERGY_MAX_COMBO_BONUS * ScoreHandler.numCombos +
      ENEMY_BONUS * ScoreHandler.numKills +
      ENERGY_MAX_HITS_BONUS * ScoreHandler.maxHits +
      TRAVELED_METERS_BONUS * ScoreHandler.maxMeters +
      timeScore * TIME_BONUS));
  }

  /// <summary>
  /// Records a combo that is still open, for example when a stage ends within the 1.3 s window. It
  /// does not reset currentHit, so calling it twice in the same window counts that combo twice.
  /// </summary>
  public static void FlushCombosStat()
  {
    if (ScoreHandler.currentHit > 1)
    {
      ScoreHandler.numCombos += 1;
      if (ScoreHandler.currentHit > ScoreHandler.maxHits)
        ScoreHandler.maxHits = ScoreHandler.currentHit;
    }
  }
}
