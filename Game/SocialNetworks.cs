/*
 * Keeps static login and posting state for Twitter and Facebook and routes calls to Android plugin
 * classes, chosen by LoopHandler.devicePlatform. InitSocialNetwork initialises a network's plugin
 * and attaches this class's static handlers to its events. Those handlers, and the TwitterLogin
 * and FacebookLogin style methods, move twitterState and facebookState between the int codes
 * declared here. LogIn, LogOut, IsUserLoggedIn and the Post methods read that state to decide
 * whether to call the plugin. Twitter posting is a two-step exchange: PostTwitterMessage opens a
 * text prompt and sets twitterDialogState, and the prompt events finish or drop it.
 */
using UnityEngine;
using System;

[Serializable] // To show on editor
public class SocialNetworks : MonoBehaviour
{
 /// <summary>
 /// Network ids passed as sn. GOOGLE_PLUS is declared, but no branch in this class tests for it, so
 /// passing 2 falls through every if/else and does nothing, and IsUserLoggedIn returns false.
 /// </summary>
 public static int FACEBOOK = 1;
 public static int TWITTER = 0;
 public static int GOOGLE_PLUS = 2;

 /// <summary>
 /// State codes for twitterState and facebookState. Their values overlap with the dialog codes
 /// below: WAITING_USER_DATA equals DISCONNECTED (0) and IDLE equals CONNECTING (1), so compare
 /// each variable only against its own set of names.
 /// </summary>
 public static int DISABLED = -1;
       public static int DISCONNECTED = 0;
       public static int CONNECTING = 1;
       public static int CONNECTED = 2;
       public static int WAITING_USER_DATA = 0;

       public static int IDLE = 1;


 /// <summary>
 /// Twitter starts DISABLED, which LogIn ignores and for which IsUserLoggedIn answers false. It
 /// only becomes DISCONNECTED or CONNECTED once TwitterInitializedEvent, a login event, or
 /// TwitterLogin/TwitterLoginFailed runs. Facebook starts DISCONNECTED, so LogIn acts on it right
 /// away.
 /// </summary>
 public static int twitterState = DISABLED;
 public static int facebookState = DISCONNECTED;

 /// <summary>
 /// Guards the Twitter prompt: IDLE lets PostTwitterMessage open one, and WAITING_USER_DATA means a
 /// prompt is open and its result is still due.
 /// </summary>
 public static int twitterDialogState = IDLE;


       /// <summary>
       /// Cleared by PromptCancelled; no method shown here reads it.
       /// </summary>
       public static string twitterMsg = String.Empty;



 //To be called when no longer using game assets
 public static void UnloadUnusedGameAssets()
 {
        // Check platform and exec right actions
        GameObject gameObjectEtcetera=null;
        GameObject gameObjectSocialNetworking=null;

        GameObject gameObjectFacebookAndroid=null;
        GameObject gameObjectTwitterAndroid=null;
        GameObject gameObjectEtceteraAndroid=null;
        // Each branch looks managers up by object name and destroys whichever exist; a missing
        // object gives null from GameObject.Find and is skipped. Android removes EtceteraManager
        // and SocialNetworkingManager, iOS removes the three Android-named managers, and any other
        // platform removes all five.
        if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
        {   
               gameObjectEtcetera = GameObject.Find("EtceteraManager");
               gameObjectSocialNetworking = GameObject.Find("SocialNetworkingManager");
              
               if (gameObjectEtcetera != null) GameObject.Destroy(gameObjectEtcetera);
               if (gameObjectSocialNetworking != null) GameObject.Destroy(gameObjectSocialNetworking);
        }
        else if (LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
        {
              gameObjectFacebookAndroid = GameObject.Find("FacebookAndroidManager");
               gameObjectTwitterAndroid = GameObject.Find("TwitterAndroidManager");
               gameObjectEtceteraAndroid = GameObject.Find("EtceteraAndroidManager");
        

               if (gameObjectFacebookAndroid != null) GameObject.Destroy(gameObjectFacebookAndroid);
               if (gameObjectTwitterAndroid != null) GameObject.Destroy(gameObjectTwitterAndroid);
               if (gameObjectEtceteraAndroid != null) GameObject.Destroy(gameObjectEtceteraAndroid);
        }
        else
        {
               gameObjectFacebookAndroid = GameObject.Find("FacebookAndroidManager");
               gameObjectTwitterAndroid = GameObject.Find("TwitterAndroidManager");
               gameObjectEtceteraAndroid = GameObject.Find("EtceteraAndroidManager");
               gameObjectEtcetera = GameObject.Find("EtceteraManager");
               gameObjectSocialNetworking = GameObject.Find("SocialNetworkingManager");
              
               if (gameObjectFacebookAndroid != null) GameObject.Destroy(gameObjectFacebookAndroid);
               if (gameObjectTwitterAndroid != null) GameObject.Destroy(gameObjectTwitterAndroid);
               if (gameObjectEtceteraAndroid != null) GameObject.Destroy(gameObjectEtceteraAndroid);
               if (gameObjectEtcetera != null) GameObject.Destroy(gameObjectEtcetera);
               if (gameObjectSocialNetworking != null) GameObject.Destroy(gameObjectSocialNetworking);
        }
 }


 /// <summary>
 /// On Android, initialises the chosen plugin and adds this class's static handlers to its events.
 /// C# events keep every added handler, so calling this twice for the same network makes each
 /// handler run twice per event; call it once per network.
 /// </summary>
 public static void InitSocialNetwork(int sn)
 {
               

        if (sn == TWITTER)
        {

               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
               TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

            TwitterAndroidManager.loginDidSucceedEvent += LoginDidSucceedEvent;
               TwitterAndroidManager.loginDidFailEvent += LoginDidFailEvent;
              
               TwitterAndroidManager.twitterInitializedEvent += TwitterInitializedEvent;
               

               // These prompt events come from the Etcetera plugin and are attached with Twitter
               // because PostTwitterMessage collects the tweet text through that plugin's alert
               // prompt.
               EtceteraAndroidManager.promptFinishedWithTextEvent += PromptFinishedWithTextEvent;
               EtceteraAndroidManager.promptCancelledEvent += PromptCancelledEvent;


               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }

        }
        else if(sn == FACEBOOK)
        {
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
               FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");

               // Auth results drive facebookState; dialog results only show a toast or do nothing.
               FacebookAndroidManager.authDidSucceedEvent += AuthDidSucceedEvent;
               FacebookAndroidManager.authDidFailEvent += AuthDidFailEvent;
  

               FacebookAndroidManager.dialogDidSucceedEvent += DialogDidSucceedEvent;
               FacebookAndroidManager.dialogWasCancelledEvent += DialogWasCancelledEvent;
               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }
        }
 }



 // TWITTER

