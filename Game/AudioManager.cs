/*
 * Plays the game's music, sound effects and voices through three AudioSources, copied into static
 * fields so any code can call the static methods without holding an instance. Clips are loaded
 * from Resources in two sets, menu and in-game, and are released by nulling the matching fields;
 * the in-game music is picked from a number k. Music changes go through fadeState: PlayMusic,
 * PauseMusic and StopMusic only set a state, and Update ramps the volume each frame, swaps the
 * clip at silence and then plays, pauses or stops. Effects and voices are picked from integer
 * codes, and two voice codes are rate-limited by timers that Update advances. Awake must run
 * before any static play call, and LoopHandler flags gate playback.
 */
using UnityEngine;


//Gerencia o audio do jogo, musicas de fundo, efeitos sonoros e voices

[System.Serializable]
public class AudioManager: MonoBehaviour
{	
	/// <summary>
	/// Music codes, passed to PlayMusic and stored in currentMusic. They share numeric values with
	/// the effect, voice and fade codes, so a number means something only together with the method
	/// or field that receives it.
	/// </summary>
	public static int MENU_MUSIC = 0;
	public static int INGAME_MUSIC = 1;
	
	/// <summary>
	/// Effect codes for PlaySoundFX, each matched to one clip field by the if-chain there; a code
	/// with no matching branch plays nothing.
	/// </summary>
	public static int ENERGY_ABSORB = 0;					//positivo (normal)
	public static int EXTRA_NEG_ENERGY_ABSORB = 1;  		//negativo (extra)
	public static int EXTRA_BUBBLE_POP = 2;					//extra
	public static int EXTRA_BUBBLE_PUMP = 3;				//extra
	public static int EXTRA_SPIKE_IMPACT = 4;				//extra
	public static int EXTRA_SPEED_UP = 5;					//extra
	public static int EXTRA_SPEED_DW = 6;					//extra
	public static int ENEMY_BURNING = 7;					//zone
	public static int METAL_IMPACT = 8;						//zone
	public static int BRICK_SOLID_IMPACT = 9;				//zone
	public static int BRICK_GLUE_IMPACT = 10;				//zone
	public static int POW_BURNING = 11;						//pow
	public static int POW_MAGNETIZE = 12;					//pow
	public static int POW_METALLIZE = 13;					//pow
	public static int POW_REGENERATE = 14;					//pow
	public static int SOLAR_RING_SUCCESS = 15;				//solarFormation
	public static int SOLAR_FORMATION_FAILURE = 16;			//solarFormation
	public static int COMET_SUPERNOVA = 17;					//comet
	public static int COMET_VICTORY_FANFARE = 18;			//comet
	public static int CHECK_POINT = 19;						//races
	public static int STAR_CATCH = 20;						//races
	public static int TIME_BEEP = 21;						//races
	public static int GAME_OVER = 22;						//races
	public static int UI_BUTTON_PRESSED = 23; // liftUICenter
	public static int UI_CLEAR_DATA = 24; // uiMenuOptions
	
	/// <summary>
	/// Voice codes for PlayVoice; TYPE2 and ENERGY_VOICE_TYPE1 are rate-limited, and the bird codes
	/// pick a random clip from their own group.
	/// </summary>
	public static int COMET_VOICE_TYPE1 = 0;
	public static int COMET_VOICE_TYPE2 = 1;
	public static int COMET_VOICE_TYPE3 = 2;
	public static int COMET_VOICE_TYPE4 = 3;
	public static int ENEMY_BIRD_VOICE_TYPE1 = 4;
	public static int ENEMY_BIRD_VOICE_TYPE2 = 5;
	public static int ENEMY_BIRD_VOICE_TYPE3 = 6;
	public static int ENERGY_VOICE_TYPE1 = 7;
	
	/// <summary>
	/// Values for fadeState. NONE (-1) means no fade is running and, in currentMusic, means keep
	/// the clip already on the source. MUSIC_FADE_IN is 0, the same number as MENU_MUSIC, but the
	/// two live in separate fields.
	/// </summary>
	public static int NONE = -1;
	public static int MUSIC_FADE_OUT_THEN_PLAY = 1;
	public static int MUSIC_FADE_OUT_THEN_PAUSE = 2;
	public static int MUSIC_FADE_OUT_THEN_STOP = 3;
	public static int MUSIC_FADE_IN = 0;

