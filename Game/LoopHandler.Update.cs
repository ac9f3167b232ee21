/*
 * Runs the whole game's per-frame state machine. Each frame it first turns touch or mouse input
 * into one-frame button flags by raycasting against the UI button colliders. It then runs one
 * branch chosen by loopMainState (splash, main menu, options, store, stage select, in-game, pause,
 * game over, stage clear) and loopSubState (enter, update, exit). A state leaves by setting
 * loopSubState to EXIT_STATE and loopNewState to its target; its exit branch then sets
 * loopMainState, resets loopSubState to ENTER_STATE, records loopPrevState and clears
 * loopNewState, so the next state's enter branch can react to where it came from. Fields such as
 * timer1 to timer4, the need* flags and bgBlackRenderer's alpha carry fades and multi-frame work
 * from one call to the next.
 */
using UnityEngine;
using System;


public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once per frame. The state branches form one if/else-if chain, so only one
	/// main state runs per call. A state's exit branch switches loopMainState, but the new state's
	/// enter branch first runs on the next call.
	/// </summary>
	public virtual void  Update()
	{
		// Read once so every fade and timer below uses the same step. Time.deltaTime is scaled by
		// Time.timeScale, and the pause, game over and stage clear states set timeScale to 0, so
		// anything driven by this value stands still there until a button sets timeScale back to
		// 1.
		float deltaTime = Time.deltaTime;
		RaycastHit hit = new RaycastHit ();
		// Every button flag starts false on each call and lasts only for this frame. Each input
		// chain below is if/else-if, so at most one flag is set per frame, and a state branch only
		// reacts to the flags it reads.
		bool buttonStart = false, buttonStore = false, buttonMoreGames = false, buttonOptions = false, buttonSocialGaming = false, buttonSocialTwitter = false, buttonSocialFacebook = false, 
			 	buttonQuit = false, buttonMusic = false, buttonSound = false, buttonHowTo = false, buttonClear = false, buttonBack1 = false, buttonBack2 = false, buttonBack3 = false,
			 	buttonPlay = false, buttonArrowLeft = false, buttonArrowRight = false, buttonBuy1 = false, buttonBuy2 = false, buttonPause = false, buttonResume = false, 
			  	buttonResume2 = false, buttonMenu = false, buttonRetry = false, buttonNextStage = false, buttonFrameInGame = false ;
		
		// Reused for every raycast below; the screen point is projected through Camera.main.
		Ray ray;
		// Recomputed from StageHandler.timerCheckPoint only on frames where timer1 is not -1. On
		// other frames both stay 0, and the time-out check reads that as the countdown having
		// reached zero.
		int minutes = 0, seconds = 0;
		Color newColor;
		// Scratch copies: Color and Vector3 are structs, so a material color or transform position
		// is read, changed and assigned back as a whole.
		Vector3 newPosition;
		
		// Listener for touch or mouse and its UI halders        
        if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
        {
            // Check for touches
            for(int i=0; i < Input.touches.Length; i++)
			{
				// Get a ray in the direction the user touched
	            ray = Camera.main.ScreenPointToRay(Input.touches[i].position);

				// Both branches end in break, so only the first entry of Input.touches is ever
				// examined. Began is true only on the frame the finger lands; it drives the
				// buttons that must fire once per press. Every other phase (held, moved, lifted)
				// drives the navigation buttons, so these can be seen on several frames in a row;
				// their handlers guard against repeats by leaving UPDATE_STATE or by waiting for
				// the camera to be IDLE.
				if(Input.touches[i].phase == TouchPhase.Began)
				{
					// In game, only pause and the how-to resume button are tested. Each
					// Collider.Raycast tests that one collider, so where colliders overlap the
					// order of the chain decides which flag wins.
					if(loopMainState == INGAME_STATE)
					{
                        // Hits farther than 20 units along the ray are ignored.
                        if(buttonPauseCollider.Raycast(ray, out hit, 20.0f))			{ buttonPause = true; }
                        else if(buttonResume2Collider.Raycast(ray, out hit, 20.0f))		{ buttonResume2 = true; }
					}
					else if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE)
                    {
                        // Menu-side press buttons are tested only in the menu states, so a stale
                        // menu collider cannot set a flag during play or in the sub-menus.
                        if(buttonArrowLeftCollider.Raycast(ray, out hit, 20.0f))		{ buttonArrowLeft = true; }
                        else if(buttonArrowRightCollider.Raycast(ray, out hit, 20.0f))  { buttonArrowRight = true; }
                        else if(buttonMoreGamesCollider.Raycast(ray, out hit, 20.0f))	{ buttonMoreGames = true; }
                        else if(buttonSocialGamingCollider.Raycast(ray, out hit, 20.0f)){ buttonSocialGaming = true; }
                    	else if(buttonSocialTwitterCollider.Raycast(ray, out hit, 20.0f)){ buttonSocialTwitter = true; }
                    	else if(buttonSocialFacebookCollider.Raycast(ray, out hit, 20.0f)){ buttonSocialFacebook = true; }
                    	else if(buttonQuitCollider.Raycast(ray, out hit, 20.0f))		{ buttonQuit = true; }
                        else if(buttonMusicCollider.Raycast(ray, out hit, 20.0f))		{ buttonMusic = true; }
                    	else if(buttonSoundCollider.Raycast(ray, out hit, 20.0f))		{ buttonSound = true; }
                    	else if(buttonHowToCollider.Raycast(ray, out hit, 20.0f))		{ buttonHowTo = true; }
                    	else if(buttonClearCollider.Raycast(ray, out hit, 20.0f))		{ buttonClear = true; }
                    	else if(buttonBuy1Collider.Raycast(ray, out hit, 20.0f))		{ buttonBuy1 = true; }
                        else if(buttonBuy2Collider.Raycast(ray, out hit, 20.0f))		{ buttonBuy2 = true; }
                    }
                    else if(loopMainState == PAUSE_STATE || loopMainState == GAMEOVER_STATE || loopMainState == STAGECLEAR_STATE)
					{
                        // In the pause, game over and stage clear sub-menus, a press on the frame
                        // collider is used to refresh the frame statistics.
                        if(frameInGameCollider.Raycast(ray, out hit, 20.0f))			{ buttonFrameInGame = true; }
                    }
					
					break;
				}
				else
                {
                    // Same state split as for Began, but for the held or released phases.
                    if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE)
                    {
                        // Start, store, options, play and the three back buttons share one chain;
                        // only one can be set per frame.
                        if(buttonStartCollider.Raycast(ray, out hit, 20.0f))					{ buttonStart = true; }
                        else if(buttonStoreCollider.Raycast(ray, out hit, 20.0f))				{ buttonStore = true; }
                        else if(buttonOptionsCollider.Raycast(ray, out hit, 20.0f))				{ buttonOptions = true; }
                        else if(buttonPlayCollider.Raycast(ray, out hit, 20.0f))				{ buttonPlay = true; }
						else if(buttonBack1Collider.Raycast(ray, out hit, 20.0f))				{ buttonBack1 = true; }
						else if(buttonBack2Collider.Raycast(ray, out hit, 20.0f))				{ buttonBack2 = true; }
						else if(buttonBack3Collider.Raycast(ray, out hit, 20.0f))				{ buttonBack3 = true; }
                    }
                    else if(loopMainState == PAUSE_STATE || loopMainState == GAMEOVER_STATE || loopMainState == STAGECLEAR_STATE)
					{
                        // Sub-menu buttons: menu, resume, retry and next stage.
                        if(buttonMenuCollider.Raycast(ray, out hit, 20.0f))						{ buttonMenu = true; }
                        else if(buttonResumeCollider.Raycast(ray, out hit, 20.0f))				{ buttonResume = true; }
						else if(buttonRetryCollider.Raycast(ray, out hit, 20.0f))				{ buttonRetry = true; }
						else if(buttonNextStageCollider.Raycast(ray, out hit, 20.0f))			{ buttonNextStage = true; }
                    }
					
					// Ends the touch loop after the first touch whatever its phase.
					break;
				}
			}
        }
        else if(devicePlatform == PLATFORM_DESKTOP)
		{
			// The mouse mirrors the touch split. The press frame (GetMouseButtonDown) sets the
			// press-type flags, and any later frame with the button held sets the navigation
			// flags. There is no state filter here; each state branch below reads only its own
			// flags.
			if(Input.GetMouseButtonDown(0))
            {
				// Projects the cursor position through the main camera, in the same way the touch
				// path projects the touch point.
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        		// Physics.Raycast reports only the nearest collider within 20 units, so a button
        		// behind another collider is not detected. The hit is matched against each stored
        		// collider in turn.
        		if(Physics.Raycast(ray, out hit, 20.0f))
			        if(hit.collider == frameInGameCollider)				{ buttonFrameInGame = true; }
			        else if(hit.collider == buttonPauseCollider)		{ buttonPause = true; }
			        else if(hit.collider == buttonResume2Collider)		{ buttonResume2 = true; }
			        else if(hit.collider == buttonArrowLeftCollider)	{ buttonArrowLeft = true; }
					else if(hit.collider == buttonArrowRightCollider)	{ buttonArrowRight = true; }
			        else if(hit.collider == buttonMoreGamesCollider)	{ buttonMoreGames = true; }
					else if(hit.collider == buttonSocialGamingCollider)	{ buttonSocialGaming = true; }
					else if(hit.collider == buttonSocialTwitterCollider){ buttonSocialTwitter = true; }
					else if(hit.collider == buttonSocialFacebookCollider){ buttonSocialFacebook = true; }
					else if(hit.collider == buttonQuitCollider)			{ buttonQuit = true; }
					else if(hit.collider == buttonBuy1Collider)			{ buttonBuy1 = true; }
					else if(hit.collider == buttonBuy2Collider)			{ buttonBuy2 = true; }
					else if(hit.collider == buttonMusicCollider)		{ buttonMusic = true; }
					else if(hit.collider == buttonSoundCollider)		{ buttonSound = true; }
					else if(hit.collider == buttonHowToCollider)		{ buttonHowTo = true; }
					else if(hit.collider == buttonClearCollider)		{ buttonClear = true; }
			}
			else if(Input.GetMouseButton(0))
			{
				// Same projection for the held-button case; mouse button 0 must still be down on
				// this frame.
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        		// Matches the nearest hit against the navigation and sub-menu colliders only;
        		// press-type buttons are handled by the branch above.
        		if(Physics.Raycast(ray, out hit, 20.0f))
			        if(hit.collider == buttonStartCollider)				{ buttonStart = true; }
			        else if(hit.collider == buttonStoreCollider)		{ buttonStore = true; }
			        else if(hit.collider == buttonOptionsCollider)		{ buttonOptions = true; }
			        else if(hit.collider == buttonPlayCollider)			{ buttonPlay = true; }
					else if(hit.collider == buttonBack1Collider)		{ buttonBack1 = true; }
					else if(hit.collider == buttonBack2Collider)		{ buttonBack2 = true; }
					else if(hit.collider == buttonBack3Collider)		{ buttonBack3 = true; }
			        else if(hit.collider == buttonMenuCollider)			{ buttonMenu = true; }
			        else if(hit.collider == buttonResumeCollider)		{ buttonResume = true; }
					else if(hit.collider == buttonRetryCollider)		{ buttonRetry = true; }
					else if(hit.collider == buttonNextStageCollider)	{ buttonNextStage = true; }
			}
		}
		
		// Check the game's main loop
		/*************************************************************************************************/
		// SPLASH_STATE LOOP
		/*************************************************************************************************/
		if(loopMainState == SPLASH_STATE)
		{
			// On Splash State Enter
			if(loopSubState == ENTER_STATE)
			{
				// Activate some game objects
				if(!eLogoRenderer.enabled)
				{
                    // A disabled logo renderer marks the first splash frame, so this setup runs
                    // once: menu assets load, the camera starts, menu music plays, and the logo is
                    // shown at alpha 0 ready to fade in.
                    LoadMenuAssets();

					// The camera is started here, and the fade waits for camScript.camState to
					// reach IDLE before it begins.
					camScript.Init(false);
					// Menu music starts during the splash, so it is already playing when the main
					// menu enters.
					AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					
					// Enabling the renderer also ends this one-time setup, because later frames
					// take the fade branch instead.
					eLogoRenderer.enabled = true;
					// Alpha is forced to 0 so the fade-in always starts from fully transparent.
					newColor = eLogoRenderer.material.color;
					newColor.a = 0;
					eLogoRenderer.material.color = newColor;
				}
				/////////////////////////////////////////////
				//When initialization is complete (?). Wait until license check returns a result code
				/////////////////////////////////////////////
				else if(camScript.camState == CameraHandler.IDLE)
				{
					// Check result code when wait time expires
					if(isAppLicensed)
					{
						/////////////////////////////////////////////
						//What to do when license is ok
						/////////////////////////////////////////////
						// Fade in the logo
						newColor = eLogoRenderer.material.color;
						// Alpha rises 0.75 per second, so the fade takes about 1.33 s; at 60 fps
						// each frame adds about 0.0125.
						newColor.a = newColor.a + (deltaTime * 0.75f);
						eLogoRenderer.material.color = newColor;
						
						//If render material color.a >= 1, assume splash screen has completed
						if(eLogoRenderer.material.color.a >= 1.0f)
						{
							// The last step can overshoot (0.995 + 0.0125 = 1.0075), so alpha is
							// clamped to exactly 1. timer1 restarts so the update sub-state
							// measures the hold time from zero.
							timer1 = 0;
							newColor = eLogoRenderer.material.color;
							newColor.a = 1.0f;
							eLogoRenderer.material.color = newColor;

							// Moves to the hold phase; the logo stays fully opaque from here on.
							loopSubState = UPDATE_STATE;
						}
					}
					else if(!isAppLicensed && timer1 == 0)
					{
						/////////////////////////////////////////////
						//What to do when license has failed
						/////////////////////////////////////////////
						// Retry or quit for android
						if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
                        {
                            // While the license is not confirmed, the alert is shown once, on
                            // Android builds where isAmazonVersion is false. The splash then stays
                            // in this sub-state until isAppLicensed becomes true.
                            EtceteraAndroid.showAlert ("License Checking", "The license check has failed. Check your internet connection.", "Retry", "Quit");
                        }
						// Retry or quit for ios
						else if(devicePlatform == PLATFORM_IOS) { }
						
						// Setting timer1 to -1 stops the alert from being raised again on every
						// frame. A later successful check still fades the logo in and resets
						// timer1 to 0.
						timer1 = -1;
					}
				}
			}
			// On Splash State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Let it shown for 2 seconds exactly then start exit state
				if(timer1 < 2)
					timer1 += deltaTime;
				else
				{
					// Reached once timer1 reaches 2, so the logo is held for about 2 seconds of
					// scaled time.
					timer1 = 0;
					// The exit sub-state fades the logo out before the main menu appears.
					loopSubState = EXIT_STATE;
					
					// The splash exit always moves to MAIN_STATE; this value is not read there.
					loopNewState = MAIN_STATE;
				}
			}
			// On Spash State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// FADE OUT THE COMET LOGO AND DESTROY
				if(splashUnloadOp == null)
				{
					// Fade-out at the same 0.75 per second rate, again about 1.33 s. It runs only
					// while no unload is pending.
					newColor = eLogoRenderer.material.color;
					// Subtracts this frame's share of the fade; no clamp is needed, because the
					// check below acts once alpha reaches 0.
					newColor.a = newColor.a - (deltaTime * 0.75f);
					eLogoRenderer.material.color = newColor;
					
					// Once transparent, the logo object is destroyed and an asynchronous unload
					// begins. From then on splashUnloadOp is non-null, so later frames skip the
					// fade and only poll for completion.
					if(eLogoRenderer.material.color.a <= 0)
					{
						// Reset here so timer1 starts from 0 in the next state.
						timer1 = 0;
						
						// Android banner (if shown)
						if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated)
							AdMobAndroid.hideBanner(true);
						
						// Destroy the logo and memory
						UnityEngine.Object.Destroy(eLogoRenderer.gameObject);
						
						// Resources.UnloadUnusedAssets returns an AsyncOperation whose isDone is
						// checked on later frames. GC.Collect then frees the managed objects the
						// logo left behind.
						splashUnloadOp = Resources.UnloadUnusedAssets();
						GC.Collect();
					}
				}
				
				// Quit spash state when resources unload is done
				else if(splashUnloadOp.isDone)
				{
					// Cleared so that any later visit to this sub-state would fade and unload
					// again instead of passing straight through.
					splashUnloadOp = null;
					
					// Exit bookkeeping for the splash. loopPrevState set to SPLASH_STATE sends the
					// main menu's enter branch down its no-fade path.
					loopMainState = MAIN_STATE;
					loopSubState = ENTER_STATE;
					loopPrevState = SPLASH_STATE;
					loopNewState = NONE;
					
					// The title, background, button and store textures that the splash left out
					LoadMenuAssets();
				}
			}
		}
		/*************************************************************************************************/
		// MAIN_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == MAIN_STATE)
		{
			// On Main State Enter
			if(loopSubState == ENTER_STATE)
			{
#region fade out the blackout
				// to get from stages back to main
				if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE)
				{
					// Coming back from a stage sub-menu, the screen is black and the loading text
					// is up. The text is hidden and the menu UI reactivated on every frame of this
					// fade.
					textLoading.enabled = false;
					// Runs on each frame of the fade, not once, because this block repeats until
					// alpha reaches 0.
					ActivateUI(true, false);
					
					// The overlay fades out at 0.5 per second, about 2 s from fully opaque.
					newColor = bgBlackRenderer.material.color;
					// At 60 fps each frame removes about 0.0083 of alpha.
					newColor.a = newColor.a - (deltaTime * 0.5f);
					bgBlackRenderer.material.color = newColor;
					
					if(bgBlackRenderer.material.color.a <= 0)
					{
						// Clamped to exactly 0 because the last step can go below zero.
						newColor = bgBlackRenderer.material.color;
						newColor.a = 0;
						bgBlackRenderer.material.color = newColor;
						
						// activate presentation
						presentationPlayerScript.Init();
						// The menu presentation and shooting stars start only after the overlay
						// has fully cleared.
						shootingStarGeneratorScript.Init();
						
						// Later frames of the main menu take the button-handling branch.
						loopSubState = UPDATE_STATE;
					}
				}
				// to get from default state back to main
				else
				{
					// activate presentation
					presentationPlayerScript.Init();
					// From the splash, options, store or stage list there is no overlay to fade,
					// so the presentation starts at once.
					shootingStarGeneratorScript.Init();
					
					// Moves on in this same frame, without waiting.
					loopSubState = UPDATE_STATE;
				}
#endregion
			}
			// On Main State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Main buttons
				if(buttonStart && camScript.camState == CameraHandler.IDLE)
				{
					// Each menu button works only while camScript.camState is IDLE, so presses
					// during camera movement are ignored. A press sets the exit sub-state and
					// records the target in loopNewState.
					buttonStartScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// The exit branch below reads loopNewState to decide which state comes next.
					loopSubState = EXIT_STATE;
					loopNewState = STAGES_STATE;
				}
				else if(buttonStore && camScript.camState == CameraHandler.IDLE)
				{
					// Store: same pattern, with STORE_STATE as the target.
					buttonStoreScript.buttonPressed();
                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);

					loopSubState = EXIT_STATE;
					loopNewState = STORE_STATE;
				}
				else if(buttonOptions && camScript.camState == CameraHandler.IDLE)
				{
					// Options: same pattern, with OPTIONS_STATE as the target.
					buttonOptionsScript.buttonPressed();	
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);

					loopSubState = EXIT_STATE;
					loopNewState = OPTIONS_STATE;
				}

                // Quit game button or Android back button
				else if(buttonQuit || Input.GetKeyDown(KeyCode.Escape))
				{
					// Escape also counts as quit here; Unity reports the Android back button as
					// KeyCode.Escape. Nothing happens until the camera is IDLE.
					if(camScript.camState == CameraHandler.IDLE)
					{
						// Press feedback and sound play before the platform-specific quit
						// handling.
						buttonQuitScript.buttonPressed();	
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
							
						// Android exit question
						if(devicePlatform == PLATFORM_ANDROID)
                        {
                            // Android asks for confirmation through an alert instead of quitting
                            // directly.
                            EtceteraAndroid.showAlert("Quit Game", "Do you really want to quit?","Quit","Cancel");
                        }
						// IOS exit (no way!)
						else if(devicePlatform == PLATFORM_IOS) { }
						// Desktop exit
						else if(devicePlatform == PLATFORM_DESKTOP)
                        {
                            // Desktop quits at once; iOS does nothing.
                            Application.Quit();
                        }
					}
				}
					
				// More games button
				else if(buttonMoreGames && camScript.camState == CameraHandler.IDLE)
				{
					// Opens a store listing chosen by platform and by isAmazonVersion. The desktop
					// build only plays the press feedback.
					buttonMoreGamesScript.buttonPressed();	
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// for android version
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
                    {
                        // The string is passed to the plugin as it stands.
                        AndroidMarketFacade.OpenAndroidMarket("market://search?q=pub:\"CyroLin Games\"");
                    }
					// for android amazon version
					else if(devicePlatform == PLATFORM_ANDROID && isAmazonVersion)
                    {
                        // Used when the Android build has isAmazonVersion set.
                        AndroidMarketFacade.OpenAndroidMarket("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet&showAll=1");
                    }
					// for ios version
					else if(devicePlatform == PLATFORM_IOS)
                    {
                        // The iOS store listing.
                        AppStoreFacade.OpenAppStore("itms-apps://itunes.com/apps/cyrolingames");
                    }
				}
				// Social gaming login
				else if(buttonSocialGaming && camScript.camState == CameraHandler.IDLE)
				{
					// On Android this signs the player in; on iOS it shows the leaderboards. The
					// desktop build only plays the press feedback.
					buttonSocialGamingScript.buttonPressed();	
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Android signs the player in through SocialGaming.AuthenticatePlayer.
					if(devicePlatform == PLATFORM_ANDROID)
                    {
					    // Login to Google Play Games
                        SocialGaming.AuthenticatePlayer();
                    }
					else if(devicePlatform == PLATFORM_IOS)
                    {
	       				// Show Game Center leaderboards
						SocialGaming.ShowLeaderboards();
                    }
				}
				// Social Twitter button
				else if(buttonSocialTwitter && camScript.camState == CameraHandler.IDLE)
				{
					// Posting is tried only while the network is reachable. With no network,
					// nothing happens beyond the press feedback.
					buttonSocialTwitterScript.buttonPressed();	
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Android path; the message depends on isAmazonVersion.
					if(devicePlatform == PLATFORM_ANDROID && Application.internetReachability != NetworkReachability.NotReachable)
					{
						// If not logged in, a login starts and needTwitterPost is raised. The
						// retry block below then posts on a later frame, once IsUserLoggedIn
						// reports true.
						if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER))
                        {
						    // Starts the login; this frame does not post.
						    SocialNetworks.LogIn(SocialNetworks.TWITTER);

                            // Left set until a post call returns true.
                            needTwitterPost = true;
					    }
                        else
                        {
						    // Already logged in: the message is posted at once.
						    if(!isAmazonVersion) SocialNetworks.PostTwitterMessage("I like this game for Android: https://market.android.com/details?id=com.CyroLin.TinyComet");
						    else SocialNetworks.PostTwitterMessage("I like this game for Android: http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet");
                        }
                    }
					else if(devicePlatform == PLATFORM_IOS && Application.internetReachability != NetworkReachability.NotReachable)
					{
						 // iOS uses the same login-then-post pattern as Android.
						 if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER))
                         {
							 // Starts the login on iOS.
							 SocialNetworks.LogIn(SocialNetworks.TWITTER);

                             // Picked up by the retry block once the login succeeds.
                             needTwitterPost = true;
                         }
                         else
                         {
						 	 // Already logged in on iOS: the message is posted at once.
						 	 if(buttonSocialTwitter) SocialNetworks.PostTwitterMessage("I like this game for iOS: http://itunes.apple.com/us/app/tiny-comet/idYOUR_APP_ID");
                         }
					}
				}
				// Social Facebook button
				else if(buttonSocialFacebook && camScript.camState == CameraHandler.IDLE)
				{
					// Facebook follows the same pattern as Twitter, with needFacebookPost as its
					// pending flag.
					buttonSocialFacebookScript.buttonPressed();	
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Android path; the link depends on isAmazonVersion.
					if(devicePlatform == PLATFORM_ANDROID && Application.internetReachability != NetworkReachability.NotReachable)
					{
						// Not logged in: a login starts and the post is left pending.
						if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK))
                        {
						    // Starts the login; this frame does not post.
						    SocialNetworks.LogIn(SocialNetworks.FACEBOOK);

                            // Picked up by the retry block below.
                            needFacebookPost = true;
					    }
                        else
                        {
						    // Already logged in: the post goes out at once.
						    if(!isAmazonVersion) SocialNetworks.PostFacebookMessage("https://market.android.com/details?id=com.CyroLin.TinyComet", "Try it now.", null, "I like this game for Android.");
						    else SocialNetworks.PostFacebookMessage("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet", "Try it now.", null, "I like this game for Android.");
                        }
                    }
					else if(devicePlatform == PLATFORM_IOS && Application.internetReachability != NetworkReachability.NotReachable)
					{
						 // iOS uses the same login-then-post pattern.
						 if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK))
                         {
							 // Starts the login on iOS.
							 SocialNetworks.LogIn(SocialNetworks.FACEBOOK);
							
                             // Picked up by the retry block once the login succeeds.
                             needFacebookPost = true;
                         }
                         else
                         {
						 	 // Already logged in on iOS: the post goes out at once.
						 	 if(buttonSocialFacebook) SocialNetworks.PostFacebookMessage("http://itunes.apple.com/us/app/tiny-comet/idYOUR_APP_ID", "Try it now.", null, "I like this game for iOS.");
                         }
					}
				}
				
				// Twitter and facebook callbacks
				if(needTwitterPost || needFacebookPost)
				{
					// Menu camera state must be ready and no error occured (? internet online)
					if(camScript.camState == CameraHandler.IDLE && Application.internetReachability != NetworkReachability.NotReachable)
					{
						// Runs on every main-menu update frame while a post is pending, but only
						// when the camera is IDLE and the network is reachable. A pending flag
						// clears only when the post call returns true, so a false return means
						// another try next frame. Twitter is checked first; Facebook is tried only
						// on frames where a Twitter post is not both pending and logged in. The
						// same variable holds both results.
						bool hasUserSendTweet = false;
						
						// Found a reference to a post tweet on callback witch was not received
						if(needTwitterPost && SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER))
						{
							// android
							if(devicePlatform == PLATFORM_ANDROID) 
                            {
							    // Android message chosen by isAmazonVersion, as in the button
							    // handler.
							    if(!isAmazonVersion) 
                                {
                                    // The post call's bool result decides whether the request is
                                    // done.
                                    hasUserSendTweet = SocialNetworks.PostTwitterMessage("I like this game for Android: https://market.android.com/details?id=com.CyroLin.TinyComet");
								
                                    // Cleared only on success; otherwise the next frame tries
                                    // again.
                                    if(hasUserSendTweet) needTwitterPost = false;
								}
							    else 
                                {
                                	// The same retry, with the link used when isAmazonVersion is
                                	// set.
                                	hasUserSendTweet = SocialNetworks.PostTwitterMessage("I like this game for Android: http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet");
								
                                    // Cleared only on success.
                                    if(hasUserSendTweet) needTwitterPost = false;
                                }
                            }
							// ios
							else if(devicePlatform == PLATFORM_IOS) 
                            {
                            	// iOS retry for the pending Twitter post.
                            	hasUserSendTweet = SocialNetworks.PostTwitterMessage("I like this game for iOS: http://itunes.apple.com/us/app/tiny-comet/idYOUR_APP_ID");
								
                                // Cleared only on success.
                                if(hasUserSendTweet)needTwitterPost = false;
                            }
					    }
						// Found a reference to a post Facebook on callback witch was not received
						else if(needFacebookPost && SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK))
					    {
							// android
					    	if(devicePlatform == PLATFORM_ANDROID) 
                            {
							    // Facebook retry, reached only when the Twitter branch above did
							    // not run.
							    if(!isAmazonVersion) 
                                {
                                    // The result decides whether needFacebookPost clears.
                                    hasUserSendTweet = SocialNetworks.PostFacebookMessage("https://market.android.com/details?id=com.CyroLin.TinyComet", "Try it now.", null, "I like this game for Android.");	
						
                                    // Cleared only on success.
                                    if(hasUserSendTweet) needFacebookPost = false;
							    }
							    else 
							    {
                                    // The same retry, with the link used when isAmazonVersion is
                                    // set.
                                    hasUserSendTweet = SocialNetworks.PostFacebookMessage("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet", "Try it now.", null, "I like this game for Android.");
						
                                    // Cleared only on success.
                                    if(hasUserSendTweet) needFacebookPost = false;
                                }
							}
							// ios
							else if(devicePlatform == PLATFORM_IOS) 
                            {
                            	// iOS retry for the pending Facebook post.
                            	hasUserSendTweet = SocialNetworks.PostFacebookMessage("http://itunes.apple.com/us/app/tiny-comet/idYOUR_APP_ID", "Try it now.", null, "I like this game for iOS.");	

                                // Cleared only on success.
                                if(hasUserSendTweet) needFacebookPost = false;
							}
					    }
					}
				}
			}
			// On Main State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// Don't forget to clear things first !
				presentationPlayerScript.Clear(false);
				// The menu visuals are cleared before the state changes, so the next state starts
				// with them stopped.
				shootingStarGeneratorScript.Clear();
				// Deactivates the bgBlackTrickRenderer's whole GameObject, not just the renderer.
				bgBlackTrickRenderer.gameObject.active = false;
				
				// Set the gameObjects to be unload
				if(loopNewState == STAGES_STATE)
					loopMainState = STAGES_STATE;
				else if(loopNewState == STORE_STATE)
					loopMainState = STORE_STATE;
				else if(loopNewState == OPTIONS_STATE)
					loopMainState = OPTIONS_STATE;

				// Exit bookkeeping. If loopNewState matched none of the three targets,
				// loopMainState stays MAIN_STATE and the main menu's enter branch runs again.
				loopSubState = ENTER_STATE;
				// The target state's enter branch reads this to learn it came from the main menu.
				loopPrevState = MAIN_STATE;
				// Cleared so the next state starts with no pending target.
				loopNewState = NONE;
			}
		}
		/*************************************************************************************************/
		// OPTIONS_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == OPTIONS_STATE)
		{
			// On Options State Enter
			if(loopSubState == ENTER_STATE)
			{
				// Options needs no setup, so it moves straight to its update sub-state.
				loopSubState = UPDATE_STATE;
			}
			// On Options State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Buttons
				if(buttonMusic == true && camScript.camState == CameraHandler.IDLE && AudioManager.fadeState == AudioManager.NONE)
				{
					// The music toggle also waits until AudioManager.fadeState is NONE, so it
					// cannot interrupt a music fade. enableMusic is kept as an int, 1 for on and 0
					// for off, because it is stored with PlayerPrefs.SetInt.
					if(enableMusic == 1)
					{
						// Turning off: swaps to the off texture and stops the music.
						enableMusic = 0;
						
						// Shows the off state on the button.
						buttonMusicRenderer.material.mainTexture = buttonMusicOffTex;
						
						// Music stops at once.
						AudioManager.StopMusic();
					}
					else
					{
						// Turning on: restarts the menu music.
						enableMusic = 1;
						
						// Shows the on state on the button.
						buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
						
						// Restarts the menu track.
						AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					}
					
					// Press feedback and the saved setting are written whichever way the toggle
					// went.
					buttonMusicScript.buttonPressed();	
					// Plays the press sound.
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Saved as 1 or 0 under musicOn.
					PlayerPrefs.SetInt("musicOn", enableMusic);
				}
				else if(buttonSound == true && camScript.camState == CameraHandler.IDLE)
				{
					// The sound toggle only swaps the texture and saves soundOn; nothing here
					// mutes sound effects directly.
					if(enableSound == 1)
					{
						// Turning off swaps to the off texture.
						enableSound = 0;
						
						// Shows the off state on the button.
						buttonSoundRenderer.material.mainTexture = buttonSoundOffTex;
					}
					else
					{
						// Turning on swaps to the on texture.
						enableSound = 1;
						
						// Shows the on state on the button.
						buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
					}
					
					// Feedback plays on both paths.
					buttonSoundScript.buttonPressed();	
					// Plays the press sound.
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Saved as 1 or 0 under soundOn.
					PlayerPrefs.SetInt("soundOn", enableSound);
				}
				else if(buttonHowTo == true && camScript.camState == CameraHandler.IDLE)
				{
					// The how-to toggle rewrites every entry of howToTextsNeededList and one
					// PlayerPrefs key per entry.
					if(enableHowToPlay == 1)
					{
						// Switches the flag to 0.
						enableHowToPlay = 0;
						
						// Shows the off state on the button.
						buttonHowToRenderer.material.mainTexture = buttonHowToOffTex;
						
						// Runs once per entry of howToTextsNeededList.
						for(int i=0; i < howToTextsNeededList.Length; i++)
						{
							// Each entry is set to true, matching the 1 stored in its key.
							howToTextsNeededList[i] = true;
							// The keys are 1-based: with three entries the loop writes
							// howTo1-show, howTo2-show and howTo3-show, all set to 1 on this path.
							PlayerPrefs.SetInt("howTo" + (i+1) + "-show", 1);
						}
					}
					else
					{
						// Switches the flag to 1.
						enableHowToPlay = 1;
						
						// Shows the on state on the button.
						buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
						
						// Runs once per entry of howToTextsNeededList.
						for(int i=0; i < howToTextsNeededList.Length; i++)
						{
							// Each entry is set to false.
							howToTextsNeededList[i] = false;
							// The same keys are written with 0 on this path.
							PlayerPrefs.SetInt("howTo" + (i+1) + "-show", 0);
						}
					}
					
					// Plays the press animation.
					buttonHowToScript.buttonPressed();	
					// Plays the press sound.
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// The toggle's own state is saved separately from the per-text keys.
					PlayerPrefs.SetInt("howToOn", enableHowToPlay);
				}
				else if(buttonClear == true && camScript.camState == CameraHandler.IDLE)
				{
					// Android clear data question
					if(devicePlatform == PLATFORM_ANDROID)
                    {
                        // Android asks for confirmation with an alert; iOS does nothing; desktop
                        // clears the data straight away.
                        EtceteraAndroid.showAlert("Clear Data", "Do you really want to clear all the game's data?","Clear","Cancel");
                    }
					// IOS clear data question (no way!)
					else if(devicePlatform == PLATFORM_IOS) { }
					// Desktop clear data
					else if(devicePlatform == PLATFORM_DESKTOP)
                    {
                        // Runs with no confirmation.
                        ClearUserData();
                    }
				}

				// Back to main button
				else if(buttonBack1 || Input.GetKeyDown(KeyCode.Escape))
				{
					// Escape works like the back button, but the press animation and sound play
					// only for a real button press. Either way the exit waits for the camera to be
					// IDLE.
					if(camScript.camState == CameraHandler.IDLE)
					{
						// Escape skips this feedback.
						if(buttonBack1)
						{
							// Animates the back button.
							buttonBack1Script.buttonPressed();	
							// Plays the press sound.
							AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						}
						
						// Options can only go back to the main menu.
						loopSubState = EXIT_STATE;
						// Read by the exit branch below.
						loopNewState = MAIN_STATE;
					}
				}
			}
			// On Options State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// Set the gameObjects to be unload
				if(loopNewState == MAIN_STATE)
					loopMainState = MAIN_STATE;

				// Exit bookkeeping. The main menu's enter branch sees OPTIONS_STATE and takes its
				// no-fade path.
				loopSubState = ENTER_STATE;
				// Records where the main menu came from.
				loopPrevState = OPTIONS_STATE;
				// Clears the pending target.
				loopNewState = NONE;
			}
		}
		/*************************************************************************************************/
		// STORE_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == STORE_STATE)
		{
			// On Store State Enter
			if(loopSubState == ENTER_STATE)
			{
				// The store needs no setup either.
				loopSubState = UPDATE_STATE;
			}
			// On Store State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Buttons
				if(buttonBack2 || Input.GetKeyDown(KeyCode.Escape))
				{
					// Back works as in options: Escape leaves silently, and the button plays
					// feedback.
					if(camScript.camState == CameraHandler.IDLE)
					{
						// Only a real button press plays feedback.
						if(buttonBack2)
						{
							// Animates the back button.
							buttonBack2Script.buttonPressed();	
							// Plays the press sound.
							AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						}
						
						// The store can only go back to the main menu.
						loopSubState = EXIT_STATE;
						// Read by the exit branch below.
						loopNewState = MAIN_STATE;
					}
				}
				else if(buttonBuy1 == true && camScript.camState == CameraHandler.IDLE)
				{
					// A purchase is attempted only on Android builds where isAmazonVersion is
					// false. If billing is not supported, an alert is shown instead. Other builds
					// only play the press feedback.
					buttonBuy1Script.buttonPressed();	
					// Plays the press sound.
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Android 
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
					{
						// verify if billing is supported
						if(isInAppBillingSupported)
		         			IABAndroid.purchaseProduct("content_1_no.ads");
						else
							EtceteraAndroid.showAlert("Not supported", "In App Billing is not supported on this Android device. Try to update your device or the Android Market App.", "Ok");
					}
				}
				else if(buttonBuy2 == true && camScript.camState == CameraHandler.IDLE)
				{
					// Same handling as the first buy button, with a different product id.
					buttonBuy2Script.buttonPressed();	
					// Plays the press sound.
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Android 
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
					{
						// verify if billing is supported
						if(isInAppBillingSupported)
		         			IABAndroid.purchaseProduct("content_2_unlock.all.stages");
						else
							EtceteraAndroid.showAlert("Not supported", "In App Billing is not supported on this Android device. Try to update your device or the Android Market App.", "Ok");
					}
				}
			}
			// On Store State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// Set the gameObjects to be unload
				if(loopNewState == MAIN_STATE)
					loopMainState = MAIN_STATE;

				// Exit bookkeeping; the main menu is entered without a fade.
				loopSubState = ENTER_STATE;
				// Records where the main menu came from.
				loopPrevState = STORE_STATE;
				// Clears the pending target.
				loopNewState = NONE;
			}
		}
		/*************************************************************************************************/
		// STAGES_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == STAGES_STATE)
		{
			// On Stages State Enter
			if(loopSubState == ENTER_STATE)
			{
				// check if current snapshot needs to show left or right arrows				
				if(currentSnapshot > 0)
					buttonArrowLeftScript.Init();
				else
					buttonArrowLeftScript.Clear();
				
				// An arrow is shown only when a neighbour exists. With N snapshot textures, index
				// 0 hides the left arrow and index N-1 hides the right one.
				if(currentSnapshot < stageSnapTexList.Length - 1)
					buttonArrowRightScript.Init();
				else
					buttonArrowRightScript.Clear();
					
				// Update the padlock and stars and playtime icons accordingly
				UpdateMenuUIStarsCollected();
				// The stage card's star, play-time and padlock displays are refreshed for
				// currentSnapshot.
				UpdateMenuUIPlayTime();
				// The padlock display is refreshed last.
				UpdateMenuUIPadlock();
				
				// Progress is reported only for a stage whose stagesUnlockedList entry is 2. The
				// stage number sent is 1-based, so index 4 is reported as stage 5.
				if(SocialGaming.state == SocialGaming.CONNECTED && stagesUnlockedList[currentSnapshot] == 2)
				{
					// Sends the 1-based stage number with that stage's star count.
					SocialGaming.UpdateLevelProgression(currentSnapshot + 1, starsCollectedList[currentSnapshot]);
				}
				
				// Android rate game question
				if(devicePlatform == PLATFORM_ANDROID && Application.internetReachability != NetworkReachability.NotReachable)
                {
	                if(!isAmazonVersion) 
                    {
                 		// Raised on each entry into the stage list on Android with network, unless
                 		// isAmazonVersion is set. The numeric arguments go to the plugin as they
                 		// stand.
                 		EtceteraAndroid.askForReview(4, 0, 1, "Rate Tiny Comet!", "Support this game by reviewing it on the Android Market. Check also our other great games! Thanks.", "com.CyroLin.TinyComet");
                    }
				}
				// IOS rate game question (no way!)
				else if(devicePlatform == PLATFORM_IOS && Application.internetReachability != NetworkReachability.NotReachable)
				{
				}
				
				// Later frames handle the stage list's buttons.
				loopSubState = UPDATE_STATE;
			}
			// On Stages State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Buttons
				if(buttonBack3 || Input.GetKeyDown(KeyCode.Escape))
				{
					// Once a stage has been chosen (loopNewState is INGAME_STATE), back, play and
					// the arrows are all ignored, so the fade to the stage cannot be interrupted.
					if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
					{
						// Feedback only for a real button press, not for Escape.
						if(buttonBack3)
						{
							// Animates the back button.
							buttonBack3Script.buttonPressed();	
							// Plays the press sound.
							AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						}
						
						// Leaves the stage list.
						loopSubState = EXIT_STATE;
						// Back returns to the main menu.
						loopNewState = MAIN_STATE;
					}
				}
				else if(buttonPlay && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					// Only allow to play the current level if it isn't locked
					if(stagesUnlockedList[currentSnapshot] == 1 || stagesUnlockedList[currentSnapshot] == 2)
					{	
						// Playable entries are 1 or 2. The state stays in update on purpose:
						// setting loopNewState to INGAME_STATE starts the fade to black further
						// down, and only that fade moves on to the exit.
						buttonPlayScript.buttonPressed();	
						// Plays the press sound.
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						// The menu music stops before the fade to black.
						AudioManager.StopMusic ();
						
						// Also blocks the other stage-list buttons from now on.
						loopNewState = INGAME_STATE;
					}
				}
				else if(buttonArrowLeft && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					// At index 0 there is no left neighbour, so Update returns at once and the
					// rest of this frame's stage-list work is skipped.
					if(currentSnapshot > 0)
					{
						// Restarts the stage number text's effect before the change.
						textStageNumberScript.Init();

						// Checks the stage being moved to, at index currentSnapshot - 1.
						if(SocialGaming.state == SocialGaming.CONNECTED && stagesUnlockedList[currentSnapshot - 1] == 2)
						{
							// currentSnapshot is the 1-based number of the stage being moved to:
							// from index 4 it reports stage 4, with the stars at index 3.
							SocialGaming.UpdateLevelProgression(currentSnapshot, starsCollectedList[currentSnapshot - 1]);
						}

						// Plays the press sound.
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					}
					else return;
					
					// One step back through the list.
					currentSnapshot--;
					
					// Limit current snapshot
					if(currentSnapshot <= 0)
					{
						// Clamped at 0, and the left arrow is hidden once the first stage is
						// reached.
						currentSnapshot = 0;
						
						// Cleared only if it is still enabled.
						if(buttonArrowLeftScript.enabled == true)
							buttonArrowLeftScript.Clear();
					}
					
					// Change snapshot texture according to current snapshot value
					eSnapshotRenderer.material.mainTexture = stageSnapTexList[currentSnapshot];
					
					// Update the padlock and stars and playtime icons accordingly
					UpdateMenuUIPadlock();
					// The displays are refreshed after currentSnapshot has changed, so they show
					// the new stage.
					UpdateMenuUIStarsCollected();
					// The play-time display is refreshed too.
					UpdateMenuUIPlayTime();
					
					// Update stage number and world name text
					textStageNumberTextMesh.text = "Stage-" + (currentSnapshot + 1);
					
					// The world name follows blocks of three indices: 0–2, 3–5, 6–8, 9–11, 12–14
					// and 15–17. For example, index 7 gives the third block. An index outside 0–17
					// leaves the text unchanged.
					if(currentSnapshot >= 0 && currentSnapshot <= 2)
					{
						// Indices 0 to 2.
						textWorldNameTextMesh.text = "Green Hills";
					}
					else if(currentSnapshot >= 3 && currentSnapshot <= 5)
					{
						// Indices 3 to 5.
						textWorldNameTextMesh.text = "Blue Ocean";
					}
					else if(currentSnapshot >= 6 && currentSnapshot <= 8)
					{
						// Indices 6 to 8.
						textWorldNameTextMesh.text = "Wild Jungle";
					}
					else if(currentSnapshot >= 9 && currentSnapshot <= 11)
					{
						// Indices 9 to 11.
						textWorldNameTextMesh.text = "Sandy Desert";
					}
					else if(currentSnapshot >= 12 && currentSnapshot <= 14)
					{
						// Indices 12 to 14.
						textWorldNameTextMesh.text = "Snowy Mountains";
					}
					else if(currentSnapshot >= 15 && currentSnapshot <= 17)
					{
						// Indices 15 to 17.
						textWorldNameTextMesh.text = "The Outer Space";
					}
				}
				else if(buttonArrowRight && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					// Mirrors the left arrow: at the last index Update returns straight away.
					if(currentSnapshot < stageSnapTexList.Length - 1)
					{
						// Restarts the stage number text's effect before the change.
						textStageNumberScript.Init();

						// Checks the next stage, at index currentSnapshot + 1.
						if(SocialGaming.state == SocialGaming.CONNECTED && stagesUnlockedList[currentSnapshot + 1] == 2)
						{
							// currentSnapshot + 2 is that next stage's 1-based number: from index
							// 4 it reports stage 6, with the stars at index 5.
							SocialGaming.UpdateLevelProgression(currentSnapshot + 2, starsCollectedList[currentSnapshot + 1]);
						}

                        // Plays the press sound.
                        AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                    }
					else return;
					
					// One step forward through the list.
					currentSnapshot++;
					
					// Limit current snapshot
					if(currentSnapshot >= stageSnapTexList.Length - 1)
					{
						// Clamped to the last index, and the right arrow is hidden there.
						currentSnapshot = stageSnapTexList.Length - 1;
						
						// Cleared only if it is still enabled.
						if(buttonArrowRightScript.enabled == true)
							buttonArrowRightScript.Clear();
					}
					
					// Change snapshot texture according to current snapshot value
					eSnapshotRenderer.material.mainTexture = stageSnapTexList[currentSnapshot];
					
					// Update the padlock and stars and playtime icons accordingly
					UpdateMenuUIPadlock();
					// Refreshed after the index change.
					UpdateMenuUIStarsCollected();
					// The play-time display is refreshed too.
					UpdateMenuUIPlayTime();
					
					// Update stage number and world name text
					textStageNumberTextMesh.text = "Stage-" + (currentSnapshot + 1);
					
					// Same three-per-world mapping as for the left arrow.
					if(currentSnapshot >= 0 && currentSnapshot <= 2)
					{
						// Indices 0 to 2.
						textWorldNameTextMesh.text = "Green Hills";
					}
					else if(currentSnapshot >= 3 && currentSnapshot <= 5)
					{
						// Indices 3 to 5.
						textWorldNameTextMesh.text = "Blue Ocean";
					}
					else if(currentSnapshot >= 6 && currentSnapshot <= 8)
					{
						// Indices 6 to 8.
						textWorldNameTextMesh.text = "Wild Jungle";
					}
					else if(currentSnapshot >= 9 && currentSnapshot <= 11)
					{
						// Indices 9 to 11.
						textWorldNameTextMesh.text = "Sandy Desert";
					}
					else if(currentSnapshot >= 12 && currentSnapshot <= 14)
					{
						// Indices 12 to 14.
						textWorldNameTextMesh.text = "Snowy Mountains";
					}
					else if(currentSnapshot >= 15 && currentSnapshot <= 17)
					{
						// Indices 15 to 17.
						textWorldNameTextMesh.text = "The Outer Space";
					}
				}
						
				// Check if left or right arrow fits the current snapshot value
				// make sure game object's position it's set
				if(currentSnapshot > 0 && buttonArrowLeftScript.enabled == false && buttonArrowRightTransform.position.x == buttonArrowRightScript.eXPos - 0.25f)
				{
					// A hidden arrow is re-enabled only when a neighbour exists and the other
					// arrow's transform sits exactly 0.25 from that arrow's eXPos. The test uses
					// exact float equality, so it passes only once that position has been set to
					// the value precisely.
					buttonArrowLeftScript.Init();
				}
				else if(currentSnapshot < stageSnapTexList.Length - 1 && buttonArrowRightScript.enabled == false)
				{
					// make sure game object's position it's set
					if(buttonArrowLeftTransform.position.x == buttonArrowLeftScript.eXPos + 0.25f)
						buttonArrowRightScript.Init();
				}
				
				// Play a stage selected
				if(loopNewState == INGAME_STATE)
				{
					// Fade out the stage snapshot
					newColor = bgBlackRenderer.material.color;
					// The fade to black runs at 0.5 per second, so it takes about 2 s from a clear
					// overlay.
					newColor.a = newColor.a + (deltaTime * 0.5f);
					// Writes the new alpha back to the material.
					bgBlackRenderer.material.color = newColor;
					
					if(bgBlackRenderer.material.color.a >= 1.0f)
					{
						// Once fully black, the stage is handed over. needInGameFadeIn tells the
						// in-game update to fade the overlay back out.
						needInGameFadeIn = true;
						// Clamped to exactly 1, because the last step can overshoot.
						newColor = bgBlackRenderer.material.color;
						newColor.a = 1.0f;
						bgBlackRenderer.material.color = newColor;
						// The loading text shows over the black screen while assets change.
						textLoading.enabled = true;
						
						// StageHandler.currentStage is 1-based, so snapshot index 4 starts stage
						// 5.
						StageHandler.currentStage = currentSnapshot + 1;
						
						// Activate respawn camera & stage
						ActivateUI(false, true);

						// The menu presentation is cleared before the state is left.
						presentationPlayerScript.Clear (true);
						
						// The exit branch below swaps the assets.
						loopSubState = EXIT_STATE;
					}
				}
			}
			// On Stages State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// Back from the stage list needs no cleanup; the main menu enters without a fade.
				if(loopNewState == MAIN_STATE)
					loopMainState = MAIN_STATE;
				else if(loopNewState == INGAME_STATE)
				{
					// Starting a stage: the arrows are cleared and the menu assets are unloaded
					// before the in-game assets load, so both sets are not held in memory at once.
					// This unload is started but not waited on, unlike the splash's.
					loopMainState = INGAME_STATE;

					// Both arrows are cleared before the menu assets go.
					buttonArrowLeftScript.Clear();
					buttonArrowRightScript.Clear();
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(false);

					// Menu assets are released first.
					UnloadMenuAssets();
					
					// Starts the unload of unused assets; this code does not wait for it.
					Resources.UnloadUnusedAssets();
					// Frees the managed objects left behind.
					GC.Collect();

					// In-game assets load last.
					LoadInGameAssets();
				}

				// Exit bookkeeping. The in-game enter branch reads STAGES_STATE to decide how to
				// start the stage.
				loopSubState = ENTER_STATE;
				// Records that the stage came from the stage list.
				loopPrevState = STAGES_STATE;
				// Clears the pending target.
				loopNewState = NONE;
			}
		}
		/*************************************************************************************************/
		// INGAME_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == INGAME_STATE)
		{
			// On InGame State Enter
			if(loopSubState == ENTER_STATE)
			{
				// Prepare everything to start game
				if(stageScript.stageState == StageHandler.NONE)
				{
					// Start the stage from progress (not from the beginning)
					if(loopPrevState == STAGES_STATE)
						stageScript.Init(true);
					else
						stageScript.Init(false);
					
					// A StageHandler.NONE stage state means a fresh start: Init gets true only
					// when arriving from the stage list. A retry or next stage from a sub-menu
					// gives false.
					AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
					
					// Set checkpoint timer text (up left part of screen)
					timer1 = 0;
					
					// Whole minutes and seconds of the checkpoint time: 95.7 gives minutes 1 and
					// seconds (int)35.7 = 35.
					minutes = (int)(StageHandler.timerCheckPoint / 60);
					// Subtracts the whole minutes, then truncates.
					seconds = (int)(StageHandler.timerCheckPoint - (minutes * 60));
					
					// CHECKPOINT3_STR is used for one-digit seconds and CHECKPOINT2_STR otherwise,
					// so the two cases can be written differently.
					if(seconds >= 10)
						textCheckPointTimer.text = CHECKPOINT1_STR + minutes + CHECKPOINT2_STR + seconds;
					else
						textCheckPointTimer.text = CHECKPOINT1_STR + minutes + CHECKPOINT3_STR + seconds;
					
					
					// Activate inGame UI objects
					textCombo.enabled = false;
					// In-game UI is reset. The combo text starts hidden; the score, timer, pause
					// button and energy bar are shown, and the resume2 button is hidden.
					textScore.enabled = true;
					// The checkpoint timer text is shown.
					textCheckPointTimer.enabled = true;
					
					// The resume2 button starts hidden.
					buttonResume2Renderer.enabled = false;
					// Its collider is disabled too, so it cannot be hit.
					buttonResume2Collider.enabled = false;
						
					// The pause button is shown.
					buttonPauseRenderer.enabled = true;
					// Its collider is enabled so it can be pressed.
					buttonPauseCollider.enabled = true;
						
					// The energy bar's outer part is shown.
					eEnergyBarOutRenderer.enabled = true;
					// The energy bar's inner part is shown.
					eEnergyBarInRenderer.enabled = true;
					
					// Set all texts and ui buttons for animation (down from the top of the screen)
					newPosition = textCombo.transform.position;
					// Start positions: the texts at y 1.1, the pause button at local y -2.9 and
					// the energy bar at -2.8. The fade-in branch of the update slides them to rest
					// at 1, -2.36 and -2.40.
					newPosition.y = 1.1f;
					// Writes the combo text's start position back.
					textCombo.transform.position = newPosition;
					// The same start height for the score text.
					newPosition = textScore.transform.position;
					// Score text start height.
					newPosition.y = 1.1f;
					// Writes the score text's start position back.
					textScore.transform.position = newPosition;
					// The same start height for the checkpoint timer text.
					newPosition = textCheckPointTimer.transform.position;
					// Checkpoint timer text start height.
					newPosition.y = 1.1f;
					// Writes the timer text's start position back.
					textCheckPointTimer.transform.position = newPosition;
					// Local positions are used for the pause button.
					newPosition = buttonPauseTransform.localPosition;
					// Pause button start height.
					newPosition.y = -2.9f;
					// Writes the pause button's start position back.
					buttonPauseTransform.localPosition = newPosition;
					// Local positions are used for the energy bar too.
					newPosition = eEnergyBarOutRenderer.transform.localPosition;
					// Energy bar start height.
					newPosition.y = -2.8f;
					// Writes the energy bar's start position back.
					eEnergyBarOutRenderer.transform.localPosition = newPosition;
					
					// Activate ready for inGame screen
					textLoading.enabled = false;
					// The calibrating text stays up until the fade-in finishes or timer3 passes 1
					// s.
					textCalibrating.enabled = true;
					
					// Drop the iOS achievement being shown
					if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED && currentAchievementIndex != -1)
					{
						// An iOS achievement that was on screen is dropped. Its unlocked flag is
						// cleared so it is not queued again, and timer4 and the index return to
						// idle (-1).
						eCupRenderer.enabled = false;
						// Hides the achievement text.
						textCurrentUnlockedAchievement.enabled = false;
						// Clearing the flag stops it from being queued again.
						achievementsUnlocked[currentAchievementIndex] = false;
						
						// -1 marks the timer as idle.
						timer4 = -1;
						// -1 means no achievement is shown.
						currentAchievementIndex = -1;
					}
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(true);
						
					// Keep the screen awake when coming from the stages state
					if(loopPrevState == STAGES_STATE)
					{
						// Coming from the stage list, mobile screens are kept awake. Coming from a
						// sub-menu, the overlay is black, so the fade-in is requested again.
						if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
							Screen.sleepTimeout = SleepTimeout.NeverSleep;
					}
					else if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE)
						needInGameFadeIn = true;
					
					// The stage has started, so later frames run the update.
					loopSubState = UPDATE_STATE;
				}
				// Stage already running (back from pause)
				else if(stageScript.stageState == StageHandler.UPDATING)
				{
					// An UPDATING stage means a resume from pause. The UI comes back as it was,
					// with the combo text visibility saved at exit. No fade or slide-in runs, and
					// positions are left unchanged.
					AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
					
					// Activate back the inGame UI objects
					textCombo.enabled = needTextCombo;
					// Score text shown again.
					textScore.enabled = true;
					// Timer text shown again.
					textCheckPointTimer.enabled = true;
					
					// The resume2 button stays hidden.
					buttonResume2Renderer.enabled = false;
					// Its collider stays disabled.
					buttonResume2Collider.enabled = false;
						
					// The pause button is shown again.
					buttonPauseRenderer.enabled = true;
					// Its collider is enabled again.
					buttonPauseCollider.enabled = true;
						
					// The energy bar's outer part is shown again.
					eEnergyBarOutRenderer.enabled = true;
					// The energy bar's inner part is shown again.
					eEnergyBarInRenderer.enabled = true;
					
					// Show back the iOS achievement being shown
					if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED && currentAchievementIndex != -1)
					{
						// An iOS achievement hidden on exit is shown again; timer4 was not reset.
						eCupRenderer.enabled = true;
						// Its text is shown again.
						textCurrentUnlockedAchievement.enabled = true;
					}
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(true);
					
					// The stage continues in the update sub-state.
					loopSubState = UPDATE_STATE;
				}
			}
			// On InGame State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Fade in the blackish background from the stage selection
				if(needInGameFadeIn)
				{
					// The fade-in runs the overlay out at 0.75 per second (about 1.33 s). The
					// texts move down 0.1 units per second from 1.1 to 1 (1 s). The pause button
					// rises 0.6 per second from -2.9 to -2.36 (0.9 s), and the energy bar rises
					// 0.5 per second from -2.8 to -2.40 (0.8 s). Pause, game over and stage clear
					// are not checked until this finishes.
					newColor = bgBlackRenderer.material.color;
					// The alpha drops by this frame's share.
					newColor.a = newColor.a - (deltaTime * 0.75f);
					bgBlackRenderer.material.color = newColor;
							
					// The combo text moves down by this frame's step.
					newPosition = textCombo.transform.position;
					// At 0.1 units per second, the 0.1 gap closes in about 1 s.
					newPosition.y = newPosition.y - (deltaTime * 0.1f);
					textCombo.transform.position = newPosition;
					
					// Clamped so the text rests at exactly 1, the value the end test below
					// compares against.
					if(textCombo.transform.position.y < 1)
					{
						newPosition = textCombo.transform.position;
						// Exact resting height.
						newPosition.y = 1;
						textCombo.transform.position = newPosition;
					}
							
					// The score text moves the same way.
					newPosition = textScore.transform.position;
					// Same rate as the combo text.
					newPosition.y = newPosition.y - (deltaTime * 0.1f);
					textScore.transform.position = newPosition;
					
					// Clamped at its resting height.
					if(textScore.transform.position.y < 1)
					{
						newPosition = textScore.transform.position;
						// Exact resting height.
						newPosition.y = 1;
						textScore.transform.position = newPosition;
					}
							
					// The checkpoint timer text moves the same way.
					newPosition = textCheckPointTimer.transform.position;
					// Same rate as the other texts.
					newPosition.y = newPosition.y - (deltaTime * 0.1f);
					textCheckPointTimer.transform.position = newPosition;
					
					// Clamped at its resting height.
					if(textCheckPointTimer.transform.position.y < 1)
					{
						newPosition = textCheckPointTimer.transform.position;
						// Exact resting height.
						newPosition.y = 1;
						textCheckPointTimer.transform.position = newPosition;
					}
							
					// The pause button rises from below.
					newPosition = buttonPauseTransform.localPosition;
					// At 0.6 per second, the 0.54 gap closes in about 0.9 s.
					newPosition.y = newPosition.y + (deltaTime * 0.6f);
					buttonPauseTransform.localPosition = newPosition;
					
					// Clamped at its resting height.
					if(buttonPauseTransform.localPosition.y > -2.36f)
					{
						newPosition = buttonPauseTransform.localPosition;
						// Exact resting height.
						newPosition.y = -2.36f;
						buttonPauseTransform.localPosition = newPosition;
					}
							
					// The energy bar rises from below.
					newPosition = eEnergyBarOutRenderer.transform.localPosition;
					// At 0.5 per second, the 0.4 gap closes in about 0.8 s.
					newPosition.y = newPosition.y + (deltaTime * 0.5f);
					eEnergyBarOutRenderer.transform.localPosition = newPosition;
					
					// Clamped at its resting height.
					if(eEnergyBarOutRenderer.transform.localPosition.y > -2.40f)
					{
						newPosition = eEnergyBarOutRenderer.transform.localPosition;
						// Exact resting height.
						newPosition.y = -2.40f;
						eEnergyBarOutRenderer.transform.localPosition = newPosition;
					}
					
					// The fade ends only when the overlay is clear and the combo text has been
					// clamped to exactly y 1; both usually happen within about 1.33 s.
					if(bgBlackRenderer.material.color.a <= 0)
					{
						// Exact comparison, which works because of the clamp above.
						if(textCombo.transform.position.y == 1)
						{
							// From the next frame the normal in-game logic runs.
							needInGameFadeIn = false;
							
							// The overlay is disabled and its alpha left at 0, ready for the next
							// fade.
							bgBlackRenderer.enabled = false;
							// Alpha is stored back at exactly 0.
							newColor = bgBlackRenderer.material.color;
							newColor.a = 0.0f;
							bgBlackRenderer.material.color = newColor;
							
							// Hides the calibrating text shown at entry.
							textCalibrating.enabled = false;
						}
					}
					
					// Update checkpoint timer text
					if(timer1 != -1)
					{
						// The checkpoint timer still updates once a second during the fade, using
						// the CHECKPOINT strings.
						timer1 += deltaTime;
					
						// Whole minutes of the remaining checkpoint time.
						minutes = (int)(StageHandler.timerCheckPoint / 60);
						// Remaining whole seconds.
						seconds = (int)(StageHandler.timerCheckPoint - (minutes * 60));
					}
					
					// At most one text refresh per second of scaled time.
					if(timer1 >= 1)
					{
						// Restarts the one-second wait.
						timer1 = 0;
						
						// Same text choice as at stage start.
						if(seconds >= 10)
							textCheckPointTimer.text = CHECKPOINT1_STR + minutes + CHECKPOINT2_STR + seconds;
						else
							textCheckPointTimer.text = CHECKPOINT1_STR + minutes + CHECKPOINT3_STR + seconds;
					}
				}
				// Game Over requested - goto Game Over screen
				else if(needGameOverState)
				{
					// Game over waits until the player state is DEAD or NONE. Then the game is
					// paused, and pending pause or stage-clear requests are dropped so they cannot
					// compete.
					if(PlayerHandler.state == PlayerHandler.DEAD || PlayerHandler.state == PlayerHandler.NONE)
					{	
						// Marks the game as paused before the sub-menu opens.
						gameInPause = true;
						// Drops a pending pause request.
						needPauseState = false;
						// Drops a pending stage-clear request.
						needStageClearState = false;
						
						// The exit branch switches to the game over state.
						loopSubState = EXIT_STATE;
						// Read by the in-game exit branch.
						loopNewState = GAMEOVER_STATE;
						
						// Music stops here; the game over exit does not stop it again.
						AudioManager.StopMusic ();
					}
				}
				// Stage Clear requested - goto Stage Clear screen
				else if(needStageClearState)
				{
					// Stage clear only goes ahead while the player is LIVE.
					if(PlayerHandler.state == PlayerHandler.LIVE)
					{
						// Marks the game as paused.
						gameInPause = true;
						// Drops a pending pause request.
						needPauseState = false;
						// Drops a pending game over request.
						needGameOverState = false;
						
						// currentStage is 1-based, so stagesUnlockedList[currentStage] is the next
						// stage's entry: clearing stage 3 checks index 3, which is stage 4. The
						// next stage counts as available if it is within STAGES_COUNT and its
						// entry is not -1.
						if(StageHandler.currentStage + 1 <= StageHandler.STAGES_COUNT)
							if(stagesUnlockedList[StageHandler.currentStage] != -1)
								isNextStageAvailable = true;
						
						// The exit branch switches to the stage clear state.
						loopSubState = EXIT_STATE;
						// Read by the in-game exit branch.
						loopNewState = STAGECLEAR_STATE;
						
						// Music stops before the victory sound plays.
						AudioManager.StopMusic();
						// The victory sound plays.
						AudioManager.PlaySoundFX(AudioManager.COMET_VICTORY_FANFARE);
					}
				}
				else
				{
					// Get game pause state
					if(!gameInPause && ((needPauseState == true) || (buttonPause == true) || Input.GetKeyDown(KeyCode.Escape)) &&
					   PlayerHandler.state == PlayerHandler.LIVE && stageScript.stageState == StageHandler.UPDATING)
					{
						// Pause can be triggered by needPauseState, the pause button or Escape. It
						// works only when the game is not already paused, the player is LIVE and
						// the stage is UPDATING.
						gameInPause = true;
						
						// needPauseState is forced to true. It stays true until the pause exit has
						// hidden the sub-menu, which keeps that exit's fade-to-black branch from
						// running before then.
						if(!needPauseState)
							needPauseState = true;
							
						// Animates the pause button only when it was the trigger.
						if(buttonPause == true)
							buttonPauseScript.buttonPressed();
						
						
						// Clears pending game over and stage-clear requests.
						needGameOverState = false;
						needStageClearState = false;
						
						// The exit branch switches to the pause state.
						loopSubState = EXIT_STATE;
						// Read by the in-game exit branch.
						loopNewState = PAUSE_STATE;
						
						// Music is paused, not stopped, so resuming can continue it.
						AudioManager.PauseMusic ();
					}
					else
					{
						// Update checkpoint timer text
						if(timer1 != -1)
						{
							// timer1 is -1 once the countdown has shown 0:00. Then minutes and
							// seconds are not recomputed and stay 0.
							timer1 += deltaTime;
						
							// Whole minutes of the remaining checkpoint time.
							minutes = (int)(StageHandler.timerCheckPoint / 60);
							// Remaining whole seconds.
							seconds = (int)(StageHandler.timerCheckPoint - (minutes * 60));
						}
						
						// The text refreshes at most once per second of scaled time.
						if(timer1 >= 1)
						{
							// Restarts the one-second wait.
							timer1 = 0;
							
							// This text is built from literals instead of the CHECKPOINT strings:
							// 65 s gives minutes 1 and seconds 5, shown as 01:05.
							if(seconds >= 10)
								textCheckPointTimer.text = "0" + minutes + ":" + seconds;
							else
								textCheckPointTimer.text = "0" + minutes + ":0" + seconds;
									
							// At 0:00 timer1 is set to -1, which stops further refreshes; the beep
							// below still plays on this refresh.
							if(minutes == 0 && seconds == 0) timer1 = -1;

							// Play time beep SFX during the last 5 seconds
			                if(minutes == 0 && seconds <= 5)
	                            AudioManager.PlaySoundFX(AudioManager.TIME_BEEP);					
						}
						
						// Check the needs of showing the time out text
						if(minutes <= 0 && seconds <= 0)
						{
							// The time-out text appears once the countdown is at zero and the
							// player is DEAD.
							if(PlayerHandler.state == PlayerHandler.DEAD)
								textTimeOut.enabled = true;
						}
							
						// Check the needs of showing the time bonus text
						if(needTimeBonusText > 0)
						{
							// On the first frame of a time bonus, "+N sec" is shown and timer1 is
							// reset to 0. That delays the next timer refresh by up to a second,
							// and if the countdown had stopped at -1 it starts refreshing again.
							if(timer2 == 0)
							{
								textTimeBonus.enabled = true;
								// For example, a bonus of 5 shows as +5 sec.
								textTimeBonus.text = "+" + needTimeBonusText + " sec";
								// Resets the refresh wait.
								timer1 = 0;
							}
							
							// timer2 measures how long the bonus text has been on screen.
							timer2 += deltaTime;
							
							// After 3 seconds the text is hidden and both values reset, so the
							// next bonus shows again.
							if(timer2 >= 3)
							{
								// Ready for the next bonus.
								timer2 = 0;
								// Hides the bonus text.
								textTimeBonus.enabled = false;
								// Clears the pending bonus.
								needTimeBonusText = 0;
							}
						}
							
						// Check other reasons to deactivated the ready text
						if(timer3 != -1)
						{
							// timer3 is set to 0 when a pause ends, and -1 means idle. The
							// calibrating text shown then is hidden after 1 s.
							timer3 += deltaTime;
							
							// Waits just over a second.
							if(timer3 > 1)
							{
								// Back to idle.
								timer3 = -1;
								
								// Hides the calibrating text.
								textCalibrating.enabled = false;
							}
						}
							
						if(buttonResume2 == true)
						{
							// Resume2 ends a how-to pause that never left INGAME_STATE. It
							// unpauses and swaps the resume2 button back to the pause button.
							buttonResume2Script.buttonPressed();
							
							// Clears any pending how-to pause.
							needHowToPlayPause = false;		
							// The game runs again.
							gameInPause = false;
							
							// Hides the resume2 button.
							buttonResume2Renderer.enabled = false;
							// Disables its collider.
							buttonResume2Collider.enabled = false;
							
							// The pause button is shown again.
							buttonPauseRenderer.enabled = true;
							// Its collider is enabled again.
							buttonPauseCollider.enabled = true;
						}
						else if(needHowToPlayPause)
						{
							// A raised needHowToPlayPause pauses in place, without a state change
							// or a timeScale change, and shows the resume2 button in place of
							// pause.
							needHowToPlayPause = false;		
							// Marks the game as paused.
							gameInPause = true;
							
							// Shows the resume2 button.
							buttonResume2Renderer.enabled = true;
							// Enables its collider.
							buttonResume2Collider.enabled = true;
							
							// Hides the pause button.
							buttonPauseRenderer.enabled = false;
							// Disables its collider.
							buttonPauseCollider.enabled = false;
						}
					}
				}
					
				// update social services
				if(SocialGaming.state == SocialGaming.CONNECTED)
				{
        			// Runs every in-game update frame while connected, including during the
        			// fade-in.
        			SocialGaming.UpdateSocialGaming();
				}
				
				// update iOS social gaming achievements
				if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED)
				{
					// iOS achievement banner. timer4 is -1 while idle and counts up while one is
					// shown. When idle, the lowest-index unlocked achievement is shown for 2
					// seconds, then its flag is cleared so the next one is picked. For example,
					// with flags 3 and 16 set, index 3 shows first and index 16 two seconds later.
					if(timer4 != -1)
						timer4 += deltaTime;
					
					// do new achievements queueing only when no achievements are being shown
					if(timer4 == -1 && currentAchievementIndex == -1)
					{
						// Stays null when nothing is unlocked; then currentAchievementIndex stays
						// -1 and nothing is shown.
						string achievementStr = null;
						
						if(achievementsUnlocked[0] == true)
						{
							// Each index in the chain below maps to a fixed display string; only
							// the lowest unlocked index is taken.
							achievementStr = "energy eater novice";
							// Marks index 0 as the one on display.
							currentAchievementIndex = 0;
						}
						else if(achievementsUnlocked[1] == true)
						{
							// Reached only when index 0 is not set.
							achievementStr = "energy eater advance";
							// Marks index 1 as the one on display.
							currentAchievementIndex = 1;
						}
						else if(achievementsUnlocked[2] == true)
						{
							// Checked only when indices 0 and 1 are not set.
							achievementStr = "energy eater expert";
							// Marks index 2 as the one on display.
							currentAchievementIndex = 2;
						}
						else if(achievementsUnlocked[3] == true)
						{
							// Same pattern for index 3.
							achievementStr = "energy eater master";
							// Marks index 3 as the one on display.
							currentAchievementIndex = 3;
						}
						else if(achievementsUnlocked[4] == true)
						{
							// Same pattern for index 4.
							achievementStr = "energy eater god";
							// Marks index 4 as the one on display.
							currentAchievementIndex = 4;
						}
						else if(achievementsUnlocked[5] == true)
						{
							// Same pattern for index 5.
							achievementStr = "birds killer junior";
							// Marks index 5 as the one on display.
							currentAchievementIndex = 5;
						}
						else if(achievementsUnlocked[6] == true)
						{
							// Same pattern for index 6.
							achievementStr = "birds killer master";
							// Marks index 6 as the one on display.
							currentAchievementIndex = 6;
						}
						else if(achievementsUnlocked[7] == true)
						{
							// Same pattern for index 7.
							achievementStr = "bubbles popper junior";
							// Marks index 7 as the one on display.
							currentAchievementIndex = 7;
						}
						else if(achievementsUnlocked[8] == true)
						{
							// Same pattern for index 8.
							achievementStr = "bubbles popper master";
							// Marks index 8 as the one on display.
							currentAchievementIndex = 8;
						}
						else if(achievementsUnlocked[9] == true)
						{
							// Same pattern for index 9.
							achievementStr = "bulldozer junior";
							// Marks index 9 as the one on display.
							currentAchievementIndex = 9;
						}
						else if(achievementsUnlocked[10] == true)
						{
							// Same pattern for index 10.
							achievementStr = "bulldozer master";
							// Marks index 10 as the one on display.
							currentAchievementIndex = 10;
						}
						else if(achievementsUnlocked[11] == true)
						{
							// Same pattern for index 11.
							achievementStr = "energy chain novice";
							// Marks index 11 as the one on display.
							currentAchievementIndex = 11;
						}
						else if(achievementsUnlocked[12] == true)
						{
							// Same pattern for index 12.
							achievementStr = "energy chain advance";
							// Marks index 12 as the one on display.
							currentAchievementIndex = 12;
						}
						else if(achievementsUnlocked[13] == true)
						{
							// Same pattern for index 13.
							achievementStr = "energy chain expert";
							// Marks index 13 as the one on display.
							currentAchievementIndex = 13;
						}
						else if(achievementsUnlocked[14] == true)
						{
							// Same pattern for index 14.
							achievementStr = "energy chain master";
							// Marks index 14 as the one on display.
							currentAchievementIndex = 14;
						}
						else if(achievementsUnlocked[15] == true)
						{
							// Same pattern for index 15.
							achievementStr = "energy chain god";
							// Marks index 15 as the one on display.
							currentAchievementIndex = 15;
						}
						else if(achievementsUnlocked[16] == true)
						{
							// From index 16 on, the strings follow the world count.
							achievementStr = "world 1 complete";
							// Marks index 16 as the one on display.
							currentAchievementIndex = 16;
						}
						else if(achievementsUnlocked[17] == true)
						{
							// Same pattern for index 17.
							achievementStr = "world 2 complete";
							// Marks index 17 as the one on display.
							currentAchievementIndex = 17;
						}
						else if(achievementsUnlocked[18] == true)
						{
							// Same pattern for index 18.
							achievementStr = "world 3 complete";
							// Marks index 18 as the one on display.
							currentAchievementIndex = 18;
						}
						else if(achievementsUnlocked[19] == true)
						{
							// Same pattern for index 19.
							achievementStr = "world 4 complete";
							// Marks index 19 as the one on display.
							currentAchievementIndex = 19;
						}
						else if(achievementsUnlocked[20] == true)
						{
							// Same pattern for index 20.
							achievementStr = "world 5 complete";
							// Marks index 20 as the one on display.
							currentAchievementIndex = 20;
						}
						else if(achievementsUnlocked[21] == true)
						{
							// Same pattern for index 21.
							achievementStr = "world 6 complete";
							// Marks index 21 as the one on display.
							currentAchievementIndex = 21;
						}
						else if(achievementsUnlocked[22] == true)
						{
							// From index 22 on, the six worlds repeat with a second string each.
							achievementStr = "world 1 perfect";
							// Marks index 22 as the one on display.
							currentAchievementIndex = 22;
						}
						else if(achievementsUnlocked[23] == true)
						{
							// Same pattern for index 23.
							achievementStr = "world 2 perfect";
							// Marks index 23 as the one on display.
							currentAchievementIndex = 23;
						}
						else if(achievementsUnlocked[24] == true)
						{
							// Same pattern for index 24.
							achievementStr = "world 3 perfect";
							// Marks index 24 as the one on display.
							currentAchievementIndex = 24;
						}
						else if(achievementsUnlocked[25] == true)
						{
							// Same pattern for index 25.
							achievementStr = "world 4 perfect";
							// Marks index 25 as the one on display.
							currentAchievementIndex = 25;
						}
						else if(achievementsUnlocked[26] == true)
						{
							// Same pattern for index 26.
							achievementStr = "world 5 perfect";
							// Marks index 26 as the one on display.
							currentAchievementIndex = 26;
						}
						else if(achievementsUnlocked[27] == true)
						{
							// Index 27 is the last one checked.
							achievementStr = "world 6 perfect";
							// Marks index 27 as the one on display.
							currentAchievementIndex = 27;
						}
						
							
						// Starts the 2-second display only if an achievement was picked.
						if(currentAchievementIndex != -1)
						{
							// timer4 starts counting the display time.
							timer4 = 0;
							
							// Shows the cup.
							eCupRenderer.enabled = true;
							// Shows the achievement text.
							textCurrentUnlockedAchievement.enabled = true;
							
							// Sets the text to the chosen string.
							textCurrentUnlockedAchievement.text = achievementStr;
						}
					}
						
					// After 2 seconds the banner hides and the shown flag clears; the next frame
					// can then queue another one.
					if(timer4 >= 2)
					{
						// Hides the cup.
						eCupRenderer.enabled = false;
						// Hides the achievement text.
						textCurrentUnlockedAchievement.enabled = false;
						// Clearing the flag stops it from being shown again.
						achievementsUnlocked[currentAchievementIndex] = false;
						
						// Back to idle.
						timer4 = -1;
						// -1 means nothing is on display.
						currentAchievementIndex = -1;
					}
				}
			}
			// On InGame State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// The combo text's visibility is saved before everything is hidden, so resuming
				// from pause can restore it.
				needTextCombo = textCombo.enabled;
				
				// All in-game texts, buttons and the energy bar are hidden while a sub-menu is
				// open.
				textCombo.enabled = false;
				// Hides the score text.
				textScore.enabled = false;
				// Hides the checkpoint timer text.
				textCheckPointTimer.enabled = false;
				// Hides the time-out text.
				textTimeOut.enabled = false;
				// Hides the time bonus text.
				textTimeBonus.enabled = false;
				// Hides the calibrating text.
				textCalibrating.enabled = false;
						
				// Hides the resume2 button.
				buttonResume2Renderer.enabled = false;
				// Disables its collider.
				buttonResume2Collider.enabled = false;
						
				// Hides the pause button.
				buttonPauseRenderer.enabled = false;
				// Disables its collider.
				buttonPauseCollider.enabled = false;
						
				// Hides the energy bar's outer part.
				eEnergyBarOutRenderer.enabled = false;
				// Hides the energy bar's inner part.
				eEnergyBarInRenderer.enabled = false;
				
				// update iOS social gaming achievements
				if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED)
				{
					// The iOS banner is hidden but its timer and index are kept, so a resume can
					// show it again.
					eCupRenderer.enabled = false;
					// Hides the achievement text.
					textCurrentUnlockedAchievement.enabled = false;
				}

				// Only pause, game over and stage clear are targets from in-game.
				if(loopNewState == PAUSE_STATE)
					loopMainState = PAUSE_STATE;
				else if(loopNewState == GAMEOVER_STATE)
					loopMainState = GAMEOVER_STATE;
				else if(loopNewState == STAGECLEAR_STATE)
					loopMainState = STAGECLEAR_STATE;
				
				// Exit bookkeeping. The sub-menu's enter branch runs on the next frame.
				loopSubState = ENTER_STATE;
				// Records that the sub-menu came from in-game.
				loopPrevState = INGAME_STATE;
				// Clears the pending target.
				loopNewState = NONE;
			}
		}
		/*************************************************************************************************/
		// PAUSE_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == PAUSE_STATE)
		{
			// On Pause State Enter
			if(loopSubState == ENTER_STATE)
			{
				// ShowInGameSubMenu is called every frame until it returns true. Only then is time
				// frozen, which sets deltaTime to 0 for the rest of the pause.
				if(ShowInGameSubMenu())
				{
					// Freezes scaled time.
					Time.timeScale = 0.0f;
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(false);
					
					// The pause menu now waits for a button.
					loopSubState = UPDATE_STATE;
				}
			}
			// On Pause State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Check buttons or android back button
				if(buttonResume == true || Input.GetKeyDown(KeyCode.Escape))
				{
					// Resume or Escape restores timeScale first, so the deltaTime-driven work in
					// the exit branch can advance.
					Time.timeScale = 1;
					
					// Only a real button press plays feedback.
					if(buttonResume == true) buttonResumeScript.buttonPressed();
					
					// The exit branch hides the sub-menu.
					loopSubState = EXIT_STATE;
					// Resume returns to in-game.
					loopNewState = INGAME_STATE;
				}
				else if(buttonMenu == true)
				{
					// To the main menu: the game is unpaused and the stage cleared, and
					// currentStage goes back to NONE.
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the menu button.
					buttonMenuScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					// No stage is selected after this.
					StageHandler.currentStage = StageHandler.NONE;
					
					// The exit branch fades out and switches to the menu.
					loopSubState = EXIT_STATE;
					// Target is the main menu.
					loopNewState = MAIN_STATE;
				}
				else if(buttonRetry == true)
				{
					// Retry clears the stage but keeps StageHandler.currentStage, so in-game entry
					// starts the same stage again with Init(false).
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the retry button.
					buttonRetryScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					
					// The exit branch fades out before the restart.
					loopSubState = EXIT_STATE;
					// Retry stays in game.
					loopNewState = INGAME_STATE;
				}
				else if(buttonFrameInGame == true)
				{
					// Refreshes the frame's statistics without leaving the state.
					UpdateInGameUIFrameStats();
				}
				
				// update social services
				if(SocialGaming.state == SocialGaming.CONNECTED)
				{
        			// Keeps social services updated while paused.
        			SocialGaming.UpdateSocialGaming();
				}
			}
			// On Pause State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// HideInGameSubMenu is called each frame until it returns true. On a resume the
				// stage is still UPDATING, so the game continues after a 1-second calibrating text
				// and an accelerometer recalibration. Menu or retry cleared the stage instead, so
				// the overlay is enabled and, with needPauseState now false, later frames take the
				// fade-to-black branch.
				if(HideInGameSubMenu())
				{
					// Clearing this is what lets the fade branch below run on later frames.
					needPauseState = false;
					
					if(stageScript.stageState == StageHandler.UPDATING)
					{
						// Unpauses the game.
						gameInPause = false;
						
						// timer3 at 0 makes in-game hide the calibrating text after about 1
						// second.
						timer3 = 0;
						// Shows the calibrating text during recalibration.
						textCalibrating.enabled = true;
						// Recalibrates the accelerometer before play continues.
						PlayerHandler.CalibrateAccelerometer();

						// Resume only goes back to in-game.
						if(loopNewState == INGAME_STATE)
							loopMainState = INGAME_STATE;
					
						// The in-game enter branch takes its UPDATING path.
						loopSubState = ENTER_STATE;
						// Records that in-game came from pause.
						loopPrevState = PAUSE_STATE;
						// Clears the pending target.
						loopNewState = NONE;
					}
					else
						bgBlackRenderer.enabled = true;
				}
				else if(!needPauseState)
				{
					// Fades to black at 0.5 per second, about 2 s. The loading text appears once
					// alpha passes 0.8.
					newColor = bgBlackRenderer.material.color;
					// The alpha rises by this frame's share.
					newColor.a = newColor.a + (deltaTime * 0.5f);
					bgBlackRenderer.material.color = newColor;
			
					// Alpha is clamped to exactly 1 only after it passes 1. The switch below tests
					// for exactly 1.0, so it fires on the frame after that clamp.
					if(bgBlackRenderer.material.color.a > 1.0f)
					{
						newColor = bgBlackRenderer.material.color;
						// Exact opaque value.
						newColor.a = 1;
						bgBlackRenderer.material.color = newColor;
						// Shows the loading text.
						textLoading.enabled = true;
					}
					else if(bgBlackRenderer.material.color.a > 0.8f)
						textLoading.enabled = true;
			
					// The switch waits until the stage reports this state and the screen is fully
					// black.
					if(stageScript.stageState == NONE)
					{
						if(bgBlackRenderer.material.color.a == 1.0f)
						{
							// Music stops before the switch.
							AudioManager.StopMusic ();
							
							// The camera is cleared.
							camScript.Clear();
							
							if(loopNewState == MAIN_STATE)
							{
								// To the menu: the stage is cleared with ClearFinal(true) and
								// screen sleep goes back to the system setting. In-game assets
								// unload before the menu assets load, and menu music starts. The
								// main menu's enter branch sees PAUSE_STATE and fades the overlay
								// out.
								loopMainState = MAIN_STATE;

								// Final stage cleanup for the return to the menu.
								stageScript.ClearFinal(true);
								
								// Restore the screen sleep setting
								if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
									Screen.sleepTimeout = SleepTimeout.SystemSetting;
								
								// In-game assets are released first.
								UnloadInGameAssets();
						
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();

								// Menu assets load last.
								LoadMenuAssets();
								
								// Menu music starts.
								AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
								
								// Android banner
								if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
									AdMobAndroid.hideBanner(true);
							}
							else if(loopNewState == INGAME_STATE)
							{
								// Retry keeps the in-game assets loaded and only runs
								// ClearFinal(false) plus a collect. The in-game enter branch then
								// restarts the stage and requests the fade-in.
								loopMainState = INGAME_STATE;

								// Final stage cleanup for a restart.
								stageScript.ClearFinal (false);
								
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();
							}
							
							// Exit bookkeeping for the pause.
							loopSubState = ENTER_STATE;
							// Records that the next state came from pause.
							loopPrevState = PAUSE_STATE;
							// Clears the pending target.
							loopNewState = NONE;
						}
					}
				}
			}
		}
		/*************************************************************************************************/
		// GAMEOVER_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == GAMEOVER_STATE)
		{
			// On Game Over State Enter
			if(loopSubState == ENTER_STATE)
			{
				// Same entry as pause: the sub-menu is shown over several frames, then time is
				// frozen.
				if(ShowInGameSubMenu())
				{
					// Freezes scaled time.
					Time.timeScale = 0.0f;
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(false);
					
					// The game over menu now waits for a button.
					loopSubState = UPDATE_STATE;
				}
			}
			// On Game Over State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Check buttons
				if(buttonMenu == true)
				{
					// Same handling as the pause menu's menu button.
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the menu button.
					buttonMenuScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					// No stage is selected after this.
					StageHandler.currentStage = StageHandler.NONE;
					
					// The exit branch fades out.
					loopSubState = EXIT_STATE;
					// Target is the main menu.
					loopNewState = MAIN_STATE;
				}
				else if(buttonRetry == true)
				{
					// Retry keeps currentStage, as in the pause menu.
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the retry button.
					buttonRetryScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					
					// The exit branch fades out.
					loopSubState = EXIT_STATE;
					// Retry stays in game.
					loopNewState = INGAME_STATE;
				}
				else if(buttonFrameInGame == true)
				{
					// Refreshes the frame's statistics.
					UpdateInGameUIFrameStats();
				}
				
				// update social services
				if(SocialGaming.state == SocialGaming.CONNECTED)
				{
        			// Keeps social services updated here too.
        			SocialGaming.UpdateSocialGaming();
				}
			}
			// On Game Over State Exit
			else if(loopSubState == EXIT_STATE)
			{
				// Unlike pause there is no resume path. Once the sub-menu is hidden, the overlay
				// is enabled and the fade to black always follows.
				if(HideInGameSubMenu())
				{
					// Clearing this lets the fade branch run on later frames.
					needGameOverState = false;
					// The overlay must be on before it can fade in.
					bgBlackRenderer.enabled = true;
				}
				else if(!needGameOverState)
				{
					// Same 0.5 per second fade and loading-text threshold as the pause exit.
					newColor = bgBlackRenderer.material.color;
					// The alpha rises by this frame's share.
					newColor.a = newColor.a + (deltaTime * 0.5f);
					bgBlackRenderer.material.color = newColor;
			
					// Clamped only after passing 1; the switch below needs exactly 1.0.
					if(bgBlackRenderer.material.color.a > 1.0f)
					{
						newColor = bgBlackRenderer.material.color;
						// Exact opaque value.
						newColor.a = 1;
						bgBlackRenderer.material.color = newColor;
						// Shows the loading text.
						textLoading.enabled = true;
					}
					else if(bgBlackRenderer.material.color.a > 0.8f)
						textLoading.enabled = true;
			
					// Waits for the stage to report this state with the screen fully black.
					if(stageScript.stageState == NONE)
					{
						// Music is not stopped here; it was already stopped when game over was
						// requested.
						if(bgBlackRenderer.material.color.a == 1.0f)
						{
							// The camera is cleared.
							camScript.Clear();
							
							if(loopNewState == MAIN_STATE)
							{
								// Same switch to the menu as the pause exit: final cleanup, sleep
								// restored, asset swap, menu music.
								loopMainState = MAIN_STATE;

								// Final stage cleanup for the return to the menu.
								stageScript.ClearFinal(true);
								
								// Restore the screen sleep setting
								if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
									Screen.sleepTimeout = SleepTimeout.SystemSetting;
								
								// In-game assets are released first.
								UnloadInGameAssets();
						
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();

								// Menu assets load last.
								LoadMenuAssets();
								
								// Menu music starts.
								AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
								
								// Android banner
								if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
									AdMobAndroid.hideBanner(true);
							}
							else if(loopNewState == INGAME_STATE)
							{
								// Same retry path as the pause exit: in-game assets stay loaded.
								loopMainState = INGAME_STATE;

								// Final stage cleanup for a restart.
								stageScript.ClearFinal (false);
								
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();
							}
							
							// Exit bookkeeping for game over.
							loopSubState = ENTER_STATE;
							// Records that the next state came from game over.
							loopPrevState = GAMEOVER_STATE;
							// Clears the pending target.
							loopNewState = NONE;
						}
					}
				}
			}
		}
		/*************************************************************************************************/
		// STAGECLEAR_STATE LOOP
		/*************************************************************************************************/
		else if(loopMainState == STAGECLEAR_STATE)
		{
			// On Stage Clear State Enter
			if(loopSubState == ENTER_STATE)
			{
				// Same entry as pause and game over.
				if(ShowInGameSubMenu())
				{
					// Freezes scaled time.
					Time.timeScale = 0.0f;
					
					// Android banner
					if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
						AdMobAndroid.hideBanner(false);
					
					// The stage clear menu now waits for a button.
					loopSubState = UPDATE_STATE;
				}
			}
			// On Stage Clear State Update
			else if(loopSubState == UPDATE_STATE)
			{
				// Check buttons
				if(buttonMenu == true)
				{
					// Same handling as the pause menu's menu button.
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the menu button.
					buttonMenuScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					// No stage is selected after this.
					StageHandler.currentStage = StageHandler.NONE;
					
					// The exit branch fades out.
					loopSubState = EXIT_STATE;
					// Target is the main menu.
					loopNewState = MAIN_STATE;
				}
				else if(buttonRetry == true)
				{
					// Retry replays the stage just cleared.
					gameInPause = false;
					// Restores normal time.
					Time.timeScale = 1;
					
					// Animates the retry button.
					buttonRetryScript.buttonPressed();
					// Clears the stage.
					stageScript.Clear();
					
					// The exit branch fades out.
					loopSubState = EXIT_STATE;
					// Retry stays in game.
					loopNewState = INGAME_STATE;
				}
				else if(buttonNextStage == true)
				{
					// currentStage is 1-based, so this entry belongs to the next stage; a locked
					// next stage ignores the button. For example, after stage 3, index 3 (stage 4)
					// must be 1 or 2.
					if(stagesUnlockedList[StageHandler.currentStage] == 1 ||
					   stagesUnlockedList[StageHandler.currentStage] == 2)
					{
						// Unpauses the game.
						gameInPause = false;
						// Restores normal time.
						Time.timeScale = 1;
						
						// Animates the next stage button.
						buttonNextStageScript.buttonPressed();
						// Clears the current stage.
						stageScript.Clear();
						// Moves on to the next stage.
						StageHandler.currentStage++;
						
						// Capped: a value of STAGES_COUNT + 1 is set back to STAGES_COUNT.
						if(StageHandler.currentStage >= StageHandler.STAGES_COUNT + 1)
							StageHandler.currentStage = StageHandler.STAGES_COUNT;
						
						// The exit branch fades out before the next stage starts.
						loopSubState = EXIT_STATE;
						// Next stage stays in game.
						loopNewState = INGAME_STATE;
					}
				}
				else if(buttonFrameInGame == true)
				{
					// Refreshes the frame's statistics.
					UpdateInGameUIFrameStats();
				}
				
				// update social services
				if(SocialGaming.state == SocialGaming.CONNECTED)
				{
        			// Keeps social services updated here too.
        			SocialGaming.UpdateSocialGaming();
				}
			}
			// On Stage Clear State Exit
			else if(loopSubState == EXIT_STATE)
			{
				if(HideInGameSubMenu())
				{
					// isNextStageAvailable is also reset, so the next stage clear works it out
					// again.
					needStageClearState = false;
					isNextStageAvailable = false;
					// The overlay must be on before it can fade in.
					bgBlackRenderer.enabled = true;
				}
				else if(!needStageClearState)
				{
					// Same fade-to-black as the other sub-menu exits.
					newColor = bgBlackRenderer.material.color;
					// The alpha rises by this frame's share.
					newColor.a = newColor.a + (deltaTime * 0.5f);
					bgBlackRenderer.material.color = newColor;
			
					// Clamped only after passing 1; the switch below needs exactly 1.0.
					if(bgBlackRenderer.material.color.a > 1.0f)
					{
						newColor = bgBlackRenderer.material.color;
						// Exact opaque value.
						newColor.a = 1;
						bgBlackRenderer.material.color = newColor;
						// Shows the loading text.
						textLoading.enabled = true;
					}
					else if(bgBlackRenderer.material.color.a > 0.8f)
						textLoading.enabled = true;
			
					// Waits for the stage to report this state with the screen fully black.
					if(stageScript.stageState == NONE)
					{
						if(bgBlackRenderer.material.color.a == 1.0f)
						{
							// Music was stopped when stage clear was requested; the camera is
							// cleared here.
							camScript.Clear();
							
							if(loopNewState == MAIN_STATE)
							{
								// Same return to the menu as the other sub-menu exits.
								loopMainState = MAIN_STATE;

								// Final stage cleanup for the return to the menu.
								stageScript.ClearFinal(true);
								
								// Restore the screen sleep setting
								if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
									Screen.sleepTimeout = SleepTimeout.SystemSetting;
								
								// In-game assets are released first.
								UnloadInGameAssets();
						
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();

								// Menu assets load last.
								LoadMenuAssets();
								
								// Menu music starts.
								AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
								
								// Android banner
								if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && isBannerCreated) 
									AdMobAndroid.hideBanner(true);
							}
							else if(loopNewState == INGAME_STATE)
							{
								// Retry and next stage both end up here. The in-game enter branch
								// reads StageHandler.currentStage, which next stage has already
								// moved on.
								loopMainState = INGAME_STATE;

								// Final stage cleanup for a restart or the next stage.
								stageScript.ClearFinal (false);
								
								// Starts the unload of unused assets.
								Resources.UnloadUnusedAssets();
								// Frees the managed objects left behind.
								GC.Collect();
							}
							
							// Exit bookkeeping for stage clear.
							loopSubState = ENTER_STATE;
							// Records that the next state came from stage clear.
							loopPrevState = STAGECLEAR_STATE;
							// Clears the pending target.
							loopNewState = NONE;
						}
					}
				}
			}
		}
	}
}