public static void LoginDidSucceedEvent( string username )
   {
   // The username is not stored; only the state changes.
   twitterState = CONNECTED;
}

   public static void LoginDidFailEvent( string error )
   {
   twitterState = DISCONNECTED;
   }

     public static void TwitterInitializedEvent()
   {
        // Asks the plugin for an existing session, which is what lifts Twitter out of DISABLED on
        // Android.
        if(TwitterAndroid.isLoggedIn())
               twitterState = CONNECTED;
        else
               twitterState = DISCONNECTED;
   }


   public static void TwitterLogin()
   {
     // Sets the same state as LoginDidSucceedEvent, without touching the plugin.
     twitterState = CONNECTED;
    
   }

   public static void TwitterLoginFailed(string error)
   {
      twitterState = DISCONNECTED;
      
   }


   public static void PromptFinishedWithTextEvent( string param )
   {
      // Text is posted only while a prompt opened by PostTwitterMessage is pending; a prompt
      // result arriving in IDLE is ignored. The toast appears as soon as postUpdate is called.
      if(twitterDialogState == WAITING_USER_DATA)
      {
      TwitterAndroid.postUpdate(param);
      twitterDialogState = IDLE;
      EtceteraAndroid.showToast("Message successfully posted!", false);
     
      }  
   }

   public static void PromptCancelledEvent()
   {
      // Returning to IDLE lets PostTwitterMessage open a new prompt; twitterState stays CONNECTED.
      if(twitterDialogState == WAITING_USER_DATA)
      {
               twitterDialogState = IDLE;
      }
   }


   // Prompt from wrapper

   public static void PromptCancelled()
   {
      // Same reset as PromptCancelledEvent, and also clears twitterMsg.
      if(twitterDialogState == WAITING_USER_DATA)
      {
      twitterDialogState = IDLE;
      twitterMsg = String.Empty;
      }
   }

   public static void SingleFieldPromptTextEntered( string text )
   {
      if(twitterDialogState == WAITING_USER_DATA)
      {
      }    
   }


  // FACEBOOK

   public static void AuthDidSucceedEvent()
   {
        // Facebook auth result; mirrors LoginDidSucceedEvent for Twitter.
        facebookState = CONNECTED;
     
   }

   public static void AuthDidFailEvent( string error )
   {
        facebookState = DISCONNECTED;
        
   }

   public static void DialogDidSucceedEvent()
   {
     
      // Shows the same toast as a Twitter post; a cancelled dialog shows nothing.
      EtceteraAndroid.showToast("Message successfully posted!", false);
   }

   public static void DialogWasCancelledEvent()
   {
     
   }


    public static void FacebookLogin()
   {
     // Sets facebookState directly, without calling the plugin.
     facebookState = CONNECTED;
    
   }

   public static void FacebookLoginFailed(string error)
   {
      facebookState = DISCONNECTED;
      
   }

   public static void FacebookDialogCompleted()
   {

   }

   public static void FacebookDialogDidntComplete()
   {

   }