	/// <summary>
	/// Minimum seconds between two plays of a rate-limited voice; with 0.5 the energy voice plays
	/// at most about twice a second, and the comet speed voice at most once every 6 seconds.
	/// </summary>
	public static float ENERGY_VOICE_INTERVAL = 0.5F;
	public static float COMET_SPEED_VOICE_INTERVAL = 6.0F;
	/// <summary>
	/// Index 0..3 of the comet speed clip played last, or -1 when none has played; PlayVoice uses
	/// it to avoid most immediate repeats.
	/// </summary>
	private static int lastCometSpeedVoice = -1;
	
	/// <summary>
	/// Public, so other code may read or set it; Update acts on whatever value it holds every
	/// frame.
	/// </summary>
	public static int fadeState;
	/// <summary>
	/// Which clip to put on the music source when a fade-out finishes; NONE leaves the current clip
	/// in place so it is simply restarted.
	/// </summary>
	private static int currentMusic;
	/// <summary>
	/// Set only in Awake from the inspector fields; static calls made before Awake would find these
	/// null.
	/// </summary>
	private static AudioSource aSourceMusic;
	private static AudioSource aSourceSounds;
	private static AudioSource aSourceVoices;
	private static AudioClip menuMusicClip;
	private static AudioClip inGameMusicClip;
	
	/// <summary>
	/// Effect clips filled by LoadInGameAssets only when needAllAssets is true; several fields
	/// point at the same loaded clip.
	/// </summary>
	private static AudioClip energyAbsorbSFX;
	private static AudioClip extraNegEnergyAbsorbSFX;
	private static AudioClip extraBubblePopSFX;
	private static AudioClip extraBubblePumpSFX;
	private static AudioClip extraSpikeImpactSFX;
	private static AudioClip extraSpeedUpSFX;
	private static AudioClip extraSpeedDwSFX;
	private static AudioClip enemyBurningSFX;
	private static AudioClip metalImpactSFX;
	private static AudioClip brickSolidImpactSFX;
	private static AudioClip brickGlueImpactSFX;
	private static AudioClip powBurningSFX;
	private static AudioClip powMagnetizeSFX;
	private static AudioClip powMetallizeSFX;
	private static AudioClip powRegenerateSFX;
	private static AudioClip solarRingSuccessSFX;
	private static AudioClip solarManagerFailureSFX;
	private static AudioClip cometSupernovaSFX;
	private static AudioClip cometVictoryFanfareSFX;
	private static AudioClip checkPointSFX;
	private static AudioClip starCatchSFX;
	private static AudioClip timeBeepSFX;
	private static AudioClip gameoverSFX;
	private static AudioClip uiButtonPressedSFX;
	private static AudioClip uiClearDataSFX;
	
	/// <summary>
	/// Voice clips, also filled only with needAllAssets; PlayVoice picks among them by code and
	/// random roll.
	/// </summary>
	private static AudioClip cometVoice1;
	private static AudioClip cometVoice2;
	private static AudioClip cometVoice3;
	private static AudioClip cometVoice4;
	private static AudioClip cometVoice5;
	private static AudioClip cometVoice6;
	private static AudioClip enemyBirdVoice1;
	private static AudioClip enemyBirdVoice2;
	private static AudioClip enemyBirdVoice3;
	private static AudioClip enemyBirdVoice4;
	private static AudioClip enemyBirdVoice5;
	private static AudioClip enemyBirdVoice6;
	private static AudioClip enemyBirdVoice7;
	private static AudioClip enemyBirdVoice8;
	private static AudioClip enemyBirdVoice9;
	private static AudioClip energyVoice1;

	/// <summary>
	/// -1 means the voice has not played since the last reset, so the next request plays at once;
	/// otherwise the value counts seconds since the last play.
	/// </summary>
	private static float timerEnergyVoice = -1F;
	private static float timerCometSpeedVoice = -1F;

