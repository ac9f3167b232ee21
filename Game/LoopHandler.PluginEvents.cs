/*
 * Handles callbacks from alert dialogs, billing and the banner-ad plugin for the game loop.
 * Purchase events store each unlock flag in PlayerPrefs, then copy it into the in-memory fields,
 * the stage list and the store buttons and texts. Refund events undo that work, and a cancelled
 * purchase is routed to the refund handler, so both leave the same state behind.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	
	private void AntiPiracyCheck() {
	}
	
	/// <summary>
	/// Acts on the button label it receives. Any label other than "Quit", "Retry" or "Clear" does
	/// nothing. "Retry" also resets timer1 to 0.
	/// </summary>
	private void AlertButtonClickedEvent(string positiveButton) {
		if (positiveButton == "Quit") {
			Application.Quit();
		} else if (positiveButton == "Retry") {
			AntiPiracyCheck();
			timer1 = 0;
		} else if (positiveButton == "Clear") {
			ClearUserData();
		}
	}
	
	/// <summary>
	/// Uses the same label dispatch as AlertButtonClickedEvent, so a change to one of the two
	/// handlers should be copied to the other.
	/// </summary>
	private void AlertButtonClicked(string text) {
		if (text == "Quit") {
			Application.Quit();
		} else if (text == "Retry") {
			AntiPiracyCheck();
			timer1 = 0;
		} else if (text == "Clear") {
			ClearUserData();
		}
	}
	
	private void BillingSupportedEvent(bool isSupported) {
		this.isInAppBillingSupported = isSupported;
	}
	
	private void PurchaseSignatureVerifiedEvent(string signedData, string signature) {
	}
	
	/// <summary>
	/// Product ids must match exactly. Any other id leaves every piece of state unchanged.
	/// </summary>
	private void PurchaseSucceededEvent(string productId) {
		if (productId == "content_1_no.ads") {
			PlayerPrefs.SetInt("content_1_no.ads", 1);
			isContent1Unlocked = true;
			// The flag is cleared together with the destroy call, so a later refund knows it has
			// to recreate the banner.
			if (isBannerCreated) {
				isBannerCreated = false;
				AdMobAndroid.destroyBanner();
			}
			buttonBuy1Renderer.gameObject.active = false;
			storeText1.text = "- All banners removed!";
		} else if (productId == "content_2_unlock.all.stages") {
			PlayerPrefs.SetInt("content_2_unlock.all.stages", 1);
			isContent2Unlocked = true;
			// Stage 10 is set to 1 only when the stored stage 9 flag is nonzero; otherwise it is
			// set to 0. Stages 11 to 18 are always set to 0, moving them off the -1 that a refund
			// writes.
			if (PlayerPrefs.GetInt("stage9-unlock", 0) == 0)
			 	PlayerPrefs.SetInt("stage10-unlock", 0);
			else
				PlayerPrefs.SetInt("stage10-unlock", 1);
			PlayerPrefs.SetInt("stage11-unlock", 0);
			PlayerPrefs.SetInt("stage12-unlock", 0);
			PlayerPrefs.SetInt("stage13-unlock", 0);	
			PlayerPrefs.SetInt("stage14-unlock", 0);
			PlayerPrefs.SetInt("stage15-unlock", 0);
			PlayerPrefs.SetInt("stage16-unlock", 0);
			PlayerPrefs.SetInt("stage17-unlock", 0);
			PlayerPrefs.SetInt("stage18-unlock", 0);
			// The list is zero-based, so stage N sits at index N-1; for example, "stage10-unlock"
			// goes to index 9.
			stagesUnlockedList[9] = PlayerPrefs.GetInt("stage10-unlock", 0);
			stagesUnlockedList[10] = PlayerPrefs.GetInt("stage11-unlock", 0);
			stagesUnlockedList[11] = PlayerPrefs.GetInt("stage12-unlock", 0);
			stagesUnlockedList[12] = PlayerPrefs.GetInt("stage13-unlock", 0);
			stagesUnlockedList[13] = PlayerPrefs.GetInt("stage14-unlock", 0);
			stagesUnlockedList[14] = PlayerPrefs.GetInt("stage15-unlock", 0);
			stagesUnlockedList[15] = PlayerPrefs.GetInt("stage16-unlock", 0);
			stagesUnlockedList[16] = PlayerPrefs.GetInt("stage17-unlock", 0);
			stagesUnlockedList[17] = PlayerPrefs.GetInt("stage18-unlock", 0);
			buttonBuy2Renderer.gameObject.active = false;
			storeText2.text = "- All stages unlocked!";		
		}
	}
	
	private void PurchaseCancelledEvent(string productId) {
		// Reusing the refund path puts the ads and stages back to their locked state.
		PurchaseRefundedEvent(productId);
	}
	
	private void PurchaseRefundedEvent(string productId) {
		if (productId == "content_1_no.ads") {
			PlayerPrefs.SetInt("content_1_no.ads", 0);
			isContent1Unlocked = false;
			if (!isBannerCreated) {
				isBannerCreated = true;
				// The x position is half the width minus 160 units scaled by density. For example,
				// width 1080 and density 2 give 540 - 320 = 220. The y position is the height
				// minus 50 scaled units, so height 1920 gives 1820. Screen.width/2 uses integer
				// division.
				var density = AdMobAndroid.getScreenDensity();
				AdMobAndroid.createBanner( AdMobAndroidAd.Banner, Screen.width/2-160*density, Screen.height-50*density);
			}
			buttonBuy1Renderer.gameObject.active = true;
			storeText1.text = "- Remove all banners!";
		} else if (productId == "content_2_unlock.all.stages") {
			PlayerPrefs.SetInt("content_2_unlock.all.stages", 0);
			isContent2Unlocked = false;
			// All nine stages, stage 10 included, go back to -1 whatever the stage 9 flag holds.
			PlayerPrefs.SetInt("stage10-unlock", -1);
			PlayerPrefs.SetInt("stage11-unlock", -1);
			PlayerPrefs.SetInt("stage12-unlock", -1);
			PlayerPrefs.SetInt("stage13-unlock", -1);	
			PlayerPrefs.SetInt("stage14-unlock", -1);
			PlayerPrefs.SetInt("stage15-unlock", -1);
			PlayerPrefs.SetInt("stage16-unlock", -1);
			PlayerPrefs.SetInt("stage17-unlock", -1);
			PlayerPrefs.SetInt("stage18-unlock", -1);
			stagesUnlockedList[9] = PlayerPrefs.GetInt("stage10-unlock", -1);
			stagesUnlockedList[10] = PlayerPrefs.GetInt("stage11-unlock", -1);
			stagesUnlockedList[11] = PlayerPrefs.GetInt("stage12-unlock", -1);
			stagesUnlockedList[12] = PlayerPrefs.GetInt("stage13-unlock", -1);
			stagesUnlockedList[13] = PlayerPrefs.GetInt("stage14-unlock", -1);
			stagesUnlockedList[14] = PlayerPrefs.GetInt("stage15-unlock", -1);
			stagesUnlockedList[15] = PlayerPrefs.GetInt("stage16-unlock", -1);
			stagesUnlockedList[16] = PlayerPrefs.GetInt("stage17-unlock", -1);
			stagesUnlockedList[17] = PlayerPrefs.GetInt("stage18-unlock", -1);
			buttonBuy2Renderer.gameObject.active = true;
			storeText2.text = "- Unlock all stages!";
		}
	}
	
	private void TransactionsRestoredEvent() {
	}
	
	/// <summary>
	/// The banner is hidden only if one was created and the loop is in the main, options, store or
	/// stages state. In every other state it is left unchanged.
	/// </summary>
	private void ReceivedAdEvent() {
		if (isBannerCreated) {
			if (loopMainState == MAIN_STATE || loopMainState == OPTIONS_STATE || loopMainState == STORE_STATE || loopMainState == STAGES_STATE)
				AdMobAndroid.hideBanner(true);
		}
	}
}
