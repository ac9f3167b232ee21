/*
 * Keeps one player's achievement flags, lifetime counters, level progress and unposted leaderboard
 * scores in static fields. It mirrors them into PlayerPrefs under keys prefixed by the current
 * player identifier, and reports them to Game Center or OpenFeint, whichever InitGameSession
 * chose. Game code feeds progress in through UpdateLevelProgression, UpdateSocialGaming and
 * UpdateAchievementsData. The Game Center event handlers and the OpenFeint string callbacks write
 * back what each service reports. Each achievement flag moves between 0 (locked), 1 (unlocked on
 * this device) and 2 (confirmed by Game Center), and on Game Center FlushAchievements resends
 * every flag still at 1. The methods that post, unlock, count or authenticate return early while
 * state is DISABLED.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Almost all state here is static, so every instance and every caller share one set of flags,
/// counters and pending scores. The only instance members are the virtual OpenFeint callbacks, and
/// they also read and write those static fields.
/// </summary>
[Serializable]
public class SocialGaming : MonoBehaviour
{
	/// <summary>
	/// Achievement flags, one per achievement, 28 in all down to WORLD_6_PERFECT. Each holds 0
	/// while locked, 1 once unlocked on this device or reported unlocked by OpenFeint, and 2 once
	/// Game Center confirms it through ReportAchievementFinished or AchievementsLoaded. PlayerPrefs
	/// stores the same value under playerIdentifier plus the Game Center achievement id, e.g.
	/// ENERGY_EATER_NOVICE under "energy_eater_novice". The five ENERGY_EATER tiers unlock in
	/// UpdateSocialGaming when totalEnergy reaches 500, 1200, 3000, 6000 and 11000.
	/// </summary>
	public static int ENERGY_EATER_NOVICE;
	public static int ENERGY_EATER_ADVANCE;
	public static int ENERGY_EATER_EXPERT;
	public static int ENERGY_EATER_MASTER;
	public static int ENERGY_EATER_GOD;	
	/// <summary>
	/// Unlocked in UpdateSocialGaming at totalKills 100 and 300, so a single call with totalKills
	/// at 320 sets both. Their ids and keys are spelled "birds_killer_…", not after the field
	/// names.
	/// </summary>
	public static int BIRD_KILLER_JUNIOR;
	public static int BIRD_KILLER_MASTER;
	/// <summary>
	/// Unlocked at totalDestruction 500 and 2000, and raised in LoopHandler.achievementsUnlocked
	/// slots 9 and 10.
	/// </summary>
	public static int BULLDOZER_JUNIOR;
	public static int BULLDOZER_MASTER;
	/// <summary>
	/// Unlocked at totalBubbles 150 and 350, with ids spelled "bubbles_popper_…". They use
	/// LoopHandler.achievementsUnlocked slots 7 and 8, which come before the bulldozer slots even
	/// though the bulldozer checks run first.
	/// </summary>
	public static int BUBBLE_POPPER_JUNIOR;
	public static int BUBBLE_POPPER_MASTER;
	/// <summary>
	/// Unlike the tiers above, these five test ScoreHandler.currentHit as it stands when
	/// UpdateSocialGaming runs, against 50, 90, 130, 150 and 160. Nothing here accumulates or
	/// stores that value.
	/// </summary>
	public static int ENERGY_CHAIN_NOVICE;
	public static int ENERGY_CHAIN_ADVANCE;
	public static int ENERGY_CHAIN_EXPERT;
	public static int ENERGY_CHAIN_MASTER;
	public static int ENERGY_CHAIN_GOD;	
	/// <summary>
	/// World n complete is set by UpdateLevelProgression once finishedLevels holds 1 at indices
	/// 3(n-1) to 3(n-1)+2, i.e. levels 3n-2 to 3n. For example, world 4 needs levels 10, 11 and 12.
	/// </summary>
	public static int WORLD_1_COMPLETE;
	public static int WORLD_2_COMPLETE;
	public static int WORLD_3_COMPLETE;
	public static int WORLD_4_COMPLETE;
	public static int WORLD_5_COMPLETE;
	public static int WORLD_6_COMPLETE;
	/// <summary>
	/// World n perfect uses the same three-level grouping as the complete flags, but it reads
	/// completedLevels, which UpdateLevelProgression fills only for three-star results.
	/// </summary>
	public static int WORLD_1_PERFECT;
	public static int WORLD_2_PERFECT;
	public static int WORLD_3_PERFECT;
	public static int WORLD_4_PERFECT;
	public static int WORLD_5_PERFECT;
	public static int WORLD_6_PERFECT;	
	
	/// <summary>
	/// Matches the 28 flags above, so it is the largest value GetUnlockedAchievementsCount can
	/// return. The LoopHandler.achievementsUnlocked slots written here run from 0 to 27.
	/// </summary>
	public static int ACHIEVEMENTS_COUNT = 28;
	
	/// <summary>
	/// DISCONNECTED and LOCAL share 0, and DISABLED and NONE share -1, so a comparison cannot tell
	/// the names in each pair apart. DISABLED, DISCONNECTED, CONNECTING and CONNECTED are the
	/// values given to state; NONE, GAME_CENTER and OPEN_FEINT are the values given to platform.
	/// </summary>
	public static int DISCONNECTED = 0;
	public static int LOCAL        = 0;
	public static int DISABLED     = -1;
	public static int CONNECTING   = 1;
	public static int CONNECTED    = 2;
	public static int NONE         = -1;	
	public static int GAME_CENTER  = 1;
	public static int OPEN_FEINT   = 2;
	/// <summary>
	/// platform stays NONE until InitGameSession runs. state becomes DISABLED only inside
	/// InitGameSession. After that the authentication callbacks move it among CONNECTING, CONNECTED
	/// and DISCONNECTED, and none of them tests for DISABLED first.
	/// </summary>
	public static int platform     = NONE;
	public static int state        = DISCONNECTED;	
	/// <summary>
	/// Prefix of every PlayerPrefs key used here, so one device keeps separate progress, flags and
	/// pending scores for each player. PlayerAuthenticated or PlayerLoggedIn sets it;
	/// InitGameSession and both logout handlers clear it. A key is built with whatever identifier
	/// is current at the moment of the read or write.
	/// </summary>
	public static string playerIdentifier = string.Empty;	
	
	/// <summary>
	/// Created only in the OPEN_FEINT branch of InitGameSession, the same branch that sets platform
	/// to OPEN_FEINT. The static methods therefore touch it only behind a platform == OPEN_FEINT
	/// test.
	/// </summary>
	private static OpenFeintFacade openFeint;
	
	// achievements data
	public static int totalEnergy  = 0;
	/// <summary>
	/// Lifetime counters compared against thresholds in UpdateSocialGaming. The code shown only
	/// loads them at login, zeroes them in ClearSocialGamingData and saves them in
	/// UpdateAchievementsData. Their increments reach PlayerPrefs only when UpdateAchievementsData
	/// is called.
	/// </summary>
	public static int totalKills = 0;
	public static int totalDestruction = 0;
	public static int totalBubbles = 0;
	/// <summary>
	/// Indexed by level minus one. UpdateLevelProgression stores 1 at finishedLevels[i] once level
	/// i+1 is finished, and at completedLevels[i] once it is finished with exactly three stars. The
	/// code indexes up to 17 directly, so StageHandler.STAGES_COUNT must be at least 18.
	/// </summary>
	public static int[] finishedLevels = new int[StageHandler.STAGES_COUNT];
	public static int[] completedLevels = new int[StageHandler.STAGES_COUNT];

	// leaderboards data
	public static int level01_scoreToPost = 0;
	/// <summary>
	/// Per-level score of the latest Game Center post, set by PostScore just before reportScore. It
	/// stays nonzero until ReportScoreFinished receives the matching "stageNN" leaderboard id.
	/// ReportScoreFailed uses every nonzero one to raise the stored PlayerPrefs score, so that
	/// PlayerAuthenticated can post it again.
	/// </summary>
	public static int level02_scoreToPost = 0;
	public static int level03_scoreToPost = 0;
	public static int level04_scoreToPost = 0;
	public static int level05_scoreToPost = 0;
	public static int level06_scoreToPost = 0;
	public static int level07_scoreToPost = 0;
	public static int level08_scoreToPost = 0;
	public static int level09_scoreToPost = 0;
	public static int level10_scoreToPost = 0;
	public static int level11_scoreToPost = 0;
	public static int level12_scoreToPost = 0;
	public static int level13_scoreToPost = 0;
	public static int level14_scoreToPost = 0;
	public static int level15_scoreToPost = 0;
	public static int level16_scoreToPost = 0;
	public static int level17_scoreToPost = 0;
	public static int level18_scoreToPost = 0;
										
	/// <summary>
	/// Removes the scene object named "GameCenterManager" unless Game Center is both the platform
	/// and usable. It reads platform and state as InitGameSession left them; before any
	/// InitGameSession, platform is NONE, so the object is removed then too.
	/// </summary>
	public static void UnloadUnusedGameAssets ()
	{
		if (platform != GAME_CENTER || state == DISABLED)
		{
			// GameObject.Find returns null when no active object has this name, and then nothing
			// is destroyed.
			GameObject gameCenterManager = GameObject.Find("GameCenterManager");
			if (gameCenterManager != null)
				UnityEngine.Object.Destroy(gameCenterManager);
		}
	}
	
	/// <summary>
	/// Chooses the social platform from ptf and prepares it. GAME_CENTER on a device where Game
	/// Center is available wires the GameCenterManager events to the static handlers here and
	/// starts authentication. When Game Center is unavailable, platform is still GAME_CENTER but
	/// state becomes DISABLED. OPEN_FEINT creates and initialises the facade and leaves state as it
	/// is. Any other value sets NONE and DISABLED. The available Game Center path does not reset
	/// state, so a DISABLED left by an earlier call makes AuthenticatePlayer return at once.
	/// </summary>
	public static void InitGameSession (int ptf)
	{
		// Cleared before any branch, so no key is built with the previous player's prefix until a
		// login callback supplies the new identifier.
		playerIdentifier = string.Empty;
		
		if (ptf == GAME_CENTER)
		{
			if(GameCenterBinding.isGameCenterAvailable()) // is iOS device
			{
				platform = ptf;
				// Each += adds a handler, so calling InitGameSession twice with GAME_CENTER adds
				// every handler twice and each event then runs it twice. The handlers are attached
				// before AuthenticatePlayer so that events raised by that authentication already
				// have receivers.
				GameCenterManager.playerAuthenticated += PlayerAuthenticated;
				GameCenterManager.playerFailedToAuthenticate += PlayerFailedToAuthenticate;
				GameCenterManager.playerLoggedOut += PlayerLoggedOut;
				GameCenterManager.reportScoreFinished += ReportScoreFinished;
				GameCenterManager.reportScoreFailed += ReportScoreFailed;
				GameCenterManager.reportAchievementFinished += ReportAchievementFinished;
				GameCenterManager.achievementsLoaded += AchievementsLoaded;
				AuthenticatePlayer();
			}
			else // it was simulated as GameCenter: for Android devices or devices without connection
			{
				// With platform left at GAME_CENTER and state DISABLED, every method guarded by
				// the DISABLED test returns early. UnloadUnusedGameAssets still removes the
				// manager object, because its test is an or.
				platform = ptf;
				state = DISABLED;
			}
		}			
		else if (ptf == OPEN_FEINT)
		{
			platform = ptf;
			// All later OpenFeint calls go through this one facade instance. state keeps its
			// current value until PlayerLoggedIn sets CONNECTED.
			openFeint = new OpenFeintFacade();
			openFeint.Init ("Tiny Comet", "YOUR_PRODUCT_KEY", "YOUR_PRODUCT_SECRET", "YOUR_APP_ID", 0);
		}
		else
		{
			// Any other ptf turns off all social features: with platform NONE and state DISABLED,
			// the guarded methods return early and UnloadUnusedGameAssets removes the manager
			// object.
			platform = NONE;
			state = DISABLED;
		}
	}
				
	/// <summary>
	/// Game Center handler for a successful login. It marks the session CONNECTED, takes the player
	/// identifier and reloads that player's counters, level progress and achievement flags from
	/// PlayerPrefs. It then resends any flag still at 1 through FlushAchievements, and finally
	/// reposts every stored level score above 0.
	/// </summary>
	public static void PlayerAuthenticated ()
	{
		// state and playerIdentifier are set first. Every key read below is built from
		// playerIdentifier, and FlushAchievements and PostScore both need state other than
		// DISABLED to act.
		state = CONNECTED;
		playerIdentifier = GameCenterBinding.playerIdentifier();
		
		// retrieve achievements data
		totalEnergy =         PlayerPrefs.GetInt (playerIdentifier + "totalEnergy");
		totalKills =          PlayerPrefs.GetInt (playerIdentifier + "totalKills");
		totalDestruction =    PlayerPrefs.GetInt (playerIdentifier + "totalDestruction");
		totalBubbles =        PlayerPrefs.GetInt (playerIdentifier + "totalBubbles");
		// Level n sits at index n-1 under the key "level_n_finished", e.g. level 10 at
		// finishedLevels[9]. PlayerPrefs.GetInt returns 0 for an absent key, so a player with no
		// saved data starts with every level unfinished.
		finishedLevels[0] =   PlayerPrefs.GetInt (playerIdentifier + "level_1_finished");
		finishedLevels[1] =   PlayerPrefs.GetInt (playerIdentifier + "level_2_finished");
		finishedLevels[2] =   PlayerPrefs.GetInt (playerIdentifier + "level_3_finished");
		finishedLevels[3] =   PlayerPrefs.GetInt (playerIdentifier + "level_4_finished");
		finishedLevels[4] =   PlayerPrefs.GetInt (playerIdentifier + "level_5_finished");
		finishedLevels[5] =   PlayerPrefs.GetInt (playerIdentifier + "level_6_finished");
		finishedLevels[6] =   PlayerPrefs.GetInt (playerIdentifier + "level_7_finished");
		finishedLevels[7] =   PlayerPrefs.GetInt (playerIdentifier + "level_8_finished");
		finishedLevels[8] =   PlayerPrefs.GetInt (playerIdentifier + "level_9_finished");
		finishedLevels[9] =   PlayerPrefs.GetInt (playerIdentifier + "level_10_finished");
		finishedLevels[10] =  PlayerPrefs.GetInt (playerIdentifier + "level_11_finished");
		finishedLevels[11] =  PlayerPrefs.GetInt (playerIdentifier + "level_12_finished");
		finishedLevels[12] =  PlayerPrefs.GetInt (playerIdentifier + "level_13_finished");
		finishedLevels[13] =  PlayerPrefs.GetInt (playerIdentifier + "level_14_finished");
		finishedLevels[14] =  PlayerPrefs.GetInt (playerIdentifier + "level_15_finished");
		finishedLevels[15] =  PlayerPrefs.GetInt (playerIdentifier + "level_16_finished");
		finishedLevels[16] =  PlayerPrefs.GetInt (playerIdentifier + "level_17_finished");
		finishedLevels[17] =  PlayerPrefs.GetInt (playerIdentifier + "level_18_finished");
		// Completed entries follow the same index rule under "level_n_completed" and mark
		// three-star results; UpdateLevelProgression only ever writes 1 to them.
		completedLevels[0] =  PlayerPrefs.GetInt (playerIdentifier + "level_1_completed");
		completedLevels[1] =  PlayerPrefs.GetInt (playerIdentifier + "level_2_completed");
		completedLevels[2] =  PlayerPrefs.GetInt (playerIdentifier + "level_3_completed");
		completedLevels[3] =  PlayerPrefs.GetInt (playerIdentifier + "level_4_completed");
		completedLevels[4] =  PlayerPrefs.GetInt (playerIdentifier + "level_5_completed");
		completedLevels[5] =  PlayerPrefs.GetInt (playerIdentifier + "level_6_completed");
		completedLevels[6] =  PlayerPrefs.GetInt (playerIdentifier + "level_7_completed");
		completedLevels[7] =  PlayerPrefs.GetInt (playerIdentifier + "level_8_completed");
		completedLevels[8] =  PlayerPrefs.GetInt (playerIdentifier + "level_9_completed");
		completedLevels[9] =  PlayerPrefs.GetInt (playerIdentifier + "level_10_completed");
		completedLevels[10] = PlayerPrefs.GetInt (playerIdentifier + "level_11_completed");
		completedLevels[11] = PlayerPrefs.GetInt (playerIdentifier + "level_12_completed");
		completedLevels[12] = PlayerPrefs.GetInt (playerIdentifier + "level_13_completed");
		completedLevels[13] = PlayerPrefs.GetInt (playerIdentifier + "level_14_completed");
		completedLevels[14] = PlayerPrefs.GetInt (playerIdentifier + "level_15_completed");
		completedLevels[15] = PlayerPrefs.GetInt (playerIdentifier + "level_16_completed");
		completedLevels[16] = PlayerPrefs.GetInt (playerIdentifier + "level_17_completed");
		completedLevels[17] = PlayerPrefs.GetInt (playerIdentifier + "level_18_completed");
		// Flags come back as 0, 1 or 2, as last stored. FlushAchievements below resends the ones
		// still at 1, which Game Center has not confirmed yet.
		ENERGY_EATER_NOVICE = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_novice");
		ENERGY_EATER_ADVANCE = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_advance");
		ENERGY_EATER_EXPERT = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_expert");
		ENERGY_EATER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_master");
		ENERGY_EATER_GOD = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_god");
		BIRD_KILLER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "birds_killer_junior");
		BIRD_KILLER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "birds_killer_master");
		BULLDOZER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "bulldozer_junior");
		BULLDOZER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "bulldozer_master");
		BUBBLE_POPPER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "bubbles_popper_junior");
		BUBBLE_POPPER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "bubbles_popper_master");
		ENERGY_CHAIN_NOVICE = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_novice");
		ENERGY_CHAIN_ADVANCE = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_advance");
		ENERGY_CHAIN_EXPERT = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_expert");
		ENERGY_CHAIN_MASTER = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_master");
		ENERGY_CHAIN_GOD = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_god");
		WORLD_1_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_1_complete");
		WORLD_2_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_2_complete");
		WORLD_3_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_3_complete");
		WORLD_4_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_4_complete");
		WORLD_5_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_5_complete");
		WORLD_6_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_6_complete");
		WORLD_1_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_1_perfect");
		WORLD_2_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_2_perfect");
		WORLD_3_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_3_perfect");
		WORLD_4_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_4_perfect");
		WORLD_5_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_5_perfect");
		WORLD_6_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_6_perfect");
	
		// Must run after all flags are loaded, or it would test the previous player's values. It
		// reports only flags equal to 1.
		FlushAchievements();
		
		// post scores to Game Center
		int level01_score = PlayerPrefs.GetInt (playerIdentifier + "level01_score");
		// A stored score above 0 is still waiting for a successful post. ReportScoreFinished
		// writes 0 to the key once its leaderboard accepts a post, and ReportScoreFailed raises
		// the key to a failed score when that score is higher than the stored one.
		int level02_score = PlayerPrefs.GetInt (playerIdentifier + "level02_score");
		int level03_score = PlayerPrefs.GetInt (playerIdentifier + "level03_score");
		int level04_score = PlayerPrefs.GetInt (playerIdentifier + "level04_score");
		int level05_score = PlayerPrefs.GetInt (playerIdentifier + "level05_score");
		int level06_score = PlayerPrefs.GetInt (playerIdentifier + "level06_score");
		int level07_score = PlayerPrefs.GetInt (playerIdentifier + "level07_score");
		int level08_score = PlayerPrefs.GetInt (playerIdentifier + "level08_score");
		int level09_score = PlayerPrefs.GetInt (playerIdentifier + "level09_score");
		int level10_score = PlayerPrefs.GetInt (playerIdentifier + "level10_score");
		int level11_score = PlayerPrefs.GetInt (playerIdentifier + "level11_score");
		int level12_score = PlayerPrefs.GetInt (playerIdentifier + "level12_score");
		int level13_score = PlayerPrefs.GetInt (playerIdentifier + "level13_score");
		int level14_score = PlayerPrefs.GetInt (playerIdentifier + "level14_score");
		int level15_score = PlayerPrefs.GetInt (playerIdentifier + "level15_score");
		int level16_score = PlayerPrefs.GetInt (playerIdentifier + "level16_score");
		int level17_score = PlayerPrefs.GetInt (playerIdentifier + "level17_score");
		int level18_score = PlayerPrefs.GetInt (playerIdentifier + "level18_score");
		// Each nonzero score is sent again through PostScore, which also records it in that
		// level's scoreToPost field. Example: a stored level05_score of 4200 leads to
		// PostScore(4200, 5), which sets level05_scoreToPost to 4200 and reports it to leaderboard
		// "stage05".
		if (level01_score > 0)
			PostScore (level01_score, 1);
		if (level02_score > 0)
			PostScore (level02_score, 2);
		if (level03_score > 0)
			PostScore (level03_score, 3);
		if (level04_score > 0)
			PostScore (level04_score, 4);			
		if (level05_score > 0)
			PostScore (level05_score, 5);
		if (level06_score > 0)
			PostScore (level06_score, 6);
		if (level07_score > 0)
			PostScore (level07_score, 7);
		if (level08_score > 0)
			PostScore (level08_score, 8);
		if (level09_score > 0)
			PostScore (level09_score, 9);
		if (level10_score > 0)
			PostScore (level10_score, 10);
		if (level11_score > 0)
			PostScore (level11_score, 11);
		if (level12_score > 0)
			PostScore (level12_score, 12);				
		if (level13_score > 0)
			PostScore (level13_score, 13);							
		if (level14_score > 0)
			PostScore (level14_score, 14);
		if (level15_score > 0)
			PostScore (level15_score, 15);
		if (level16_score > 0)
			PostScore (level16_score, 16);
		if (level17_score > 0)
			PostScore (level17_score, 17);			
		// A zero or negative stored score is skipped, so a level with no saved score or an already
		// confirmed one sends nothing.
		if (level18_score > 0)
			PostScore (level18_score, 18);		
	}
		
	/// <summary>
	/// Game Center handler for a logout. The identifier is cleared, so later keys are not built
	/// with that player's prefix. A CONNECTING state is kept, so an authentication already started
	/// by AuthenticatePlayer or ShowLeaderboards is not turned into DISCONNECTED.
	/// </summary>
	public static void PlayerLoggedOut ()
	{
		playerIdentifier = string.Empty;
		if (state != CONNECTING)
			state = DISCONNECTED;
	}
	 
	/// <summary>
	/// state returns to DISCONNECTED from any value, including CONNECTING. playerIdentifier and the
	/// loaded flags keep their current values.
	/// </summary>
	public static void PlayerFailedToAuthenticate (string error)
	{
		state = DISCONNECTED;
	}
	
	/// <summary>
	/// Game Center handler for the achievement list loaded from the service. For each entry whose
	/// identifier matches one of the 28 ids, it overwrites the local flag and its PlayerPrefs key:
	/// 2 when percentComplete is exactly 100, otherwise 0. Entries with other identifiers are
	/// skipped, and flags absent from the list keep their values.
	/// </summary>
	public static void AchievementsLoaded (List<GameCenterAchievement> achievements) 
	{
		// achievement only mirrors the loop variable. achievementId is read once per entry and
		// compared with each id in turn until one matches.
		GameCenterAchievement achievement = null;
		string achievementId;
		foreach (GameCenterAchievement a in achievements)
		{
			achievement = a;
			achievementId = achievement.identifier;
			if (achievementId == "energy_eater_novice") // Energy Eater Novice
			{
				// The comparison is exact, so 99 or 50 percent counts as not earned. Writing 0
				// also replaces a local 1; after that FlushAchievements no longer resends that
				// achievement, but UpdateSocialGaming or UpdateLevelProgression can unlock it
				// again when their conditions hold.
				if (achievement.percentComplete == 100)
				{
					// Example: energy_eater_novice at 100 percent sets ENERGY_EATER_NOVICE to 2
					// and stores 2 under playerIdentifier + "energy_eater_novice".
					// GetUnlockedAchievementsCount then counts it and FlushAchievements skips it.
					ENERGY_EATER_NOVICE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", ENERGY_EATER_NOVICE);					
				}
				else
				{
					ENERGY_EATER_NOVICE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", ENERGY_EATER_NOVICE);					
				}
			}
			else if (achievementId == "energy_eater_advance") // Energy Eater Advance
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_EATER_ADVANCE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", ENERGY_EATER_ADVANCE);
				}
				else
				{
					ENERGY_EATER_ADVANCE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", ENERGY_EATER_ADVANCE);
				}
			}
			else if (achievementId == "energy_eater_expert") // Energy Eater Expert
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_EATER_EXPERT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", ENERGY_EATER_EXPERT);
				}
				else
				{
					ENERGY_EATER_EXPERT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", ENERGY_EATER_EXPERT);
				}
			}
			else if (achievementId == "energy_eater_master") // Energy Eater Master
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_EATER_MASTER = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", ENERGY_EATER_MASTER);
				}
				else
				{
					ENERGY_EATER_MASTER = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", ENERGY_EATER_MASTER);
				}
			}
			else if (achievementId == "energy_eater_god") // Energy Eater God
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_EATER_GOD = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", ENERGY_EATER_GOD);
				}
				else
				{
					ENERGY_EATER_GOD = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", ENERGY_EATER_GOD);
				}
			}
			else if (achievementId == "birds_killer_junior") // Bird Killer Novice
			{
				// Identifiers use the plural spellings "birds_killer_…" and "bubbles_popper_…",
				// matching the PlayerPrefs keys; a singular spelling would match no branch and be
				// skipped.
				if (achievement.percentComplete == 100)
				{
					BIRD_KILLER_JUNIOR = 2;
					PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", BIRD_KILLER_JUNIOR);
				}
				else
				{
					BIRD_KILLER_JUNIOR = 0;
					PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", BIRD_KILLER_JUNIOR);
				}
			}
			else if (achievementId == "birds_killer_master") // Bird Killer Master
			{
				if (achievement.percentComplete == 100)
				{
					BIRD_KILLER_MASTER = 2;
					PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", BIRD_KILLER_MASTER);
				}
				else
				{
					BIRD_KILLER_MASTER = 0;
					PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", BIRD_KILLER_MASTER);
				}
			}	
			else if (achievementId == "bulldozer_junior") // Bulldozer Novice
			{
				if (achievement.percentComplete == 100)
				{
					BULLDOZER_JUNIOR = 2;
					PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", BULLDOZER_JUNIOR);
				}
				else
				{
					BULLDOZER_JUNIOR = 0;
					PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", BULLDOZER_JUNIOR);
				}
			}
			else if (achievementId == "bulldozer_master") // Bulldozer Master
			{
				if (achievement.percentComplete == 100)
				{
					BULLDOZER_MASTER = 2;
					PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", BULLDOZER_MASTER);
				}
				else
				{
					BULLDOZER_MASTER = 0;
					PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", BULLDOZER_MASTER);
				}
			}				
			else if (achievementId == "bubbles_popper_junior") // Bubble Punter Novice
			{
				if (achievement.percentComplete == 100)
				{
					BUBBLE_POPPER_JUNIOR = 2;
					PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", BUBBLE_POPPER_JUNIOR);
				}
				else
				{
					BUBBLE_POPPER_JUNIOR = 0;
					PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", BUBBLE_POPPER_JUNIOR);
				}
			}
			else if (achievementId == "bubbles_popper_master") // Bubble Punter Master
			{
				if (achievement.percentComplete == 100)
				{
					BUBBLE_POPPER_MASTER = 2;
					PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", BUBBLE_POPPER_MASTER);
				}
				else
				{
					BUBBLE_POPPER_MASTER = 0;
					PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", BUBBLE_POPPER_MASTER);
				}
			}
			else if (achievementId == "energy_chain_novice") // Chain Reaction Novice
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_CHAIN_NOVICE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", ENERGY_CHAIN_NOVICE);
				}
				else
				{
					ENERGY_CHAIN_NOVICE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", ENERGY_CHAIN_NOVICE);
				}				
			}
			else if (achievementId == "energy_chain_advance") // Chain Reaction Advance
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_CHAIN_ADVANCE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", ENERGY_CHAIN_ADVANCE);
				}				
				else
				{
					ENERGY_CHAIN_ADVANCE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", ENERGY_CHAIN_ADVANCE);
				}
			}
			else if (achievementId == "energy_chain_expert") // Chain Reaction Expert
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_CHAIN_EXPERT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", ENERGY_CHAIN_EXPERT);
				}				
				else
				{
					ENERGY_CHAIN_EXPERT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", ENERGY_CHAIN_EXPERT);
				}
			}
			else if (achievementId == "energy_chain_master") // Chain Reaction Master
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_CHAIN_MASTER = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", ENERGY_CHAIN_MASTER);
				}				
				else
				{
					ENERGY_CHAIN_MASTER = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", ENERGY_CHAIN_MASTER);
				}
			}
			else if (achievementId == "energy_chain_god") // Chain Reaction God
			{
				if (achievement.percentComplete == 100)
				{
					ENERGY_CHAIN_GOD = 2;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", ENERGY_CHAIN_GOD);
				}				
				else
				{
					ENERGY_CHAIN_GOD = 0;
					PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", ENERGY_CHAIN_GOD);
				}
			}
			else if (achievementId == "world_1_complete") // Meet Mr. Mackie
			{
				// World completion flags follow the same rule. A 0 written here lets the next
				// UpdateLevelProgression set the flag back to 1 and report it again, provided all
				// three levels of that world are already finished.
				if (achievement.percentComplete == 100)
				{
					WORLD_1_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", WORLD_1_COMPLETE);
				}				
				else
				{
					WORLD_1_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", WORLD_1_COMPLETE);
				}
			}
			else if (achievementId == "world_2_complete") // Meet Mr. Anton
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_2_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", WORLD_2_COMPLETE);
				}				
				else
				{
					WORLD_2_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", WORLD_2_COMPLETE);
				}
			}
			else if (achievementId == "world_3_complete") // Meet Mr. Biggums
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_3_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", WORLD_3_COMPLETE);
				}				
				else
				{
					WORLD_3_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", WORLD_3_COMPLETE);
				}
			}
			else if (achievementId == "world_4_complete") // Meet Mr. Takeda
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_4_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", WORLD_4_COMPLETE);
				}				
				else
				{
					WORLD_4_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", WORLD_4_COMPLETE);
				}
			}
			else if (achievementId == "world_5_complete") // Meet Mr. McKracken
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_5_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", WORLD_5_COMPLETE);
				}				
				else
				{
					WORLD_5_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", WORLD_5_COMPLETE);
				}
			}
			else if (achievementId == "world_6_complete") // Meet Mrs. Pegg Lani
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_6_COMPLETE = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", WORLD_6_COMPLETE);
				}				
				else
				{
					WORLD_6_COMPLETE = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", WORLD_6_COMPLETE);
				}
			}
			else if (achievementId == "world_1_perfect") // Tiny Comet Junior
			{
				// Perfect flags likewise. A 0 here is raised again by UpdateLevelProgression when
				// all three levels of that world have completedLevels set to 1.
				if (achievement.percentComplete == 100)
				{
					WORLD_1_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", WORLD_1_PERFECT);
				}				
				else
				{
					WORLD_1_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", WORLD_1_PERFECT);
				}
			}
			else if (achievementId == "world_2_perfect") // Highascenz
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_2_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", WORLD_2_PERFECT);
				}				
				else
				{
					WORLD_2_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", WORLD_2_PERFECT);
				}
			}
			else if (achievementId == "world_3_perfect") // Dare Drop
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_3_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", WORLD_3_PERFECT);
				}				
				else
				{
					WORLD_3_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", WORLD_3_PERFECT);
				}
			}
			else if (achievementId == "world_4_perfect") // Floating Electrification
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_4_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", WORLD_4_PERFECT);
				}				
				else
				{
					WORLD_4_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", WORLD_4_PERFECT);
				}
			}
			else if (achievementId == "world_5_perfect") // Evil Cosine Machine
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_5_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", WORLD_5_PERFECT);
				}				
				else
				{
					WORLD_5_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", WORLD_5_PERFECT);
				}
			}
			else if (achievementId == "world_6_perfect") // Edge of Destruction
			{
				if (achievement.percentComplete == 100)
				{
					WORLD_6_PERFECT = 2;
					PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", WORLD_6_PERFECT);
				}				
				else
				{
					WORLD_6_PERFECT = 0;
					PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", WORLD_6_PERFECT);
				}
			}
		}		
	}
	
	/// <summary>
	/// Game Center handler for an accepted score post. The leaderboard id selects the level:
	/// "stageNN" maps to levelNN, e.g. "stage07" to level07. Both the in-memory pending score and
	/// the stored PlayerPrefs score become 0, so neither ReportScoreFailed nor the repost in
	/// PlayerAuthenticated sends that level again. Ids outside stage01 to stage18 change nothing.
	/// </summary>
	public static void ReportScoreFinished (string leaderBoardId)
	{
		if (leaderBoardId == "stage01")
		{
			level01_scoreToPost = 0;
			// Writing 0 rather than removing the key makes the later GetInt return 0, which the >
			// 0 test in PlayerAuthenticated skips.
			PlayerPrefs.SetInt (playerIdentifier + "level01_score", 0);
		}
		else if (leaderBoardId == "stage02")
		{
			level02_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level02_score", 0);
		}
		else if (leaderBoardId == "stage03")
		{
			level03_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level03_score", 0);
		}
		else if (leaderBoardId == "stage04")
		{
			level04_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level04_score", 0);
		}
		else if (leaderBoardId == "stage05")
		{
			level05_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level05_score", 0);
		}
		else if (leaderBoardId == "stage06")
		{
			level06_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level06_score", 0);
		}
		else if (leaderBoardId == "stage07")
		{
			level07_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level07_score", 0);
		}
		else if (leaderBoardId == "stage08")
		{
			level08_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level08_score", 0);
		}
		else if (leaderBoardId == "stage09")
		{
			level09_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level09_score", 0);
		}
		else if (leaderBoardId == "stage10")
		{
			level10_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level10_score", 0);
		}
		else if (leaderBoardId == "stage11")
		{
			level11_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level11_score", 0);
		}
		else if (leaderBoardId == "stage12")
		{
			level12_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level12_score", 0);
		}
		else if (leaderBoardId == "stage13")
		{
			level13_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level13_score", 0);
		}
		else if (leaderBoardId == "stage14")
		{
			level14_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level14_score", 0);
		}
		else if (leaderBoardId == "stage15")
		{
			level15_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level15_score", 0);
		}
		else if (leaderBoardId == "stage16")
		{
			level16_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level16_score", 0);
		}
		else if (leaderBoardId == "stage17")
		{
			level17_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level17_score", 0);
		}									
		else if (leaderBoardId == "stage18")
		{
			level18_scoreToPost = 0;
			PlayerPrefs.SetInt (playerIdentifier + "level18_score", 0);
		}									
	}
	
	/// <summary>
	/// Game Center handler for a failed score post. It works from the pending fields rather than
	/// from its argument: every level whose scoreToPost is still nonzero is handled. For each one,
	/// the stored PlayerPrefs score is raised to the pending score when the pending score is
	/// higher, so the best unposted score is kept for PlayerAuthenticated to resend. The pending
	/// fields themselves are left unchanged.
	/// </summary>
	public static void ReportScoreFailed (string error)
	{
		int score = 0;
		// Example: level01_scoreToPost is 1500 and level01_score holds 900, so the key becomes
		// 1500; had it held 2000, it would stay at 2000. A pending score already accepted was
		// reset to 0 by ReportScoreFinished and is skipped here.
		if (level01_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level01_score");
			if (level01_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level01_score", level01_scoreToPost);
		}
		if (level02_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level02_score");
			if (level02_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level02_score", level02_scoreToPost);
		}									
		if (level03_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level03_score");
			if (level03_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level03_score", level03_scoreToPost);
		}									
		if (level04_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level04_score");
			if (level04_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level04_score", level04_scoreToPost);
		}									
		if (level05_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level05_score");
			if (level05_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level05_score", level05_scoreToPost);
		}									
		if (level06_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level06_score");
			if (level06_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level06_score", level06_scoreToPost);
		}									
		if (level07_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level07_score");
			if (level07_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level07_score", level07_scoreToPost);
		}									
		if (level08_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level08_score");
			if (level08_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level08_score", level08_scoreToPost);
		}									
		if (level09_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level09_score");
			if (level09_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level09_score", level09_scoreToPost);
		}									
		if (level10_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level10_score");
			if (level10_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level10_score", level10_scoreToPost);
		}									
		if (level11_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level11_score");
			if (level11_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level11_score", level11_scoreToPost);
		}									
		if (level12_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level12_score");
			if (level12_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level12_score", level12_scoreToPost);
		}									
		if (level13_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level13_score");
			if (level13_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level13_score", level13_scoreToPost);
		}									
		if (level14_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level14_score");
			if (level14_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level14_score", level14_scoreToPost);
		}									
		if (level15_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level15_score");
			if (level15_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level15_score", level15_scoreToPost);
		}									
		if (level16_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level16_score");
			if (level16_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level16_score", level16_scoreToPost);
		}									
		if (level17_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level17_score");
			if (level17_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level17_score", level17_scoreToPost);
		}	
		if (level18_scoreToPost != 0)
		{
			score = PlayerPrefs.GetInt (playerIdentifier + "level18_score");
			if (level18_scoreToPost > score)
				PlayerPrefs.SetInt (playerIdentifier + "level18_score", level18_scoreToPost);
		}											
	}
	
	/// <summary>
	/// Game Center handler for a confirmed achievement report. The id selects one of the 28 flags,
	/// which is set to 2 in memory and in PlayerPrefs. FlushAchievements then stops resending it,
	/// and GetUnlockedAchievementsCount still counts it. Unknown ids change nothing.
	/// </summary>
	public static void ReportAchievementFinished (string id)
	{
		if (id == "energy_eater_novice")
		{
			ENERGY_EATER_NOVICE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", ENERGY_EATER_NOVICE);
		}
		else if (id == "energy_eater_advance")
		{
			ENERGY_EATER_ADVANCE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", ENERGY_EATER_ADVANCE);
		}
		else if (id == "energy_eater_expert")
		{
			ENERGY_EATER_EXPERT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", ENERGY_EATER_EXPERT);
		}
		else if (id == "energy_eater_master")
		{
			ENERGY_EATER_MASTER = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", ENERGY_EATER_MASTER);
		}
		else if (id == "energy_eater_god")
		{
			ENERGY_EATER_GOD = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", ENERGY_EATER_GOD);
		}
		else if (id == "birds_killer_junior")
		{
			BIRD_KILLER_JUNIOR = 2;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", BIRD_KILLER_JUNIOR);
		}
		else if (id == "birds_killer_master")
		{
			BIRD_KILLER_MASTER = 2;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", BIRD_KILLER_MASTER);
		}
		else if (id == "bulldozer_junior")
		{
			BULLDOZER_JUNIOR = 2;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", BULLDOZER_JUNIOR);
		}
		else if (id == "bulldozer_master")
		{
			BULLDOZER_MASTER = 2;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", BULLDOZER_MASTER);
		}
		else if (id == "bubbles_popper_junior")
		{
			BUBBLE_POPPER_JUNIOR = 2;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", BUBBLE_POPPER_JUNIOR);
		}
		else if (id == "bubbles_popper_master")
		{
			BUBBLE_POPPER_MASTER = 2;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", BUBBLE_POPPER_MASTER);
		}
		else if (id == "energy_chain_novice")
		{
			ENERGY_CHAIN_NOVICE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", ENERGY_CHAIN_NOVICE);
		}
		else if (id == "energy_chain_advance")
		{
			ENERGY_CHAIN_ADVANCE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", ENERGY_CHAIN_ADVANCE);
		}
		else if (id == "energy_chain_expert")
		{
			ENERGY_CHAIN_EXPERT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", ENERGY_CHAIN_EXPERT);
		}
		else if (id == "energy_chain_master")
		{
			ENERGY_CHAIN_MASTER = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", ENERGY_CHAIN_MASTER);
		}
		else if (id == "energy_chain_god")
		{
			ENERGY_CHAIN_GOD = 2;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", ENERGY_CHAIN_GOD);
		}
		else if (id == "world_1_complete")
		{
			WORLD_1_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", WORLD_1_COMPLETE);
		}
		else if (id == "world_2_complete")
		{
			WORLD_2_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", WORLD_2_COMPLETE);
		}
		else if (id == "world_3_complete")
		{
			WORLD_3_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", WORLD_3_COMPLETE);
		}
		else if (id == "world_4_complete")
		{
			WORLD_4_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", WORLD_4_COMPLETE);
		}
		else if (id == "world_5_complete")
		{
			WORLD_5_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", WORLD_5_COMPLETE);
		}
		else if (id == "world_6_complete")
		{
			WORLD_6_COMPLETE = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", WORLD_6_COMPLETE);
		}
		else if (id == "world_1_perfect")
		{
			// The perfect ids are confirmed the same way; e.g. "world_3_perfect" sets
			// WORLD_3_PERFECT and its key to 2.
			WORLD_1_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", WORLD_1_PERFECT);
		}
		else if (id == "world_2_perfect")
		{
			WORLD_2_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", WORLD_2_PERFECT);
		}
		else if (id == "world_3_perfect")
		{
			WORLD_3_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", WORLD_3_PERFECT);
		}
		else if (id == "world_4_perfect")
		{
			WORLD_4_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", WORLD_4_PERFECT);
		}
		else if (id == "world_5_perfect")
		{
			WORLD_5_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", WORLD_5_PERFECT);
		}
		else if (id == "world_6_perfect")
		{
			WORLD_6_PERFECT = 2;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", WORLD_6_PERFECT);
		}													
	}
		
	/// <summary>
	/// OpenFeint login callback, run on an instance of this component. It sets CONNECTED, takes the
	/// OpenFeint user id as playerIdentifier and reloads the same counters, level progress and
	/// flags as PlayerAuthenticated, from the same keys. Unlike PlayerAuthenticated, it neither
	/// calls FlushAchievements nor reposts stored level scores.
	/// </summary>
	public virtual void PlayerLoggedIn (string msg)
	{
		state = CONNECTED;
		// Needs openFeint to have been created by InitGameSession with OPEN_FEINT; otherwise the
		// field is null and this call throws. The identifier must be set before the reads below,
		// because every key is built from it.
		playerIdentifier = openFeint.GetUserUniqueID ();
		
		// retrieve achievements data
		totalEnergy =         PlayerPrefs.GetInt (playerIdentifier + "totalEnergy");
		totalKills =          PlayerPrefs.GetInt (playerIdentifier + "totalKills");
		totalDestruction =    PlayerPrefs.GetInt (playerIdentifier + "totalDestruction");
		totalBubbles =        PlayerPrefs.GetInt (playerIdentifier + "totalBubbles");
		// Same index rule as the Game Center path: level n at index n-1, with absent keys read as
		// 0.
		finishedLevels[0] =   PlayerPrefs.GetInt (playerIdentifier + "level_1_finished");
		finishedLevels[1] =   PlayerPrefs.GetInt (playerIdentifier + "level_2_finished");
		finishedLevels[2] =   PlayerPrefs.GetInt (playerIdentifier + "level_3_finished");
		finishedLevels[3] =   PlayerPrefs.GetInt (playerIdentifier + "level_4_finished");
		finishedLevels[4] =   PlayerPrefs.GetInt (playerIdentifier + "level_5_finished");
		finishedLevels[5] =   PlayerPrefs.GetInt (playerIdentifier + "level_6_finished");
		finishedLevels[6] =   PlayerPrefs.GetInt (playerIdentifier + "level_7_finished");
		finishedLevels[7] =   PlayerPrefs.GetInt (playerIdentifier + "level_8_finished");
		finishedLevels[8] =   PlayerPrefs.GetInt (playerIdentifier + "level_9_finished");
		finishedLevels[9] =   PlayerPrefs.GetInt (playerIdentifier + "level_10_finished");
		finishedLevels[10] =  PlayerPrefs.GetInt (playerIdentifier + "level_11_finished");
		finishedLevels[11] =  PlayerPrefs.GetInt (playerIdentifier + "level_12_finished");
		finishedLevels[12] =  PlayerPrefs.GetInt (playerIdentifier + "level_13_finished");
		finishedLevels[13] =  PlayerPrefs.GetInt (playerIdentifier + "level_14_finished");
		finishedLevels[14] =  PlayerPrefs.GetInt (playerIdentifier + "level_15_finished");
		finishedLevels[15] =  PlayerPrefs.GetInt (playerIdentifier + "level_16_finished");
		finishedLevels[16] =  PlayerPrefs.GetInt (playerIdentifier + "level_17_finished");
		finishedLevels[17] =  PlayerPrefs.GetInt (playerIdentifier + "level_18_finished");
		completedLevels[0] =  PlayerPrefs.GetInt (playerIdentifier + "level_1_completed");
		completedLevels[1] =  PlayerPrefs.GetInt (playerIdentifier + "level_2_completed");
		completedLevels[2] =  PlayerPrefs.GetInt (playerIdentifier + "level_3_completed");
		completedLevels[3] =  PlayerPrefs.GetInt (playerIdentifier + "level_4_completed");
		completedLevels[4] =  PlayerPrefs.GetInt (playerIdentifier + "level_5_completed");
		completedLevels[5] =  PlayerPrefs.GetInt (playerIdentifier + "level_6_completed");
		completedLevels[6] =  PlayerPrefs.GetInt (playerIdentifier + "level_7_completed");
		completedLevels[7] =  PlayerPrefs.GetInt (playerIdentifier + "level_8_completed");
		completedLevels[8] =  PlayerPrefs.GetInt (playerIdentifier + "level_9_completed");
		completedLevels[9] =  PlayerPrefs.GetInt (playerIdentifier + "level_10_completed");
		completedLevels[10] = PlayerPrefs.GetInt (playerIdentifier + "level_11_completed");
		completedLevels[11] = PlayerPrefs.GetInt (playerIdentifier + "level_12_completed");
		completedLevels[12] = PlayerPrefs.GetInt (playerIdentifier + "level_13_completed");
		completedLevels[13] = PlayerPrefs.GetInt (playerIdentifier + "level_14_completed");
		completedLevels[14] = PlayerPrefs.GetInt (playerIdentifier + "level_15_completed");
		completedLevels[15] = PlayerPrefs.GetInt (playerIdentifier + "level_16_completed");
		completedLevels[16] = PlayerPrefs.GetInt (playerIdentifier + "level_17_completed");
		completedLevels[17] = PlayerPrefs.GetInt (playerIdentifier + "level_18_completed");
		// Flags load exactly as stored. Both 1 and 2 count as unlocked in
		// GetUnlockedAchievementsCount.
		ENERGY_EATER_NOVICE = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_novice");
		ENERGY_EATER_ADVANCE = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_advance");
		ENERGY_EATER_EXPERT = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_expert");
		ENERGY_EATER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_master");
		ENERGY_EATER_GOD = PlayerPrefs.GetInt (playerIdentifier + "energy_eater_god");
		BIRD_KILLER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "birds_killer_junior");
		BIRD_KILLER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "birds_killer_master");
		BULLDOZER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "bulldozer_junior");
		BULLDOZER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "bulldozer_master");
		BUBBLE_POPPER_JUNIOR = PlayerPrefs.GetInt (playerIdentifier + "bubbles_popper_junior");
		BUBBLE_POPPER_MASTER = PlayerPrefs.GetInt (playerIdentifier + "bubbles_popper_master");
		ENERGY_CHAIN_NOVICE = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_novice");
		ENERGY_CHAIN_ADVANCE = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_advance");
		ENERGY_CHAIN_EXPERT = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_expert");
		ENERGY_CHAIN_MASTER = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_master");
		ENERGY_CHAIN_GOD = PlayerPrefs.GetInt (playerIdentifier + "energy_chain_god");
		WORLD_1_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_1_complete");
		WORLD_2_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_2_complete");
		WORLD_3_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_3_complete");
		WORLD_4_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_4_complete");
		WORLD_5_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_5_complete");
		WORLD_6_COMPLETE = PlayerPrefs.GetInt (playerIdentifier + "world_6_complete");
		WORLD_1_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_1_perfect");
		WORLD_2_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_2_perfect");
		WORLD_3_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_3_perfect");
		WORLD_4_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_4_perfect");
		WORLD_5_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_5_perfect");
		WORLD_6_PERFECT = PlayerPrefs.GetInt (playerIdentifier + "world_6_perfect");
	}
	 
	/// <summary>
	/// OpenFeint logout callback with the same effect as the static Game Center PlayerLoggedOut:
	/// the identifier is cleared and a CONNECTING state is kept.
	/// </summary>
	public virtual void PlayerLoggedOut (string msg)
	{
		playerIdentifier = string.Empty;
		if (state != CONNECTING)
			state = DISCONNECTED;
	}
	
	/// <summary>
	/// OpenFeint callback that receives one achievement id as a string. A matching id sets its flag
	/// to 1 and stores it; ids that match none of the 28 branches are ignored. The ids compared
	/// here are the same numbers that UpdateSocialGaming and UpdateLevelProgression pass to
	/// openFeint.UnlockAchievement for each flag.
	/// </summary>
	public virtual void AchievementsUnlockedList (string msg) 
	{
		if (msg == "1199192") // Energy Eater Novice
		{
			// OpenFeint unlocks are stored as 1, not 2. FlushAchievements reports only on Game
			// Center, so this value triggers no resend on OpenFeint, and the > 0 test in
			// GetUnlockedAchievementsCount counts it.
			ENERGY_EATER_NOVICE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", ENERGY_EATER_NOVICE);
		}
		else if (msg == "1199202") // Energy Eater Advance
		{
			ENERGY_EATER_ADVANCE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", ENERGY_EATER_ADVANCE);
		}
		else if (msg == "1199212") // Energy Eater Expert
		{
			ENERGY_EATER_EXPERT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", ENERGY_EATER_EXPERT);
		}
		else if (msg == "1199222") // Energy Eater Master
		{
			ENERGY_EATER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", ENERGY_EATER_MASTER);
		}
		else if (msg == "1199232") // Energy Eater God
		{
			ENERGY_EATER_GOD = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", ENERGY_EATER_GOD);
		}
		else if (msg == "1200742") // Bird Killer Novice
		{
			BIRD_KILLER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", BIRD_KILLER_JUNIOR);
		}
		else if (msg == "1200772") // Bird Killer Master
		{
			BIRD_KILLER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", BIRD_KILLER_MASTER);
		}
		else if (msg == "1200802") // Bulldozer Novice
		{
			BULLDOZER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", BULLDOZER_JUNIOR);
		}
		else if (msg == "1200812") // Bulldozer Master
		{
			BULLDOZER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", BULLDOZER_MASTER);
		}
		else if (msg == "1200822") // Bubble Punter Novice
		{
			BUBBLE_POPPER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", BUBBLE_POPPER_JUNIOR);
		}
		else if (msg == "1200832") // Bubble Punter Master
		{
			BUBBLE_POPPER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", BUBBLE_POPPER_MASTER);
		}
		else if (msg == "1200842") // Chain Reaction Novice
		{
			ENERGY_CHAIN_NOVICE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", ENERGY_CHAIN_NOVICE);
		}
		else if (msg == "1200852") // Chain Reaction Advance
		{
			ENERGY_CHAIN_ADVANCE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", ENERGY_CHAIN_ADVANCE);
		}
		else if (msg == "1200862") // Chain Reaction Expert
		{
			ENERGY_CHAIN_EXPERT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", ENERGY_CHAIN_EXPERT);
		}
		else if (msg == "1200872") // Chain Reaction Master
		{
			ENERGY_CHAIN_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", ENERGY_CHAIN_MASTER);
		}
		else if (msg == "1200882") // Chain Reaction God
		{
			ENERGY_CHAIN_GOD = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", ENERGY_CHAIN_GOD);
		}
		else if (msg == "1200892") // Meet Mr. Mackie
		{
			WORLD_1_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", WORLD_1_COMPLETE);
		}
		else if (msg == "1200902") // Meet Mr. Anton
		{
			WORLD_2_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", WORLD_2_COMPLETE);
		}
		else if (msg == "1200912") // Meet Mr. Biggums
		{
			WORLD_3_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", WORLD_3_COMPLETE);
		}
		else if (msg == "1200922") // Meet Mr. Takeda
		{
			WORLD_4_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", WORLD_4_COMPLETE);
		}
		else if (msg == "1200932") // Meet Mr. McKracken
		{
			WORLD_5_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", WORLD_5_COMPLETE);
		}
		else if (msg == "1200942") // Meet Mrs. Pegg Lani
		{
			WORLD_6_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", WORLD_6_COMPLETE);
		}
		else if (msg == "1200952") // Tiny Comet Junior
		{
			WORLD_1_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", WORLD_1_PERFECT);
		}
		else if (msg == "1200962") // Highascenz
		{
			WORLD_2_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", WORLD_2_PERFECT);
		}
		else if (msg == "1200972") // Dare Drop
		{
			WORLD_3_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", WORLD_3_PERFECT);
		}
		else if (msg == "1200982") // Floating Electrification
		{
			WORLD_4_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", WORLD_4_PERFECT);
		}
		else if (msg == "1200992") // Evil Cosine Machine
		{
			WORLD_5_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", WORLD_5_PERFECT);
		}
		else if (msg == "1201002") // Edge of Destruction
		{
			WORLD_6_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", WORLD_6_PERFECT);
		}					
	}
	
	/// <summary>
	/// OpenFeint callback for an achievement reported as locked: the matching flag and its key go
	/// to 0, and other ids are ignored. A flag at 0 lets UpdateSocialGaming or
	/// UpdateLevelProgression unlock and report it again the next time its condition holds.
	/// </summary>
	public virtual void AchievementsLockedList (string msg) 
	{
		if (msg == "1199192") // Energy Eater Novice
		{
			ENERGY_EATER_NOVICE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", ENERGY_EATER_NOVICE);
		}
		else if (msg == "1199202") // Energy Eater Advance
		{
			ENERGY_EATER_ADVANCE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", ENERGY_EATER_ADVANCE);
		}
		else if (msg == "1199212") // Energy Eater Expert
		{
			ENERGY_EATER_EXPERT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", ENERGY_EATER_EXPERT);
		}
		else if (msg == "1199222") // Energy Eater Master
		{
			ENERGY_EATER_MASTER = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", ENERGY_EATER_MASTER);
		}
		else if (msg == "1199232") // Energy Eater God
		{
			ENERGY_EATER_GOD = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", ENERGY_EATER_GOD);
		}
		else if (msg == "1200742") // Bird Killer Novice
		{
			BIRD_KILLER_JUNIOR = 0;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", BIRD_KILLER_JUNIOR);
		}
		else if (msg == "1200772") // Bird Killer Master
		{
			BIRD_KILLER_MASTER = 0;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", BIRD_KILLER_MASTER);
		}
		else if (msg == "1200802") // Bulldozer Novice
		{
			BULLDOZER_JUNIOR = 0;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", BULLDOZER_JUNIOR);
		}
		else if (msg == "1200812") // Bulldozer Master
		{
			BULLDOZER_MASTER = 0;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", BULLDOZER_MASTER);
		}
		else if (msg == "1200822") // Bubble Punter Novice
		{
			BUBBLE_POPPER_JUNIOR = 0;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", BUBBLE_POPPER_JUNIOR);
		}
		else if (msg == "1200832") // Bubble Punter Master
		{
			BUBBLE_POPPER_MASTER = 0;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", BUBBLE_POPPER_MASTER);
		}
		else if (msg == "1200842") // Chain Reaction Novice
		{
			ENERGY_CHAIN_NOVICE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", ENERGY_CHAIN_NOVICE);
		}
		else if (msg == "1200852") // Chain Reaction Advance
		{
			ENERGY_CHAIN_ADVANCE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", ENERGY_CHAIN_ADVANCE);
		}
		else if (msg == "1200862") // Chain Reaction Expert
		{
			ENERGY_CHAIN_EXPERT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", ENERGY_CHAIN_EXPERT);
		}
		else if (msg == "1200872") // Chain Reaction Master
		{
			ENERGY_CHAIN_MASTER = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", ENERGY_CHAIN_MASTER);
		}
		else if (msg == "1200882") // Chain Reaction God
		{
			ENERGY_CHAIN_GOD = 0;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", ENERGY_CHAIN_GOD);
		}
		else if (msg == "1200892") // Meet Mr. Mackie
		{
			WORLD_1_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", WORLD_1_COMPLETE);
		}
		else if (msg == "1200902") // Meet Mr. Anton
		{
			WORLD_2_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", WORLD_2_COMPLETE);
		}
		else if (msg == "1200912") // Meet Mr. Biggums
		{
			WORLD_3_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", WORLD_3_COMPLETE);
		}
		else if (msg == "1200922") // Meet Mr. Takeda
		{
			WORLD_4_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", WORLD_4_COMPLETE);
		}
		else if (msg == "1200932") // Meet Mr. McKracken
		{
			WORLD_5_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", WORLD_5_COMPLETE);
		}
		else if (msg == "1200942") // Meet Mrs. Pegg Lani
		{
			WORLD_6_COMPLETE = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", WORLD_6_COMPLETE);
		}
		else if (msg == "1200952") // Tiny Comet Junior
		{
			WORLD_1_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", WORLD_1_PERFECT);
		}
		else if (msg == "1200962") // Highascenz
		{
			WORLD_2_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", WORLD_2_PERFECT);
		}
		else if (msg == "1200972") // Dare Drop
		{
			WORLD_3_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", WORLD_3_PERFECT);
		}
		else if (msg == "1200982") // Floating Electrification
		{
			WORLD_4_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", WORLD_4_PERFECT);
		}
		else if (msg == "1200992") // Evil Cosine Machine
		{
			WORLD_5_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", WORLD_5_PERFECT);
		}
		else if (msg == "1201002") // Edge of Destruction
		{
			WORLD_6_PERFECT = 0;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", WORLD_6_PERFECT);
		}											
	}

	/// <summary>
	/// Starts a login on the current platform. On Game Center it asks for authentication only when
	/// the player is not yet authenticated, and marks state CONNECTING; the result arrives through
	/// PlayerAuthenticated or PlayerFailedToAuthenticate. On OpenFeint it opens the dashboard. With
	/// platform NONE, or while DISABLED, it does nothing.
	/// </summary>
	public static void AuthenticatePlayer ()
	{
		if (state == DISABLED)
			return;
		
		// An already authenticated Game Center player fails both tests, so state is left
		// untouched.
		if (platform == GAME_CENTER && !GameCenterBinding.isPlayerAuthenticated ())
		{
			GameCenterBinding.authenticateLocalPlayer ();
			// CONNECTING is set after the request. PlayerLoggedOut keeps this value, so a logout
			// event during the attempt does not turn it into DISCONNECTED.
			state = CONNECTING;
		}
		else if (platform == OPEN_FEINT)
			openFeint.OpenDashboard();
	}
	
	/// <summary>
	/// Shows the Game Center leaderboard view, authenticating first when needed. It does nothing on
	/// OpenFeint, with platform NONE, or while DISABLED.
	/// </summary>
	public static void ShowLeaderboards ()
	{
		if (state == DISABLED)
			return;
		
		if (platform == GAME_CENTER && GameCenterBinding.isPlayerAuthenticated ())
		{
			// procedure to workaround Game Center bug that makes achievement non saveble if an dialog was being displayed
			FlushAchievements();
			// The Today time scope selects the leaderboard's daily view.
			GameCenterBinding.showLeaderboardWithTimeScope (GameCenterLeaderboardTimeScope.Today);			
		}
		else if (platform == GAME_CENTER && !GameCenterBinding.isPlayerAuthenticated ())
		{
			// Requests authentication and sets CONNECTING, then checks authentication again at
			// once. The leaderboard is shown in this call only if that check already succeeds;
			// otherwise another ShowLeaderboards call after PlayerAuthenticated is needed to show
			// it.
			GameCenterBinding.authenticateLocalPlayer ();
			state = CONNECTING;
			if (GameCenterBinding.isPlayerAuthenticated ())
			{
				// FlushAchievements runs before the view here for the same reason as in the first
				// branch.
				FlushAchievements();
				GameCenterBinding.showLeaderboardWithTimeScope (GameCenterLeaderboardTimeScope.Today);
			}
		}
	}
		
	/// <summary>
	/// Answers from the service, not from the state field. It can therefore return false while
	/// state reads CONNECTED, or true while state reads CONNECTING. It returns false while DISABLED
	/// and with platform NONE.
	/// </summary>
	public static bool IsPlayerAuthenticated ()
	{
		if (state == DISABLED)
			return false;
		
		if (platform == GAME_CENTER)
			return GameCenterBinding.isPlayerAuthenticated ();
		else if (platform == OPEN_FEINT)
			return openFeint.isUserLoggedIn ();
		else
			return false;
	}
	
	/// <summary>
	/// Resets achievement progress for a Game Center player who is currently authenticated. The
	/// service is asked to reset achievements, then every flag, counter and level array is zeroed
	/// in memory. On OpenFeint, or when no player is logged in, nothing changes. PlayerPrefs keys
	/// are not written, so the next PlayerAuthenticated or PlayerLoggedIn reads the old stored
	/// values back, and FlushAchievements resends any stored flag at 1.
	/// </summary>
	public static void ClearSocialGamingData ()
	{
		if (state == DISABLED)
			return;
		
		bool playerLoggedIn = false;
		if (platform == OPEN_FEINT && openFeint.isUserLoggedIn ())
			playerLoggedIn = true;
		else if (platform == GAME_CENTER && GameCenterBinding.isPlayerAuthenticated ())
			playerLoggedIn = true;
		
		if (playerLoggedIn && platform == GAME_CENTER)
		{
			GameCenterBinding.resetAchievements ();			
			
			ENERGY_EATER_NOVICE = 0;
			ENERGY_EATER_ADVANCE = 0;
			ENERGY_EATER_EXPERT = 0;
			ENERGY_EATER_MASTER = 0;
			ENERGY_EATER_GOD = 0;
			BIRD_KILLER_JUNIOR = 0;
			BIRD_KILLER_MASTER = 0;
			BULLDOZER_JUNIOR = 0;
			BULLDOZER_MASTER = 0;
			BUBBLE_POPPER_JUNIOR = 0;
			BUBBLE_POPPER_MASTER = 0;
			ENERGY_CHAIN_NOVICE = 0;
			ENERGY_CHAIN_ADVANCE = 0;
			ENERGY_CHAIN_EXPERT = 0;
			ENERGY_CHAIN_MASTER = 0;
			ENERGY_CHAIN_GOD = 0;
			WORLD_1_COMPLETE = 0;
			WORLD_2_COMPLETE = 0;
			WORLD_3_COMPLETE = 0;
			WORLD_4_COMPLETE = 0;
			WORLD_5_COMPLETE = 0;
			WORLD_6_COMPLETE = 0;
			WORLD_1_PERFECT = 0;
			WORLD_2_PERFECT = 0;
			WORLD_3_PERFECT = 0;
			WORLD_4_PERFECT = 0;
			WORLD_5_PERFECT = 0;
			WORLD_6_PERFECT = 0;
			totalEnergy = 0;
			totalKills = 0;
			totalDestruction = 0;
			totalBubbles = 0;
			// Fresh zeroed arrays replace the old ones. Code holding a reference to the old arrays
			// keeps seeing their old values.
			finishedLevels = new int[StageHandler.STAGES_COUNT];		
			completedLevels = new int[StageHandler.STAGES_COUNT];	
		}		
	}
	
	/// <summary>
	/// Counts flags above 0, so locally unlocked (1) and confirmed (2) flags count alike. The
	/// result ranges from 0 to 28 (ACHIEVEMENTS_COUNT), and it is 0 while DISABLED whatever the
	/// flags hold.
	/// </summary>
	public static int GetUnlockedAchievementsCount ()
	{
		if (state == DISABLED)
			return 0;
		
		// Example: the three lowest ENERGY_EATER flags at 2 and WORLD_1_COMPLETE at 1 give 4.
		int totalOfAchievements = 0;
		if (ENERGY_EATER_NOVICE > 0)
			totalOfAchievements++;
		if (ENERGY_EATER_ADVANCE > 0)
			totalOfAchievements++;
		if (ENERGY_EATER_EXPERT > 0)
			totalOfAchievements++;
		if (ENERGY_EATER_MASTER > 0)
			totalOfAchievements++;
		if (ENERGY_EATER_GOD > 0)
			totalOfAchievements++;
		if (BIRD_KILLER_JUNIOR > 0)
			totalOfAchievements++;
		if (BIRD_KILLER_MASTER > 0)
			totalOfAchievements++;
		if (BULLDOZER_JUNIOR > 0)
			totalOfAchievements++;
		if (BULLDOZER_MASTER > 0)
			totalOfAchievements++;
		if (BUBBLE_POPPER_JUNIOR > 0)
			totalOfAchievements++;
		if (BUBBLE_POPPER_MASTER > 0)
			totalOfAchievements++;
		if (ENERGY_CHAIN_NOVICE > 0)
			totalOfAchievements++;
		if (ENERGY_CHAIN_ADVANCE > 0)
			totalOfAchievements++;
		if (ENERGY_CHAIN_EXPERT > 0)
			totalOfAchievements++;
		if (ENERGY_CHAIN_MASTER > 0)
			totalOfAchievements++;
		if (ENERGY_CHAIN_GOD > 0)
			totalOfAchievements++;
		if (WORLD_1_COMPLETE > 0)
			totalOfAchievements++;
		if (WORLD_2_COMPLETE > 0)
			totalOfAchievements++;
		if (WORLD_3_COMPLETE > 0)
			totalOfAchievements++;
		if (WORLD_4_COMPLETE > 0)
			totalOfAchievements++;
		if (WORLD_5_COMPLETE > 0)
			totalOfAchievements++;
		if (WORLD_6_COMPLETE > 0)
			totalOfAchievements++;		
		if (WORLD_1_PERFECT > 0)
			totalOfAchievements++;
		if (WORLD_2_PERFECT > 0)
			totalOfAchievements++;
		if (WORLD_3_PERFECT > 0)
			totalOfAchievements++;
		if (WORLD_4_PERFECT > 0)
			totalOfAchievements++;
		if (WORLD_5_PERFECT > 0)
			totalOfAchievements++;
		if (WORLD_6_PERFECT > 0)
			totalOfAchievements++;		
		
		return totalOfAchievements;
	}
		
	/// <summary>
	/// Sends a level's score to the current platform's leaderboard when the player is logged in.
	/// level runs from 1 to 18; other values match no case and send nothing. When the player is not
	/// logged in, or state is DISABLED, the score is dropped here without being stored.
	/// </summary>
	public static void PostScore (int score, int level)
	{
		if (state == DISABLED)
			return;
		
		if (platform == GAME_CENTER && GameCenterBinding.isPlayerAuthenticated ())
		{
			// Game Center leaderboard ids are "stage" plus the two-digit level; e.g. level 9 posts
			// to "stage09".
			switch (level)
			{
				case 1:
					// The pending field is set before reportScore, so it is in place when
					// ReportScoreFinished clears it or ReportScoreFailed saves it. Posting the
					// same level again overwrites any earlier pending value.
					level01_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage01");
					break;
				case 2:
					level02_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage02");
					break;
				case 3:
					level03_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage03");
					break;
				case 4:
					level04_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage04");
					break;
				case 5:
					level05_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage05");
					break;
				case 6:
					level06_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage06");
					break;
				case 7:
					level07_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage07");
					break;
				case 8:
					level08_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage08");
					break;
				case 9:
					level09_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage09");
					break;
				case 10:
					level10_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage10");
					break;
				case 11:
					level11_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage11");
					break;
				case 12:
					level12_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage12");
					break;
				case 13:
					level13_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage13");
					break;
				case 14:
					level14_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage14");
					break;
				case 15:
					level15_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage15");
					break;
				case 16:
					level16_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage16");
					break;
				case 17:
					level17_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage17");
					break;
				case 18:
					level18_scoreToPost = score;
					GameCenterBinding.reportScore (score, "stage18");
					break;
			}			
		}
		else if (platform == OPEN_FEINT && openFeint.isUserLoggedIn ())
		{
			// OpenFeint posts use numeric leaderboard ids and set no scoreToPost field, so the
			// Game Center save-and-resend handling does not cover them.
			switch (level)
			{
				case 1:
					openFeint.SubmitScore ("887417", score);
					break;
				case 2:
					openFeint.SubmitScore ("887427", score);
					break;
				case 3:
					openFeint.SubmitScore ("887437", score);
					break;
				case 4:
					openFeint.SubmitScore ("887447", score);
					break;				
				case 5:
					openFeint.SubmitScore ("887457", score);
					break;
				case 6:
					openFeint.SubmitScore ("887467", score);
					break;
				case 7:
					openFeint.SubmitScore ("887477", score);
					break;
				case 8:
					openFeint.SubmitScore ("887487", score);
					break;
				case 9:
					openFeint.SubmitScore ("887497", score);
					break;	
				case 10:
					openFeint.SubmitScore ("887507", score);
					break;
				case 11:
					openFeint.SubmitScore ("887517", score);
					break;
				case 12:
					openFeint.SubmitScore ("887527", score);
					break;
				case 13:
					openFeint.SubmitScore ("887537", score);
					break;
				case 14:
					openFeint.SubmitScore ("887547", score);
					break;				
				case 15:
					openFeint.SubmitScore ("887557", score);
					break;
				case 16:
					openFeint.SubmitScore ("887567", score);
					break;
				case 17:
					openFeint.SubmitScore ("887577", score);
					break;
				case 18:
					openFeint.SubmitScore ("887597", score);
					break;			
			}			
		}
	}
	
	/// <summary>
	/// Records that a level was finished and, with exactly three stars, completed, both in memory
	/// and in PlayerPrefs. It then checks all six worlds: a world whose three levels are all
	/// finished gets its complete flag, and one whose three levels are all completed gets its
	/// perfect flag. Each newly set flag is stored, reported to the current platform and raised in
	/// LoopHandler.achievementsUnlocked.
	/// </summary>
	public static void UpdateLevelProgression (int level, int stars)
	{
		if (state == DISABLED)
			return;
		
		// level runs from 1 to 18 and maps to index level-1; any other value updates no level, but
		// the world checks below still run. Example: level 8 with 2 stars sets finishedLevels[7]
		// only, and world 3 becomes complete only if levels 7 and 9 are already finished.
		switch (level)
		{
			case 1:
				PlayerPrefs.SetInt (playerIdentifier + "level_1_finished", 1);
				finishedLevels[0] = 1; 
				// Only exactly 3 stars marks a level completed. Any other count leaves
				// completedLevels as it was, and an earlier 1 is never cleared here.
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_1_completed", 1);			
					completedLevels[0] = 1;
				}
				break;
			case 2:
				PlayerPrefs.SetInt (playerIdentifier + "level_2_finished", 1);
				finishedLevels[1] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_2_completed", 1);			
					completedLevels[1] = 1;
				}
				break;
			case 3:
				PlayerPrefs.SetInt (playerIdentifier + "level_3_finished", 1);
				finishedLevels[2] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_3_completed", 1);			
					completedLevels[2] = 1;
				}				
				break;
			case 4:
				PlayerPrefs.SetInt (playerIdentifier + "level_4_finished", 1);
				finishedLevels[3] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_4_completed", 1);			
					completedLevels[3] = 1;
				}				
				break;
			case 5:
				PlayerPrefs.SetInt (playerIdentifier + "level_5_finished", 1);
				finishedLevels[4] = 1;	
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_5_completed", 1);			
					completedLevels[4] = 1;
				}				
				break;
			case 6:
				PlayerPrefs.SetInt (playerIdentifier + "level_6_finished", 1);
				finishedLevels[5] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_6_completed", 1);			
					completedLevels[5] = 1;
				}				
				break;	
			case 7:
				PlayerPrefs.SetInt (playerIdentifier + "level_7_finished", 1);
				finishedLevels[6] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_7_completed", 1);			
					completedLevels[6] = 1;
				}				
				break;
			case 8:
				PlayerPrefs.SetInt (playerIdentifier + "level_8_finished", 1);
				finishedLevels[7] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_8_completed", 1);			
					completedLevels[7] = 1;
				}				
				break;
			case 9:
				PlayerPrefs.SetInt (playerIdentifier + "level_9_finished", 1);
				finishedLevels[8] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_9_completed", 1);			
					completedLevels[8] = 1;
				}				
				break;	
			case 10:
				PlayerPrefs.SetInt (playerIdentifier + "level_10_finished", 1);
				finishedLevels[9] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_10_completed", 1);			
					completedLevels[9] = 1;
				}				
				break;
			case 11:
				PlayerPrefs.SetInt (playerIdentifier + "level_11_finished", 1);
				finishedLevels[10] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_11_completed", 1);			
					completedLevels[10] = 1;
				}				
				break;
			case 12:
				PlayerPrefs.SetInt (playerIdentifier + "level_12_finished", 1);
				finishedLevels[11] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_12_completed", 1);			
					completedLevels[11] = 1;
				}				
				break;
			case 13:
				PlayerPrefs.SetInt (playerIdentifier + "level_13_finished", 1);
				finishedLevels[12] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_13_completed", 1);			
					completedLevels[12] = 1;
				}				
				break;	
			case 14:
				PlayerPrefs.SetInt (playerIdentifier + "level_14_finished", 1);
				finishedLevels[13] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_14_completed", 1);			
					completedLevels[13] = 1;
				}				
				break;
			case 15:
				PlayerPrefs.SetInt (playerIdentifier + "level_15_finished", 1);
				finishedLevels[14] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_15_completed", 1);			
					completedLevels[14] = 1;
				}				
				break;
			case 16:
				PlayerPrefs.SetInt (playerIdentifier + "level_16_finished", 1);
				finishedLevels[15] = 1;
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_16_completed", 1);			
					completedLevels[15] = 1;
				}				
				break;	
			case 17:
				PlayerPrefs.SetInt (playerIdentifier + "level_17_finished", 1);
				finishedLevels[16] = 1;	
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_17_completed", 1);			
					completedLevels[16] = 1;
				}								
				break;
			case 18:
				PlayerPrefs.SetInt (playerIdentifier + "level_18_finished", 1);
				finishedLevels[17] = 1;					
				if (stars == 3)
				{
					PlayerPrefs.SetInt (playerIdentifier + "level_18_completed", 1);			
					completedLevels[17] = 1;
				}								
				break;				
		}	
		
		// check to see if the player has unlocked a world achievement
		if (finishedLevels[0] == 1 && finishedLevels[1] == 1 && finishedLevels[2] == 1 && WORLD_1_COMPLETE == 0)
		{
			// Entered only when world 1's three levels are finished and the flag is still 0;
			// setting it to 1 first stops later calls from reporting it again. The checks scan
			// every world on each call, not just the world of this level. A flag put back to 0 by
			// AchievementsLoaded or AchievementsLockedList is therefore unlocked again on the next
			// call.
			WORLD_1_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_complete", 1);
			// Game Center receives the id at 100 percent, and its confirmation later raises the
			// flag to 2 through ReportAchievementFinished. Until that confirmation arrives, the
			// flag stays 1 and FlushAchievements resends it.
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_1_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200892);
			// Slots 16 to 21 of LoopHandler.achievementsUnlocked belong to the six world-complete
			// achievements, in world order.
			LoopHandler.achievementsUnlocked[16] = true;
		}
		if (finishedLevels[3] == 1 && finishedLevels[4] == 1 && finishedLevels[5] == 1 && WORLD_2_COMPLETE == 0)
		{
			// World 2 covers levels 4 to 6, i.e. indices 3 to 5; worlds 3 to 6 continue in steps
			// of three.
			WORLD_2_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_complete", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_2_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200902);
			LoopHandler.achievementsUnlocked[17] = true;
		}
		if (finishedLevels[6] == 1 && finishedLevels[7] == 1 && finishedLevels[8] == 1 && WORLD_3_COMPLETE == 0)
		{
			WORLD_3_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_complete", 1);	
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_3_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200912);
			LoopHandler.achievementsUnlocked[18] = true;
		}
		if (finishedLevels[9] == 1 && finishedLevels[10] == 1 && finishedLevels[11] == 1 && WORLD_4_COMPLETE == 0)
		{
			WORLD_4_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_complete", 1);	
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_4_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200922);
			LoopHandler.achievementsUnlocked[19] = true;
		}
		if (finishedLevels[12] == 1 && finishedLevels[13] == 1 && finishedLevels[14] == 1 && WORLD_5_COMPLETE == 0)
		{
			WORLD_5_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_complete", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_5_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200932);
			LoopHandler.achievementsUnlocked[20] = true;
		}
		if (finishedLevels[15] == 1 && finishedLevels[16] == 1 && finishedLevels[17] == 1 && WORLD_6_COMPLETE == 0)
		{
			WORLD_6_COMPLETE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_complete", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_6_complete", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200942);
			LoopHandler.achievementsUnlocked[21] = true;
		}
		
		// check to see if the player has unlocked a perfect achievement
		if (completedLevels[0] == 1 && completedLevels[1] == 1 && completedLevels[2] == 1 && WORLD_1_PERFECT == 0)
		{
			// The perfect checks repeat the grouping on completedLevels; world 1 perfect needs
			// three-star results on levels 1, 2 and 3.
			WORLD_1_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_1_perfect", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_1_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200952);
			// Slots 22 to 27 belong to the six perfect achievements, in world order.
			LoopHandler.achievementsUnlocked[22] = true;
		}
		if (completedLevels[3] == 1 && completedLevels[4] == 1 && completedLevels[5] == 1 && WORLD_2_PERFECT == 0)
		{
			WORLD_2_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_2_perfect", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_2_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200962);
			LoopHandler.achievementsUnlocked[23] = true;
		}
		if (completedLevels[6] == 1 && completedLevels[7] == 1 && completedLevels[8] == 1 && WORLD_3_PERFECT == 0)
		{
			WORLD_3_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_3_perfect", 1);	
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_3_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200972);
			LoopHandler.achievementsUnlocked[24] = true;
		}
		if (completedLevels[9] == 1 && completedLevels[10] == 1 && completedLevels[11] == 1 && WORLD_4_PERFECT == 0)
		{
			WORLD_4_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_4_perfect", 1);	
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_4_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200982);
			LoopHandler.achievementsUnlocked[25] = true;
		}
		if (completedLevels[12] == 1 && completedLevels[13] == 1 && completedLevels[14] == 1 && WORLD_5_PERFECT == 0)
		{
			WORLD_5_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_5_perfect", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_5_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200992);
			LoopHandler.achievementsUnlocked[26] = true;
		}
		if (completedLevels[15] == 1 && completedLevels[16] == 1 && completedLevels[17] == 1 && WORLD_6_PERFECT == 0)
		{
			// This last group, levels 16 to 18 at indices 15 to 17, is why the arrays need at
			// least 18 entries.
			WORLD_6_PERFECT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "world_6_perfect", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("world_6_perfect", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1201002);
			LoopHandler.achievementsUnlocked[27] = true;
		}			
	}
	
	/// <summary>
	/// Writes the four lifetime counters to PlayerPrefs under the current player's prefix. Flags
	/// and level progress are stored where they change, so this is the only place these counters
	/// are saved. A later login reload replaces any increments not saved here with the stored
	/// values.
	/// </summary>
	public static void UpdateAchievementsData ()
	{
		if (state == DISABLED)
			return;
		
		// update state of achievements on device
		PlayerPrefs.SetInt (playerIdentifier + "totalKills", totalKills);
		PlayerPrefs.SetInt (playerIdentifier + "totalDestruction", totalDestruction);	
		PlayerPrefs.SetInt (playerIdentifier + "totalEnergy", totalEnergy);
		PlayerPrefs.SetInt (playerIdentifier + "totalBubbles", totalBubbles);
	}
	
	/// <summary>
	/// Unlocks the counter-based achievements whose thresholds are now met. Each check needs its
	/// flag at 0, so a flag of 1 or 2 is never reported twice from here. A check that is met sets
	/// the flag to 1, stores it, reports it to the current platform and raises its
	/// LoopHandler.achievementsUnlocked slot. Several tiers can unlock in one call.
	/// </summary>
	public static void UpdateSocialGaming ()
	{
		if (state == DISABLED)
			return;
		
		// Energy Eater Novice
		if (ENERGY_EATER_NOVICE == 0 && totalEnergy >= 500)
		{
			// Example: totalEnergy of 3500 unlocks novice, advance and expert in one call, since
			// 3500 is at least 500, 1200 and 3000 but below 6000.
			ENERGY_EATER_NOVICE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_novice", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_eater_novice", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1199192);
			// Slots 0 to 4 belong to the five energy tiers, in threshold order.
			LoopHandler.achievementsUnlocked[0] = true;
		}
		// Energy Eater Advance
		if (ENERGY_EATER_ADVANCE == 0 && totalEnergy >= 1200)
		{
			ENERGY_EATER_ADVANCE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_advance", 1);
			if (platform == GAME_CENTER)
			 	GameCenterBinding.reportAchievement ("energy_eater_advance", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1199202);
			LoopHandler.achievementsUnlocked[1] = true;
		}
		// Energy Eater Expert
		if (ENERGY_EATER_EXPERT == 0 && totalEnergy >= 3000)
		{
			ENERGY_EATER_EXPERT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_expert", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_eater_expert", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1199212);
			LoopHandler.achievementsUnlocked[2] = true;
		}
		// Energy Eater Master
		if (ENERGY_EATER_MASTER == 0 && totalEnergy >= 6000)
		{
			ENERGY_EATER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_master", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_eater_master", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1199222);
			LoopHandler.achievementsUnlocked[3] = true;
		}
		// Energy Eater God
		if (ENERGY_EATER_GOD == 0 && totalEnergy >= 11000)
		{
			ENERGY_EATER_GOD = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_eater_god", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_eater_god", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1199232);
			LoopHandler.achievementsUnlocked[4] = true;
		}
		// Bird Killer Novice
		if (BIRD_KILLER_JUNIOR == 0 && totalKills >= 100)
		{
			// The bird tiers use slots 5 and 6.
			BIRD_KILLER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_junior", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("birds_killer_junior", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200742);
			LoopHandler.achievementsUnlocked[5] = true;
		}
		// Bird Killer Master
		if (BIRD_KILLER_MASTER == 0 && totalKills >= 300)
		{
			BIRD_KILLER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "birds_killer_master", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("birds_killer_master", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200772);
			LoopHandler.achievementsUnlocked[6] = true;
		}
		// Bulldozer Novice
		if (BULLDOZER_JUNIOR == 0 && totalDestruction >= 500)
		{
			// The bulldozer tiers write slots 9 and 10, while the bubble tiers checked after them
			// write 7 and 8.
			BULLDOZER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_junior", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("bulldozer_junior", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200802);
			LoopHandler.achievementsUnlocked[9] = true;
		}
		// Bulldozer Master
		if (BULLDOZER_MASTER == 0 && totalDestruction >= 2000)
		{
			BULLDOZER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bulldozer_master", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("bulldozer_master", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200812);
			LoopHandler.achievementsUnlocked[10] = true;
		}	
		// Bubble Punter Novice
		if (BUBBLE_POPPER_JUNIOR == 0 && totalBubbles >= 150)
		{
			BUBBLE_POPPER_JUNIOR = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_junior", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("bubbles_popper_junior", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200822);
			LoopHandler.achievementsUnlocked[7] = true;
		}
		// Bubble Punter Master
		if (BUBBLE_POPPER_MASTER == 0 && totalBubbles >= 350)
		{
			BUBBLE_POPPER_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "bubbles_popper_master", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("bubbles_popper_master", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200832);
			LoopHandler.achievementsUnlocked[8] = true;
		}	
		// Chain Reaction Novice
		if (ENERGY_CHAIN_NOVICE == 0 && ScoreHandler.currentHit >= 50)
		{
			// currentHit is read as it stands now. With 95, the novice and advance tiers unlock
			// together, and a later drop in currentHit does not relock them.
			ENERGY_CHAIN_NOVICE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_novice", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_chain_novice", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200842);
			// The chain tiers use slots 11 to 15.
			LoopHandler.achievementsUnlocked[11] = true;
		}
		// Chain Reaction Advance
		if (ENERGY_CHAIN_ADVANCE == 0 && ScoreHandler.currentHit >= 90)
		{
			ENERGY_CHAIN_ADVANCE = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_advance", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_chain_advance", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200852);
			LoopHandler.achievementsUnlocked[12] = true;
		}
		// Chain Reaction Expert
		if (ENERGY_CHAIN_EXPERT == 0 && ScoreHandler.currentHit >= 130)
		{
			ENERGY_CHAIN_EXPERT = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_expert", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_chain_expert", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200862);
			LoopHandler.achievementsUnlocked[13] = true;
		}
		// Chain Reaction Master
		if (ENERGY_CHAIN_MASTER == 0 && ScoreHandler.currentHit >= 150)
		{
			ENERGY_CHAIN_MASTER = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_master", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_chain_master", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200872);
			LoopHandler.achievementsUnlocked[14] = true;
		}
		// Chain Reaction God
		if (ENERGY_CHAIN_GOD == 0 && ScoreHandler.currentHit >= 160)
		{
			// The top chain tier at 160 is the last check; no world or level achievement is
			// examined in this method.
			ENERGY_CHAIN_GOD = 1;
			PlayerPrefs.SetInt (playerIdentifier + "energy_chain_god", 1);
			if (platform == GAME_CENTER)
				GameCenterBinding.reportAchievement ("energy_chain_god", 100);
			else if (platform == OPEN_FEINT)
				openFeint.UnlockAchievement (1200882);
			LoopHandler.achievementsUnlocked[15] = true;
		}
	}
	
	/// <summary>
	/// Resends to Game Center, at 100 percent, every achievement whose flag is exactly 1, meaning
	/// unlocked locally but not yet confirmed. Flags at 0 or 2 are skipped, and nothing happens on
	/// OpenFeint, with platform NONE, or while DISABLED. PlayerAuthenticated calls it after loading
	/// flags, and ShowLeaderboards calls it before showing the leaderboard. A confirmation through
	/// ReportAchievementFinished moves a flag to 2, so later flushes skip it.
	/// </summary>
	static void FlushAchievements ()
	{
		if (state == DISABLED)
			return;
		
		// Only the Game Center platform is handled here; in the code shown, an OpenFeint unlock is
		// sent once, at the moment its flag is first set.
		if (platform == GAME_CENTER)
		{
			// Energy Eater Novice
			if (ENERGY_EATER_NOVICE == 1)
			 	GameCenterBinding.reportAchievement ("energy_eater_novice", 100);
			// Energy Eater Advance
			if (ENERGY_EATER_ADVANCE == 1)
			 	GameCenterBinding.reportAchievement ("energy_eater_advance", 100);
			// Energy Eater Expert
			if (ENERGY_EATER_EXPERT == 1)
				GameCenterBinding.reportAchievement ("energy_eater_expert", 100);
			// Energy Eater Master
			if (ENERGY_EATER_MASTER == 1)
				GameCenterBinding.reportAchievement ("energy_eater_master", 100);
			// Energy Eater God
			if (ENERGY_EATER_GOD == 1)
				GameCenterBinding.reportAchievement ("energy_eater_god", 100);
			// Bird Killer Novice
			if (BIRD_KILLER_JUNIOR == 1)
				GameCenterBinding.reportAchievement ("birds_killer_junior", 100);
			// Bird Killer Master
			if (BIRD_KILLER_MASTER == 1)
				GameCenterBinding.reportAchievement ("birds_killer_master", 100);
			// Bubble Punter Novice
			if (BUBBLE_POPPER_JUNIOR == 1)
				GameCenterBinding.reportAchievement ("bubbles_popper_junior", 100);
			// Bubble Punter Master
			if (BUBBLE_POPPER_MASTER == 1)
				GameCenterBinding.reportAchievement ("bubbles_popper_master", 100);
			// Bulldozer Novice
			if (BULLDOZER_JUNIOR == 1)
				GameCenterBinding.reportAchievement ("bulldozer_junior", 100);
			// Bulldozer Master
			if (BULLDOZER_MASTER == 1)
				GameCenterBinding.reportAchievement ("bulldozer_master", 100);
			// Chain Reaction Novice
			if (ENERGY_CHAIN_NOVICE == 1)
				GameCenterBinding.reportAchievement ("energy_chain_novice", 100);
			// Chain Reaction Advance
			if (ENERGY_CHAIN_ADVANCE == 1)
				GameCenterBinding.reportAchievement ("energy_chain_advance", 100);
			// Chain Reaction Expert
			if (ENERGY_CHAIN_EXPERT == 1)
				GameCenterBinding.reportAchievement ("energy_chain_expert", 100);
			// Chain Reaction Master
			if (ENERGY_CHAIN_MASTER == 1)
				GameCenterBinding.reportAchievement ("energy_chain_master", 100);
			// Chain Reaction God
			if (ENERGY_CHAIN_GOD == 1)
				GameCenterBinding.reportAchievement ("energy_chain_god", 100);
			// Meet Mr. Mackie
			if (WORLD_1_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_1_complete", 100);
			// Meet Mr. Anton
			if (WORLD_2_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_2_complete", 100);
			// Meet Mr. Biggums
			if (WORLD_3_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_3_complete", 100);
			// Meet Mr. Takeda
			if (WORLD_4_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_4_complete", 100);
			// Meet Mr. McKracken
			if (WORLD_5_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_5_complete", 100);
			// Meet Mrs. Pegg Lani
			if (WORLD_6_COMPLETE == 1)
				GameCenterBinding.reportAchievement ("world_6_complete", 100);
			// Tiny Comet Junior
			if (WORLD_1_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_1_perfect", 100);
			// Highascenz
			if (WORLD_2_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_2_perfect", 100);
			// Dare Drop
			if (WORLD_3_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_3_perfect", 100);
			// Floating Electrification
			if (WORLD_4_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_4_perfect", 100);
			// Evil Cosine Machine
			if (WORLD_5_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_5_perfect", 100);
			// Edge of Destruction
			if (WORLD_6_PERFECT == 1)
				GameCenterBinding.reportAchievement ("world_6_perfect", 100);	
		}
	}
}