	/// <summary>
	/// Assigned in the inspector and copied to the static sources in Awake.
	/// </summary>
	public AudioSource ASMusic;
	public AudioSource ASSounds;
	public AudioSource ASVoices;

	// Use this for initialization
	public virtual void Awake ()
	{
		// Because these fields are static, the last instance whose Awake runs decides which
		// AudioSources every static call uses.
		fadeState = NONE;
		currentMusic = NONE;
		aSourceMusic = ASMusic;
		aSourceSounds = ASSounds;
		aSourceVoices = ASVoices;
	}
	
	/// <summary>
	/// The two UI effects reuse existing clips: button press loads energy_absorb and clear data
	/// loads check_point.
	/// </summary>
	public static void LoadMenuAssets ()
	{		
		menuMusicClip = (AudioClip) Resources.Load("Audio/Musics/HomeTownProud325_T008-PopBluesBallad-Dellay");
		uiButtonPressedSFX = (AudioClip) Resources.Load("Audio/Effects/energy_absorb");
		uiClearDataSFX = (AudioClip) Resources.Load("Audio/Effects/check_point");
	}
	
	/// <summary>
	/// k picks the in-game music in groups of three, 1-3, 4-6 and so on up to 16-18; for example k
	/// = 5 falls in 4..6 and loads the jewels loop. Any k outside 1..18 leaves inGameMusicClip as
	/// it was. With needAllAssets false only the music is loaded and the effect and voice fields
	/// keep their previous values.
	/// </summary>
	public static void LoadInGameAssets (int k, bool needAllAssets)
	{
		// music per lift
		if ((k >= 1) && (k <= 3))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/travelize_full");
		else if ((k >= 4) && (k <= 6))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/jewels_on_parade_60loop");
		else if ((k >= 7) && (k <= 9))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/vacation_full_loop");
		else if ((k >= 10) && (k <= 12))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/jewels_on_parade_60loop");
		else if ((k >= 13) && (k <= 15))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/vacation_full_loop");
		else if ((k >= 16) && (k <= 18))
			inGameMusicClip = (AudioClip) Resources.Load("Audio/Musics/TU-VanishingHorizon");
		
		
		if (needAllAssets) {			
			energyAbsorbSFX = (AudioClip) Resources.Load("Audio/Effects/energy_absorb");
			extraNegEnergyAbsorbSFX = (AudioClip) Resources.Load("Audio/Effects/neg_energy_absorb");
			extraBubblePopSFX = (AudioClip) Resources.Load("Audio/Effects/bubble_pop");
			extraBubblePumpSFX = (AudioClip) Resources.Load("Audio/Effects/bubble_inflate");
			extraSpikeImpactSFX = (AudioClip) Resources.Load("Audio/Effects/spike_impact");
			extraSpeedUpSFX = (AudioClip) Resources.Load("Audio/Effects/speed_up");
			extraSpeedDwSFX = (AudioClip) Resources.Load("Audio/Effects/speed_dw");
			enemyBurningSFX = (AudioClip) Resources.Load("Audio/Effects/enemy_burning");
			metalImpactSFX = (AudioClip) Resources.Load("Audio/Effects/metal_impact");
			brickSolidImpactSFX = (AudioClip) Resources.Load("Audio/Effects/brick_solid_impact");
			brickGlueImpactSFX = (AudioClip) Resources.Load("Audio/Effects/brick_glue_impact");
			powBurningSFX = (AudioClip) Resources.Load("Audio/Effects/power_up");
			// All four power-up codes share the single power_up clip, and STAR_CATCH below shares
			// the check point clip.
			powMagnetizeSFX = powBurningSFX;
			powMetallizeSFX = powBurningSFX;
			powRegenerateSFX = powBurningSFX;
			solarRingSuccessSFX = (AudioClip) Resources.Load("Audio/Effects/solar_ring_success");
			solarManagerFailureSFX = (AudioClip) Resources.Load("Audio/Effects/solar_formation_failure");
			cometSupernovaSFX = (AudioClip) Resources.Load("Audio/Effects/supernova");
			cometVictoryFanfareSFX = (AudioClip) Resources.Load("Audio/Effects/comet_victory_fanfare");
			checkPointSFX = (AudioClip) Resources.Load("Audio/Effects/check_point");
			starCatchSFX = checkPointSFX;
			timeBeepSFX = (AudioClip) Resources.Load("Audio/Effects/time_beep");
			gameoverSFX = (AudioClip) Resources.Load("Audio/Effects/game_over");
			cometVoice1 = (AudioClip) Resources.Load("Audio/Voices/comet_1");
			cometVoice2 = (AudioClip) Resources.Load("Audio/Voices/comet_2");
			cometVoice3 = (AudioClip) Resources.Load("Audio/Voices/comet_3");
			cometVoice4 = (AudioClip) Resources.Load("Audio/Voices/comet_4");
			cometVoice5 = (AudioClip) Resources.Load("Audio/Voices/comet_5");
			cometVoice6 = (AudioClip) Resources.Load("Audio/Voices/comet_6");
			enemyBirdVoice1 = (AudioClip) Resources.Load("Audio/Voices/bird_1");
			enemyBirdVoice2 = (AudioClip) Resources.Load("Audio/Voices/bird_2");
			enemyBirdVoice3 = (AudioClip) Resources.Load("Audio/Voices/bird_3");
			enemyBirdVoice4 = (AudioClip) Resources.Load("Audio/Voices/bird_4");
			enemyBirdVoice5 = (AudioClip) Resources.Load("Audio/Voices/bird_5");
			enemyBirdVoice6 = (AudioClip) Resources.Load("Audio/Voices/bird_6");
			enemyBirdVoice7 = (AudioClip) Resources.Load("Audio/Voices/bird_7");
			enemyBirdVoice8 = (AudioClip) Resources.Load("Audio/Voices/bird_8");
			enemyBirdVoice9 = (AudioClip) Resources.Load("Audio/Voices/bird_9");
			energyVoice1 = (AudioClip) Resources.Load("Audio/Voices/energy_1");		
		}
	}
	