// COMMON INTERFACE
   public static void LogIn(int sn)
   {
        // Shows the login dialog only from DISCONNECTED. A CONNECTED or DISABLED state, or a
        // platform other than Android, makes the call do nothing. The state changes later, when a
        // login event arrives.
        if (sn == TWITTER)
        {
               if (twitterState == DISCONNECTED)
               {
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
                 TwitterAndroid.showLoginDialog();
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }
               }
        } else if (sn == FACEBOOK)
        {
               if (facebookState == DISCONNECTED)
               {
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
                  FacebookAndroid.showLoginDialog ();
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }
               }
        }
   }

   public static void LogOut(int sn)
   {
        if (sn == TWITTER)
        {
               // Logout is sent only from CONNECTED, and the cached state drops to DISCONNECTED
               // with it, so LogIn can show the dialog again.
               if (twitterState == CONNECTED)
               {
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
                  TwitterAndroid.logout();
                  twitterState = DISCONNECTED;
               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }
               }
        } else if (sn == FACEBOOK)
        {
               if (facebookState == CONNECTED)
               {
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
                  FacebookAndroid.logout ();
                  facebookState = DISCONNECTED;
               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
               }
               }
        }
   }

   /// <summary>
   /// On Android the return value is the plugin's answer, and a true answer also sets the cached
   /// state to CONNECTED. A false answer leaves the cache as it was, so a CONNECTED cache can sit
   /// beside a false return. On iOS, state is still false, so the answer is false. Other platforms
   /// reach the final return false.
   /// </summary>
   public static bool IsUserLoggedIn(int sn)
   {
        if (sn == TWITTER)
        {
               if (twitterState != DISABLED)
               {
               bool state = false;
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
                  state = TwitterAndroid.isLoggedIn();
                  if (state) twitterState = CONNECTED;
                  return state;
               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               if (state) twitterState = CONNECTED;
               return state;
               }
               }
               else return false;
        } else if (sn==FACEBOOK)
        {
               // Same pattern for Facebook, with isSessionValid as the plugin query; here an
               // unmatched platform returns false inside the branch.
               if (facebookState != DISABLED)
               {
               bool state = false;
               if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_ANDROID)
               {
                state = FacebookAndroid.isSessionValid ();
                if (state)
                {
                        facebookState = CONNECTED;
                        return true;
                } else
                {
                        return false;
                }
               }
               else if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_IOS)
               {
               // Not implemented
                if (state)
                {
                        facebookState = CONNECTED;
                        return true;
                } else
                {
                        return false;
                }
               }
               else return false;
               }
               else return false;
        }
        return false;
   }

   public static bool PostTwitterMessage(string msg)
   {
        // A new prompt opens only when logged in and no prompt is pending. For example, after one
        // call on Android twitterDialogState is WAITING_USER_DATA, so a second call returns false
        // until a prompt event resets it to IDLE. msg is only the prompt's starting text; what the
        // user submits is posted by PromptFinishedWithTextEvent.
        if (twitterState == CONNECTED && twitterDialogState == IDLE)
        {
         if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID)
         {
           EtceteraAndroid.showAlertPrompt("Twitter", "New message:","What's new?", msg, "Post", "Cancel");
           twitterDialogState = WAITING_USER_DATA;
         }
         else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS)
         {
         // Not implemented
         }
         
         // True means the state check passed, not that a prompt was shown: on iOS nothing is shown
         // and the dialog state stays IDLE.
         return true;
        } else
        {
                return false;
        }
   }

   public static bool PostFacebookMessage()
   {
        // Checks only facebookState; no dialog state is kept for Facebook, so each call opens a
        // dialog on Android.
        if (facebookState == CONNECTED)
        {
         if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID)
         {
           FacebookAndroid.showPostMessageDialog ();
         }
         else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS)
         {
         // Not implemented
         }
         
         return true;
        } else
        {
                return false;
        }
   }


    /// <summary>
    /// Same rules as the parameterless overload, passing the link, its name, an image link and a
    /// caption to the plugin's dialog.
    /// </summary>
    public static bool PostFacebookMessage(string link, string linkName, string linkToImage, string caption)
    {
        if (facebookState == CONNECTED)
        {
            if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID)
            {
                FacebookAndroid.showPostMessageDialogWithOptions(link, linkName, linkToImage, caption);
            }
            else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS)
            {
                // Not implemented
            }

            return true;
        }
        else
        {
            return false;
        }
   }
}
