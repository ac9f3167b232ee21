/*
 * Animates the in-game overlay for pause, game over and stage clear with two per-frame, two-phase
 * routines that slide buttons and a frame relative to the camera while fading a black background.
 * Each routine returns true only on the frame it finishes. Both share subMenuState: NONE means the
 * next call does setup, SHOW_SUBMENU or HIDE_SUBMENU means that animation is under way, and each
 * sets it back to NONE when done. Showing offsets elements from the base positions that hiding
 * restores at its end, so the two are meant to alternate. The last frame of showing fills in the
 * stats text, adds the bonus score and reports to SocialGaming when connected. On stage clear it
 * also saves unlock, star and best-time records to PlayerPrefs.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Returns false with no effect unless one of the three need flags is set. The first call does
	/// the setup and sets SHOW_SUBMENU. Later calls advance the slide-in and fade by
	/// Time.deltaTime. The call where the background alpha reaches 0.6 finalizes everything, resets
	/// subMenuState to NONE and returns true. While subMenuState is HIDE_SUBMENU it returns false
	/// and moves nothing.
	/// </summary>
	private bool ShowInGameSubMenu()
	{
		if (!needPauseState &&
		    !needGameOverState &&
		    !needStageClearState) {
			return false;
		}
		float deltaTime = Time.deltaTime;
		Vector3 camPosition = camTransform.position;
		Vector3 pos;
		if (subMenuState == NONE) {
			bgBlackRenderer.enabled = true;
			buttonMenuRenderer.enabled = true;
			buttonMenuCollider.enabled = true;
			if (needPauseState) {
				buttonResumeRenderer.enabled = true;
				buttonResumeCollider.enabled = true;
			}
			buttonRetryRenderer.enabled = true;
			buttonRetryCollider.enabled = true;
			if (needStageClearState && isNextStageAvailable) {
				buttonNextStageRenderer.enabled = true;
				buttonNextStageCollider.enabled = true;
			}
			frameInGameRenderer.enabled = true;
			frameInGameCollider.enabled = true;
			// Pause, and stage clear with a next stage, use the default x of every shown button.
			// The two-button layouts shift menu and retry by +0.7 on x.
			if (needPauseState) {
				pos = buttonMenuTransform.position;
				pos.x = buttonMenuDefaultPos.x;
				buttonMenuTransform.position = pos;
				pos = buttonResumeTransform.position;
				pos.x = buttonResumeDefaultPos.x;
				buttonResumeTransform.position = pos;
				pos = buttonRetryTransform.position;
				pos.x = buttonRetryDefaultPos.x;
				buttonRetryTransform.position = pos;
			}
			else if (needGameOverState) {
				pos = buttonMenuTransform.position;
				pos.x = buttonMenuDefaultPos.x + 0.7f;
				buttonMenuTransform.position = pos;
				pos = buttonRetryTransform.position;
				pos.x = buttonRetryDefaultPos.x + 0.7f;
				buttonRetryTransform.position = pos;
			}
			else if (needStageClearState) {
				if (isNextStageAvailable) {
					pos = buttonMenuTransform.position;
					pos.x = buttonMenuDefaultPos.x;
					buttonMenuTransform.position = pos;
					pos = buttonRetryTransform.position;
					pos.x = buttonRetryDefaultPos.x;
					buttonRetryTransform.position = pos;
					pos = buttonNextStageTransform.position;
					pos.x = buttonNextStageDefaultPos.x;
					buttonNextStageTransform.position = pos;
				}
				else {
					pos = buttonMenuTransform.position;
					pos.x = buttonMenuDefaultPos.x + 0.7f;
					buttonMenuTransform.position = pos;
					pos = buttonRetryTransform.position;
					pos.x = buttonRetryDefaultPos.x + 0.7f;
					buttonRetryTransform.position = pos;
				}
			}
			// The camera's x and y are added onto current positions rather than assigned. This
			// relies on the base positions HideInGameSubMenu restores: frame x 0, stars x -1, 0
			// and 1, and y 0 and 0.35. Running setup again without a finished hide would add the
			// offset twice.
			pos = buttonMenuTransform.position;
			pos.x += camPosition.x;
			buttonMenuTransform.position = pos;
			if (needPauseState) {
				pos = buttonResumeTransform.position;
				pos.x += camPosition.x;
				buttonResumeTransform.position = pos;
			}
			pos = buttonRetryTransform.position;
			pos.x += camPosition.x;
			buttonRetryTransform.position = pos;
			if (needStageClearState && isNextStageAvailable) {
				pos = buttonNextStageTransform.position;
				pos.x += camPosition.x;
				buttonNextStageTransform.position = pos;
			}
			pos = frameInGameTransform.position;
			pos.x += camPosition.x;
			frameInGameTransform.position = pos;
			pos = eStar1InGameTransform.position;
			pos.x += camPosition.x;
			eStar1InGameTransform.position = pos;
			pos = eStar2InGameTransform.position;
			pos.x += camPosition.x;
			eStar2InGameTransform.position = pos;
			pos = eStar3InGameTransform.position;
			pos.x += camPosition.x;
			eStar3InGameTransform.position = pos;
			// Each element starts 10 units below its resting height. For example, a button with
			// default y -2 and the camera at y 5 starts at -2 + 5 - 10 = -7 and slides toward a
			// target of 3.
			pos = buttonMenuTransform.position;
			pos.y += camPosition.y - 10;
			buttonMenuTransform.position = pos;
			if (needPauseState) {
				pos = buttonResumeTransform.position;
				pos.y += camPosition.y - 10;
				buttonResumeTransform.position = pos;
			}
			pos = buttonRetryTransform.position;
			pos.y += camPosition.y - 10;
			buttonRetryTransform.position = pos;
			if (needStageClearState && isNextStageAvailable) {
				pos = buttonNextStageTransform.position;
				pos.y += camPosition.y - 10;
				buttonNextStageTransform.position = pos;
			}
			pos = frameInGameTransform.position;
			pos.y += camPosition.y - 10;
			frameInGameTransform.position = pos;
			pos = eStar1InGameTransform.position;
			pos.y += camPosition.y - 10;
			eStar1InGameTransform.position = pos;
			pos = eStar2InGameTransform.position;
			pos.y += camPosition.y - 10;
			eStar2InGameTransform.position = pos;
			pos = eStar3InGameTransform.position;
			pos.y += camPosition.y - 10;
			eStar3InGameTransform.position = pos;
			// Only counts 1 to 3 fill stars. Any other count leaves the textures as they are,
			// which HideInGameSubMenu sets back to empty.
			if (ScoreHandler.numStars == 1) {
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
			}
			else if (ScoreHandler.numStars == 2) {
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
				eStar2InGameRenderer.material.mainTexture = fillStarTexture;
			}
			else if (ScoreHandler.numStars == 3) {
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
				eStar2InGameRenderer.material.mainTexture = fillStarTexture;
				eStar3InGameRenderer.material.mainTexture = fillStarTexture;
			}
			subMenuState = SHOW_SUBMENU;
		}
		else {
			if (subMenuState != SHOW_SUBMENU) {
				return false;
			}
			// The step is computed once from the menu button's distance to targetY and reused for
			// the other buttons and the frame, which gives an ease-out. At 10 units away and
			// deltaTime 0.016, everything moves 0.016 * 8 * 10 = 1.28 this frame. An element at or
			// above its target is snapped to it instead of moved.
			float targetY = camPosition.y + buttonMenuDefaultPos.y;
			float step = deltaTime * 8 * (-buttonMenuTransform.position.y + targetY);
			pos = buttonMenuTransform.position;
			if (!(pos.y < targetY)) {
				pos.y = targetY;
			}
			else {
				pos.y += step;
			}
			buttonMenuTransform.position = pos;
			if (needPauseState) {
				pos = buttonResumeTransform.position;
				if (!(pos.y < targetY)) {
					pos.y = targetY;
				}
				else {
					pos.y += step;
				}
				buttonResumeTransform.position = pos;
			}
			pos = buttonRetryTransform.position;
			if (!(pos.y < targetY)) {
				pos.y = targetY;
			}
			else {
				pos.y += step;
			}
			buttonRetryTransform.position = pos;
			if (needStageClearState && isNextStageAvailable) {
				pos = buttonNextStageTransform.position;
				if (!(pos.y < targetY)) {
					pos.y = targetY;
				}
				else {
					pos.y += step;
				}
				buttonNextStageTransform.position = pos;
			}
			// The frame rests at the camera's y rather than at targetY, but it still moves by the
			// menu button's step.
			pos = frameInGameTransform.position;
			if (!(pos.y < camPosition.y)) {
				pos.y = camPosition.y;
			}
			else {
				pos.y += step;
			}
			frameInGameTransform.position = pos;
			// Alpha rises 0.8 per second, so from 0 it reaches 0.6 in 0.75 s. The fade, not the
			// sliding, decides when the animation ends. The snaps below place any element still
			// short of its target. The stars do not slide and jump to camera y + 0.35 on that
			// frame.
			Color color = bgBlackRenderer.material.color;
			color.a += deltaTime * 0.8f;
			bgBlackRenderer.material.color = color;
			if (!(bgBlackRenderer.material.color.a < 0.6f)) {
				color = bgBlackRenderer.material.color;
				color.a = 0.6f;
				bgBlackRenderer.material.color = color;
				pos = buttonMenuTransform.position;
				pos.y = targetY;
				buttonMenuTransform.position = pos;
				if (needPauseState) {
					pos = buttonResumeTransform.position;
					pos.y = targetY;
					buttonResumeTransform.position = pos;
				}
				pos = buttonRetryTransform.position;
				pos.y = targetY;
				buttonRetryTransform.position = pos;
				if (needStageClearState && isNextStageAvailable) {
					pos = buttonNextStageTransform.position;
					pos.y = targetY;
					buttonNextStageTransform.position = pos;
				}
				pos = frameInGameTransform.position;
				pos.y = camPosition.y;
				frameInGameTransform.position = pos;
				pos = eStar1InGameTransform.position;
				pos.y = camPosition.y + 0.35f;
				eStar1InGameTransform.position = pos;
				pos = eStar2InGameTransform.position;
				pos.y = camPosition.y + 0.35f;
				eStar2InGameTransform.position = pos;
				pos = eStar3InGameTransform.position;
				pos.y = camPosition.y + 0.35f;
				eStar3InGameTransform.position = pos;
				if (needPauseState) {
					textPause.enabled = true;
				}
				else if (needGameOverState) {
					textGameOver.enabled = true;
				}
				else if (needStageClearState) {
					textStageClear.enabled = true;
				}
				textStatPlayTime.enabled = true;
				textStatTotalScore.enabled = true;
				textStatTotalStars.enabled = true;
				eStar1InGameRenderer.enabled = true;
				eStar2InGameRenderer.enabled = true;
				eStar3InGameRenderer.enabled = true;
				// Combo stats are flushed only for game over and stage clear, before the texts
				// below read ScoreHandler.
				if (needGameOverState || needStageClearState) {
					ScoreHandler.FlushCombosStat();
				}
				int meters = (int)ScoreHandler.maxMeters;
				// Play time is split by truncation. For example, 125.7 s gives minutes 2 and
				// seconds 5, shown as 02:05 because seconds under 10 get a leading 0.
				int minutes = (int)(StageHandler.playTime / 60);
				int seconds = (int)(StageHandler.playTime - minutes * 60);
				textStatTraveledMeters.text = "traveled= " + meters + " m";
				textStatBurnedBirdCount.text = "burned birds= " + ScoreHandler.numKills;
				textStatEnergyComboCount.text = "energy eaten= " + ScoreHandler.maxEnergy;
				textStatEnergyMaxHits.text = "energy chain= x" + ScoreHandler.maxHits;
				if (seconds >= 10) {
					textStatPlayTime.text = "play time= 0" + minutes + ":" + seconds;
				}
				else {
					textStatPlayTime.text = "play time= 0" + minutes + ":0" + seconds;
				}
				// 0 gives "0 stars", 1 gives "1 star" and 2 gives "2 stars".
				if (ScoreHandler.numStars == 0 || ScoreHandler.numStars > 1) {
					textStatTotalStars.text = ScoreHandler.numStars + " stars";
				}
				else {
					textStatTotalStars.text = ScoreHandler.numStars + " star";
				}
				// Pause only refreshes achievements. Game over and stage clear add the bonus score
				// first, so the posted total includes it.
				if (needPauseState) {
					if (SocialGaming.state == SocialGaming.CONNECTED) {
						SocialGaming.UpdateAchievementsData();
					}
				}
				else if (needGameOverState) {
					ScoreHandler.AddBonusScore(false);
					if (SocialGaming.state == SocialGaming.CONNECTED) {
						SocialGaming.PostScore(ScoreHandler.totalScore, StageHandler.currentStage);
						SocialGaming.UpdateAchievementsData();
					}
				}
				else if (needStageClearState) {
					ScoreHandler.AddBonusScore(true);
					if (SocialGaming.state == SocialGaming.CONNECTED) {
						SocialGaming.PostScore(ScoreHandler.totalScore, StageHandler.currentStage);
						SocialGaming.UpdateLevelProgression(StageHandler.currentStage, ScoreHandler.numStars);
						SocialGaming.UpdateAchievementsData();
					}
					// Stage numbers are 1-based, so currentStage - 1 indexes the current stage.
					// Each list change is mirrored to PlayerPrefs under a key built from the stage
					// number; stage 3, for example, writes stage3-unlock.
					if (stagesUnlockedList[StageHandler.currentStage - 1] != 2) {
						stagesUnlockedList[StageHandler.currentStage - 1] = 2;
						PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-unlock", 2);
					}
					// The next stage is touched only if it exists and its unlock value is still 0,
					// so a value already raised is kept.
					if (StageHandler.currentStage < StageHandler.STAGES_COUNT &&
					    stagesUnlockedList[StageHandler.currentStage] == 0) {
						stagesUnlockedList[StageHandler.currentStage] = 1;
						PlayerPrefs.SetInt("stage" + (StageHandler.currentStage + 1) + "-unlock", 1);
					}
					// The stored star count is only ever raised, never lowered by a worse run.
					if (ScoreHandler.numStars > starsCollectedList[StageHandler.currentStage - 1]) {
						starsCollectedList[StageHandler.currentStage - 1] = ScoreHandler.numStars;
						PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-stars", ScoreHandler.numStars);
					}
					// && binds tighter than ||. The time is saved when none is recorded (both 0),
					// when minutes are fewer, or when minutes tie and seconds are fewer. A stored
					// 1:30 is replaced by 1:25 but not by 2:00.
					if (playTimeMinutesList[StageHandler.currentStage - 1] == 0 &&
					            playTimeSecondsList[StageHandler.currentStage - 1] == 0 || minutes < playTimeMinutesList[StageHandler.currentStage - 1] || (minutes == playTimeMinutesList[StageHandler.currentStage - 1] &&
					                                                                                                                   seconds < playTimeSecondsList[StageHandler.currentStage - 1])) {
						playTimeMinutesList[StageHandler.currentStage - 1] = minutes;
						playTimeSecondsList[StageHandler.currentStage - 1] = seconds;
						PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-minutes", minutes);
						PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-seconds", seconds);
					}
				}
				// Written last so the displayed score includes the bonus added above.
				textStatTotalScore.text = "score= " + ScoreHandler.totalScore + " pts";
				// Resetting to NONE makes the next call of either routine start at its setup
				// phase.
				subMenuState = NONE;
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Mirrors ShowInGameSubMenu. The first call hides the texts and stars and sets HIDE_SUBMENU.
	/// Later calls slide elements down and fade the background. The call where alpha reaches 0
	/// disables everything, restores base positions, sets NONE and returns true. While subMenuState
	/// is SHOW_SUBMENU it returns false.
	/// </summary>
	private bool HideInGameSubMenu()
	{
		if (!needPauseState &&
		    !needGameOverState &&
		    !needStageClearState) {
			return false;
		}
		float deltaTime = Time.deltaTime;
		Vector3 camPosition = camTransform.position;
		Vector3 pos;
		if (subMenuState == NONE) {
			if (needPauseState) {
				textPause.enabled = false;
			}
			else if (needGameOverState) {
				textGameOver.enabled = false;
			}
			else if (needStageClearState) {
				textStageClear.enabled = false;
			}
			textStatTraveledMeters.enabled = false;
			textStatBurnedBirdCount.enabled = false;
			textStatEnergyComboCount.enabled = false;
			textStatEnergyMaxHits.enabled = false;
			textStatPlayTime.enabled = false;
			textStatTotalScore.enabled = false;
			textStatTotalStars.enabled = false;
			eStar1InGameRenderer.enabled = false;
			eStar2InGameRenderer.enabled = false;
			eStar3InGameRenderer.enabled = false;
			// Textures go back to empty because showing only ever fills stars and never empties
			// them.
			eStar1InGameRenderer.material.mainTexture = emptyStarTexture;
			eStar2InGameRenderer.material.mainTexture = emptyStarTexture;
			eStar3InGameRenderer.material.mainTexture = emptyStarTexture;
			subMenuState = HIDE_SUBMENU;
		}
		else {
			if (subMenuState != HIDE_SUBMENU) {
				return false;
			}
			// Unlike showing, the drop is linear at 15 units per second toward 10 below the
			// camera. In the 0.75 s the fade from 0.6 takes, an element moves about 11.25 units.
			// An element stops once at or below bottomY, though its last step can pass it.
			float bottomY = camPosition.y - 10;
			float step = deltaTime * 15;
			if (!(buttonMenuTransform.position.y <= bottomY)) {
				pos = buttonMenuTransform.position;
				pos.y -= step;
				buttonMenuTransform.position = pos;
			}
			if (needPauseState &&
			    !(buttonResumeTransform.position.y <= bottomY)) {
				pos = buttonResumeTransform.position;
				pos.y -= step;
				buttonResumeTransform.position = pos;
			}
			if (!(buttonRetryTransform.position.y <= bottomY)) {
				pos = buttonRetryTransform.position;
				pos.y -= step;
				buttonRetryTransform.position = pos;
			}
			if (needStageClearState &&
			    !(buttonNextStageTransform.position.y <= bottomY) &&
			    isNextStageAvailable) {
				pos = buttonNextStageTransform.position;
				pos.y -= step;
				buttonNextStageTransform.position = pos;
			}
			if (!(frameInGameTransform.position.y <= bottomY)) {
				pos = frameInGameTransform.position;
				pos.y -= step;
				frameInGameTransform.position = pos;
			}
			Color color = bgBlackRenderer.material.color;
			color.a -= deltaTime * 0.8f;
			bgBlackRenderer.material.color = color;
			// Completion depends on the fade alone; elements still above bottomY are reset anyway.
			if (!(bgBlackRenderer.material.color.a > 0f))
			{
				color = bgBlackRenderer.material.color;
				color.a = 0f;
				bgBlackRenderer.material.color = color;
				bgBlackRenderer.enabled = false;
				buttonMenuRenderer.enabled = false;
				buttonMenuCollider.enabled = false;
				if (needPauseState)
				{
					buttonResumeRenderer.enabled = false;
					buttonResumeCollider.enabled = false;
				}
				buttonRetryRenderer.enabled = false;
				buttonRetryCollider.enabled = false;
				if (needStageClearState && isNextStageAvailable) {
					buttonNextStageRenderer.enabled = false;
					buttonNextStageCollider.enabled = false;
				}
				frameInGameRenderer.enabled = false;
				frameInGameCollider.enabled = false;
				// These positions carry no camera offset, since ShowInGameSubMenu adds the
				// camera's x and y onto exactly these values. Changing them shifts where the next
				// show places each element.
				pos = buttonMenuTransform.position;
				pos.x = buttonMenuDefaultPos.x;
				buttonMenuTransform.position = pos;
				if (needPauseState) {
					pos = buttonResumeTransform.position;
					pos.x = buttonResumeDefaultPos.x;
					buttonResumeTransform.position = pos;
				}
				pos = buttonRetryTransform.position;
				pos.x = buttonRetryDefaultPos.x;
				buttonRetryTransform.position = pos;
				if (needStageClearState && isNextStageAvailable) {
					pos = buttonNextStageTransform.position;
					pos.x = buttonNextStageDefaultPos.x;
					buttonNextStageTransform.position = pos;
				}
				pos = frameInGameTransform.position;
				pos.x = 0f;
				frameInGameTransform.position = pos;
				pos = eStar1InGameTransform.position;
				pos.x = -1f;
				eStar1InGameTransform.position = pos;
				pos = eStar2InGameTransform.position;
				pos.x = 0f;
				eStar2InGameTransform.position = pos;
				pos = eStar3InGameTransform.position;
				pos.x = 1f;
				eStar3InGameTransform.position = pos;
				pos = buttonMenuTransform.position;
				pos.y = buttonMenuDefaultPos.y;
				buttonMenuTransform.position = pos;
				if (needPauseState) {
					pos = buttonResumeTransform.position;
					pos.y = buttonResumeDefaultPos.y;
					buttonResumeTransform.position = pos;
				}
				pos = buttonRetryTransform.position;
				pos.y = buttonRetryDefaultPos.y;
				buttonRetryTransform.position = pos;
				if (needStageClearState && isNextStageAvailable) {
					pos = buttonNextStageTransform.position;
					pos.y = buttonNextStageDefaultPos.y;
					buttonNextStageTransform.position = pos;
				}
				pos = frameInGameTransform.position;
				pos.y = 0f;
				frameInGameTransform.position = pos;
				pos = eStar1InGameTransform.position;
				pos.y = 0.35f;
				eStar1InGameTransform.position = pos;
				pos = eStar2InGameTransform.position;
				pos.y = 0.35f;
				eStar2InGameTransform.position = pos;
				pos = eStar3InGameTransform.position;
				pos.y = 0.35f;
				eStar3InGameTransform.position = pos;
				// Back to NONE so the next show starts with its setup phase.
				subMenuState = NONE;
				return true;
			}
		}
		return false;
	}
}