	/// <summary>
	/// Only drops the references set by LoadMenuAssets; later menu effects would hand PlayOneShot a
	/// null clip until the assets are loaded again.
	/// </summary>
	public static void UnloadMenuAssets ()
	{
		menuMusicClip = null;
		uiButtonPressedSFX = null;
		uiClearDataSFX = null;
	}
	
	/// <summary>
	/// Mirrors LoadInGameAssets: the music is always cleared, the rest only with needAllAssets.
	/// </summary>
	public static void UnloadInGameAssets (bool needAllAssets)
	{
		inGameMusicClip = null;
		
		if (needAllAssets) {
			energyAbsorbSFX = null;
			extraNegEnergyAbsorbSFX = null;
			extraBubblePopSFX = null;
			extraBubblePumpSFX = null;
			extraSpikeImpactSFX = null;
			extraSpeedUpSFX = null;
			extraSpeedDwSFX = null;
			enemyBurningSFX = null;
			metalImpactSFX = null;
			brickSolidImpactSFX = null;
			brickGlueImpactSFX = null;
			powBurningSFX = null;
			powMagnetizeSFX = null;
			powMetallizeSFX = null;
			powRegenerateSFX = null;
			solarRingSuccessSFX = null;
			solarManagerFailureSFX = null;
			cometSupernovaSFX = null;
			cometVictoryFanfareSFX = null;
			checkPointSFX = null;
			starCatchSFX = null;
			timeBeepSFX = null;
			gameoverSFX = null;
			cometVoice1 = null;
			cometVoice2 = null;
			cometVoice3 = null;
			cometVoice4 = null;
			cometVoice5 = null;
			cometVoice6 = null;
			enemyBirdVoice1 = null;
			enemyBirdVoice2 = null;
			enemyBirdVoice3 = null;
			enemyBirdVoice4 = null;
			enemyBirdVoice5 = null;
			enemyBirdVoice6 = null;
			enemyBirdVoice7 = null;
			enemyBirdVoice8 = null;
			enemyBirdVoice9 = null;
			energyVoice1 = null;
		}
		
		// Resets the voice limits so the first rate-limited voice after the next load plays at
		// once and the repeat check starts fresh.
		lastCometSpeedVoice = -1;
		timerEnergyVoice = -1;
		timerCometSpeedVoice = -1;
	}

	public virtual void Update ()
	{
		// While paused with no fade pending nothing here runs, so the voice timers freeze too; a
		// fade already requested still finishes during pause.
		if (LoopHandler.gameInPause && fadeState == NONE)
			return;
		
		// Volume falls by 2 per second, so a fade from full volume 1 ends in about 0.5 s; at 60
		// frames per second each frame removes about 0.033.
		if (fadeState == MUSIC_FADE_OUT_THEN_PLAY) {
			aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime * 2;
			
			if (aSourceMusic.volume <= 0) {
				aSourceMusic.volume = 0;
				fadeState = MUSIC_FADE_IN;
				
				// The clip is swapped only at silence so the change is not heard; currentMusic
				// NONE keeps the existing clip.
				if (currentMusic != NONE) {
					if (currentMusic == MENU_MUSIC)
						aSourceMusic.clip = menuMusicClip;
					else if (currentMusic == INGAME_MUSIC)
						aSourceMusic.clip = inGameMusicClip;
				}
				
				// With music disabled the state still moves to MUSIC_FADE_IN and the volume climbs
				// back to 1, but Play is not called so nothing is heard.
				if (LoopHandler.enableMusic == 1)
					aSourceMusic.Play ();
			}
		} else if (fadeState == MUSIC_FADE_OUT_THEN_PAUSE) {
			aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime * 2;
			
			if (aSourceMusic.volume <= 0) {
				aSourceMusic.volume = 0;
				fadeState = NONE;
				
				if (currentMusic != NONE) {
					if (currentMusic == MENU_MUSIC)
						aSourceMusic.clip = menuMusicClip;
					else if (currentMusic == INGAME_MUSIC)
						aSourceMusic.clip = inGameMusicClip;
				}
				
				// Ends at volume 0 with fadeState NONE; a later PlayMusic on the same clip sees it
				// not playing and starts a fade from that zero volume.
				aSourceMusic.Pause ();
			}
		} else if (fadeState == MUSIC_FADE_OUT_THEN_STOP) {
			aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime * 2;
			
			if (aSourceMusic.volume <= 0) {
				aSourceMusic.volume = 0;
				fadeState = NONE;
				
				if (currentMusic != NONE) {
					if (currentMusic == MENU_MUSIC)
						aSourceMusic.clip = menuMusicClip;
					else if (currentMusic == INGAME_MUSIC)
						aSourceMusic.clip = inGameMusicClip;
				}
				
				aSourceMusic.Stop ();
			}
		} else if (fadeState == MUSIC_FADE_IN) {
			// Fading in from 0 also takes about 0.5 s to reach the clamped volume of 1.
			aSourceMusic.volume = aSourceMusic.volume + Time.deltaTime * 2;
			
			if (aSourceMusic.volume >= 1) {
				aSourceMusic.volume = 1;
				fadeState = NONE;
			}
		}
		
		// Timers stop counting once they reach their interval, so PlayVoice only needs a
		// greater-or-equal test.
		if ((timerEnergyVoice != -1) && (timerEnergyVoice < ENERGY_VOICE_INTERVAL))
			timerEnergyVoice += Time.deltaTime;
			
		if ((timerCometSpeedVoice != -1) && (timerCometSpeedVoice < COMET_SPEED_VOICE_INTERVAL))
			timerCometSpeedVoice += Time.deltaTime;
	}
	
	/// <summary>
	/// Only requests a change through fadeState. A different clip is switched to after a fade-out;
	/// the same clip not playing is restarted with currentMusic NONE; the same clip already playing
	/// leaves everything as is. In-game music is not restarted while the game is paused. Unknown
	/// codes do nothing.
	/// </summary>
	public static void PlayMusic (int music)
	{
		if (music == MENU_MUSIC) {
			// The comparison is by reference, so if both the source clip and the requested clip
			// field are null they count as equal and the restart branch is taken.
			if (aSourceMusic.clip != menuMusicClip) {
				fadeState = MUSIC_FADE_OUT_THEN_PLAY;
				currentMusic = music;
			} else if (!aSourceMusic.isPlaying) {
				fadeState = MUSIC_FADE_OUT_THEN_PLAY;
				currentMusic = NONE;
			}
		}
		else if (music == INGAME_MUSIC) {
			if (aSourceMusic.clip != inGameMusicClip) {
				fadeState = MUSIC_FADE_OUT_THEN_PLAY;
				currentMusic = music;
			} else if (!LoopHandler.gameInPause && !aSourceMusic.isPlaying) {
				fadeState = MUSIC_FADE_OUT_THEN_PLAY;
				currentMusic = NONE;
			}
		}
	}
	
	public static void PauseMusic ()
	{
		// Replaces any fade in progress, including a pending switch to new music, without checking
		// whether music is playing.
		fadeState = MUSIC_FADE_OUT_THEN_PAUSE;
	}
	
	public static void StopMusic ()
	{
		fadeState = MUSIC_FADE_OUT_THEN_STOP;
	}
	
	public static void PlaySoundFX (int fx)
	{
		// enableSound 0 mutes both effects and voices; music is gated separately by enableMusic in
		// Update.
		if (LoopHandler.enableSound == 0)
			return;

		// PlayOneShot lets overlapping effects share the one source without cutting each other
		// off.
		if (fx == ENERGY_ABSORB)
			aSourceSounds.PlayOneShot(energyAbsorbSFX);
		else if (fx == EXTRA_NEG_ENERGY_ABSORB) // * Negativo
			aSourceSounds.PlayOneShot(extraNegEnergyAbsorbSFX);
		else if (fx == EXTRA_BUBBLE_POP)
			aSourceSounds.PlayOneShot(extraBubblePopSFX);
		else if (fx == EXTRA_BUBBLE_PUMP) 
			aSourceSounds.PlayOneShot(extraBubblePumpSFX);
		else if (fx == EXTRA_SPIKE_IMPACT) 
			aSourceSounds.PlayOneShot(extraSpikeImpactSFX);
		else if (fx == EXTRA_SPEED_UP) 
			aSourceSounds.PlayOneShot(extraSpeedUpSFX);
		else if (fx == EXTRA_SPEED_DW) 
			aSourceSounds.PlayOneShot(extraSpeedDwSFX);
		else if (fx == ENEMY_BURNING) 
			aSourceSounds.PlayOneShot(enemyBurningSFX);
		else if (fx == METAL_IMPACT) 
			aSourceSounds.PlayOneShot(metalImpactSFX);
		else if (fx == BRICK_SOLID_IMPACT) 
			aSourceSounds.PlayOneShot(brickSolidImpactSFX);
		else if (fx == BRICK_GLUE_IMPACT) 
			aSourceSounds.PlayOneShot(brickGlueImpactSFX);
		else if (fx == POW_BURNING) 
			aSourceSounds.PlayOneShot(powBurningSFX);
		else if (fx == POW_MAGNETIZE) 
			aSourceSounds.PlayOneShot(powMagnetizeSFX);
		else if (fx == POW_METALLIZE) 
			aSourceSounds.PlayOneShot(powMetallizeSFX);
		else if (fx == POW_REGENERATE) 
			aSourceSounds.PlayOneShot(powRegenerateSFX);
		else if (fx == SOLAR_RING_SUCCESS) 
			aSourceSounds.PlayOneShot(solarRingSuccessSFX);
		else if (fx == SOLAR_FORMATION_FAILURE) 
			aSourceSounds.PlayOneShot(solarManagerFailureSFX);
		else if (fx == COMET_SUPERNOVA) 
			aSourceSounds.PlayOneShot(cometSupernovaSFX);
		else if (fx == COMET_VICTORY_FANFARE) 
			aSourceSounds.PlayOneShot(cometVictoryFanfareSFX);
		else if (fx == CHECK_POINT) 
			aSourceSounds.PlayOneShot(checkPointSFX);
		else if (fx == STAR_CATCH) 
			aSourceSounds.PlayOneShot(starCatchSFX);
		else if (fx == TIME_BEEP) 
			aSourceSounds.PlayOneShot(timeBeepSFX);
		else if (fx == GAME_OVER) 
			aSourceSounds.PlayOneShot(gameoverSFX);
		else if (fx == UI_BUTTON_PRESSED) 
			aSourceSounds.PlayOneShot(uiButtonPressedSFX);
		else if (fx == UI_CLEAR_DATA) 
			aSourceSounds.PlayOneShot(uiClearDataSFX);		
	}
	
	public static void PlayVoice (int voice)
	{
		if (LoopHandler.enableSound == 0)
			return;
	
		if (voice == COMET_VOICE_TYPE1)
			aSourceVoices.PlayOneShot(cometVoice1);
		else if (voice == COMET_VOICE_TYPE2) {
			// A request that comes before the interval has passed is dropped, not queued.
			if ((timerCometSpeedVoice == -1F) || (timerCometSpeedVoice >= COMET_SPEED_VOICE_INTERVAL)) {
				timerCometSpeedVoice = 0F;
				
				// The integer overload of Random.Range excludes the upper bound, so the roll is
				// 0..3, one per speed clip.
				int cometSpeedVoice = Random.Range(0,4);
				
				// A repeat is shifted down by one only when the last index was above 0: last 2 and
				// roll 2 plays index 1, while last 0 and roll 0 still repeats.
				if ((cometSpeedVoice == lastCometSpeedVoice) && (lastCometSpeedVoice > 0))
					cometSpeedVoice--;
				
				if (cometSpeedVoice == 0) {
					aSourceVoices.PlayOneShot(cometVoice2);
					lastCometSpeedVoice = 0;
				} else if (cometSpeedVoice == 1) {
					aSourceVoices.PlayOneShot(cometVoice3);
					lastCometSpeedVoice = 1;
				} else if (cometSpeedVoice == 2) {
					aSourceVoices.PlayOneShot(cometVoice4);
					lastCometSpeedVoice = 2;
				} else if (cometSpeedVoice == 3) {
					aSourceVoices.PlayOneShot(cometVoice5);
					lastCometSpeedVoice = 3;
				}
			}
		}
		else if (voice == COMET_VOICE_TYPE3)
			aSourceVoices.PlayOneShot(cometVoice4);
		else if (voice == COMET_VOICE_TYPE4)
			aSourceVoices.PlayOneShot(cometVoice6);
		else if (voice == ENEMY_BIRD_VOICE_TYPE1) {
			// The roll is 0..4, one of the first five bird clips; TYPE2 and TYPE3 below roll 0..1
			// over their own pairs.
			int enemyBirdVoice = Random.Range(0, 5);
			
			if (enemyBirdVoice == 0)
				aSourceVoices.PlayOneShot(enemyBirdVoice1);
			else if (enemyBirdVoice == 1)
				aSourceVoices.PlayOneShot(enemyBirdVoice2);
			else if (enemyBirdVoice == 2)
				aSourceVoices.PlayOneShot(enemyBirdVoice3);
			else if (enemyBirdVoice == 3)
				aSourceVoices.PlayOneShot(enemyBirdVoice4);
			else if (enemyBirdVoice == 4)
				aSourceVoices.PlayOneShot(enemyBirdVoice5);
		}
		else if (voice == ENEMY_BIRD_VOICE_TYPE2) {
			int enemyBirdVoice = Random.Range(0, 2);
			
			if (enemyBirdVoice == 0)
				aSourceVoices.PlayOneShot(enemyBirdVoice6);
			else if (enemyBirdVoice == 1)
				aSourceVoices.PlayOneShot(enemyBirdVoice7);
		}
		else if (voice == ENEMY_BIRD_VOICE_TYPE3) {
			int enemyBirdVoice = Random.Range(0, 2);
			
			if (enemyBirdVoice == 0)
				aSourceVoices.PlayOneShot(enemyBirdVoice8);
			else if (enemyBirdVoice == 1)
				aSourceVoices.PlayOneShot(enemyBirdVoice9);
		}
		else if (voice == ENERGY_VOICE_TYPE1) {
			// At most one energy voice per interval; requests in between are dropped.
			if ((timerEnergyVoice == -1F) || (timerEnergyVoice >= ENERGY_VOICE_INTERVAL)) {
				timerEnergyVoice = 0F;
				aSourceVoices.PlayOneShot(energyVoice1);
			}
		}
	}
}
