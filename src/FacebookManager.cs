/*
 * Wraps the Facebook SDK behind a lazily created singleton that survives scene loads. Callers
 * queue one action through RunAfterInit or RunAfterLogin, which runs Init, then Login with
 * publish_actions, then the stored action. Each step is skipped when the SDK already reports that
 * state. A level story is published by fetching the app's level objects once, caching the list,
 * picking those whose data.number matches the level and posting a finish action for each unscraped
 * one. Screenshots are captured at end of frame and uploaded as photos.
 */
using Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    private const string FB_APP_TOKEN = "YOUR_FB_APP_ID|YOUR_FB_APP_SECRET";
    private const string FB_APP_NS = "cydevio";
    private const string FB_LEVEL_TYPE = "level";
    private const string FB_LEVEL_NUMBER = "number";
    private const string FB_LEVEL_ID = "id";
    private const string FB_LEVEL_IS_SCRAPED = "is_scraped";

    private const string FB_FINISH_ACTION = "finish";
    private const string FB_OBJECT_DATA = "data";
    private const string FB_EXPLICIT_SHARE= "fb:explicitly_shared";
    private static FacebookManager instance;

    public static FacebookManager Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("FacebookManager").AddComponent<FacebookManager>();

            return instance;
        }
    }

    /// <summary>
    /// Each slot holds one pending action, so a new RunAfterInit or RunAfterLogin call replaces
    /// whatever was stored before.
    /// </summary>
    private System.Action OnInitCompleteEvent;

    private System.Action OnLoginCompleteEvent;

    /// <summary>
    /// Filled by GetOpenGraphObjects after the first successful fetch; null means nothing has been
    /// fetched yet.
    /// </summary>
    List<object> openGraphObjects = null;

    protected void Start()
    {
        // Registers this component as the singleton and keeps it across scene loads, whether it
        // was placed in a scene or created by Instance.
        instance = this;
        DontDestroyOnLoad(this);
    }

    public void RunAfterInit(System.Action onInitComplete)
    {
        OnInitCompleteEvent = onInitComplete;
        CallFBInit();

    }

    public void RunAfterLogin(System.Action onLoginComplete)
    {
        OnLoginCompleteEvent = onLoginComplete;
        // CallFBLogin is passed as the init continuation, so login only starts once the SDK is
        // ready. The login slot is filled first so that LoginCallback or CallFBLogin can find it.
        RunAfterInit(CallFBLogin);
    }

    public void ScreenShot(string imageName, string message)
    {
        // The screenshot coroutine is started only after login, because the upload posts to the
        // user's photos.
        RunAfterLogin(() => StartCoroutine(TakeScreenshot(imageName, message)));
    }

    private void CallFBInit()
    {

        // FB.Init answers through OnInitComplete; when the SDK is already initialized, the stored
        // action runs right away instead.
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity, null);
        }
        else
        {
            if (OnInitCompleteEvent != null)
            {
                OnInitCompleteEvent();
            }
        }
    }

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        if (OnInitCompleteEvent != null)
        {
            OnInitCompleteEvent();
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    private void CallFBLogin()
    {
        if (!FB.IsLoggedIn)
        {

            FB.Login("publish_actions", LoginCallback);
        }
        else
        {
            // The permission request is sent before the action runs, but its reply arrives later
            // and is only logged.
            if (OnLoginCompleteEvent != null)
            {
                CheckForPermissions();
                OnLoginCompleteEvent();

            }

        }
    }

    private void CheckForPermissions()
    {
        FB.API("/me/permissions", HttpMethod.GET, (FBResult response) =>
        {
            Debug.Log("Permissions: " + response.Text);
        });
    }

    private void LoginCallback(FBResult result)
    {
        // An error takes priority, and a result with no error but no session counts as cancelled.
        // In both cases the stored login action is not run.
        if (result.Error != null)
        {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.LogWarning("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            if (OnLoginCompleteEvent != null)
            {
                CheckForPermissions();
                OnLoginCompleteEvent();
            }
        }

     }

    IEnumerator TakeScreenshot(string imageName, string message)
    {
        // ReadPixels must run after the frame has finished rendering, so the coroutine waits for
        // end of frame first.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        // The PNG bytes are already in the array, so the texture is destroyed before the upload.
        Destroy(tex);

        var wwwForm = new WWWForm();
        // Sent as a multipart file field named image; for example, imageName "win" uploads
        // "win.png", with the caption in the message field.
        wwwForm.AddBinaryData("image", screenshot, imageName + ".png");
        wwwForm.AddField("message", message);

        FB.API("me/photos", HttpMethod.POST, ApiCallback, wwwForm);
    }

    protected void ApiCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            Debug.Log("Success Response:\n" + result.Text);
        }
        else if (result.Texture != null)
        {
            Debug.Log("Success Response: texture - " + result.Texture);
        }
        else
        {
            Debug.Log("Empty Response:\n");
        }
    }

    public void SubmitStory(string action, Dictionary<string, string> props, FacebookDelegate onComplete)
    {
        // Example: action "finish" posts to "me/cydevio:finish" with props as form fields.
        FB.API(string.Format("me/{0}:{1}", FB_APP_NS, action), HttpMethod.POST, onComplete, props);
    }

    public void GetOpenGraphObjects(string type, Action<List<object>> onGotObjects)
    {
        // Only the first successful fetch goes to the network; after that the cached list is
        // handed straight back. On an error or an empty reply, onGotObjects is not called and the
        // cache stays null, so the next call requests again.
        if (openGraphObjects == null)
        {
            // Example: type "level" with app id A queries "A/objects/cydevio:level",
            // authenticated with the app token rather than the user's.
            string graphUrl = string.Format("{0}/objects/{1}:{2}", FB.AppId, FB_APP_NS, type);

            FB.API(graphUrl, HttpMethod.GET, (result) =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Debug.LogError("Error Response:\n" + result.Error);
                }
                else if (!string.IsNullOrEmpty(result.Text))
                {
                    Debug.Log("Success Response:\n" + result.Text);

                    // MiniJSON returns JSON objects as Dictionary<string, object> and arrays as
                    // List<object>. A body without a data array leaves the cache unchanged and
                    // calls nothing.
                    var content = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
                    if (content != null && content.ContainsKey(FB_OBJECT_DATA))
                    {
                        openGraphObjects = content[FB_OBJECT_DATA] as List<object>;
                        if (onGotObjects != null)
                        {
                            onGotObjects(openGraphObjects);
                        }
                    }
                }
                else
                {
                    Debug.Log("Empty Response:\n");
                }
            }
            ,new Dictionary<string, string> {{ "access_token", FB_APP_TOKEN }}
            );
        }
        else
        {
            if (onGotObjects != null)
            {
                onGotObjects(openGraphObjects);
            }
        }
    }


    public void PublishLevelCompleteStory(int levelNumber, Action<bool> onComplete)
    {
        GetOpenGraphObjects(FB_LEVEL_TYPE, (levelsData) =>
        {
            // Keeps level objects whose data dictionary holds a number equal to levelNumber. Both
            // sides are compared as strings, so a parsed long 3 and the int 3 match as "3" == "3".
            var levels = levelsData.Select(level => level as Dictionary<string, object>)
            .Where(levelData => levelData != null && levelData.ContainsKey(FB_OBJECT_DATA))
            .Select(levelData => new {levelData, customProps = levelData[FB_OBJECT_DATA] as Dictionary<string, object>})
            .Where(level => level.customProps != null && level.customProps.ContainsKey(FB_LEVEL_NUMBER))
            .Where(level => level.customProps[FB_LEVEL_NUMBER].ToString() == levelNumber.ToString())
            .Select(level => level.levelData)
            .ToList();

            // Each matching object gets its own story, so onComplete runs once per unscraped match
            // and not at all when none match.
            foreach (var levelData in levels)
            {
                Debug.Log("LevelData: " + Facebook.MiniJSON.Json.Serialize(levelData));
                bool isScraped = false;
                if (levelData.ContainsKey(FB_LEVEL_IS_SCRAPED))
                {
                    // TryParse accepts "true" in any letter case; a missing key or an unparsable
                    // value leaves isScraped false, so the story is posted.
                    bool.TryParse(levelData[FB_LEVEL_IS_SCRAPED].ToString(), out isScraped);
                }

                if (!isScraped)
                {
                    // The finish action references the level object by its id and marks the post
                    // as explicitly shared.
                    var actionProps = new Dictionary<string, string> 
                    { 
                        { FB_LEVEL_TYPE, levelData[FB_LEVEL_ID].ToString() } ,
                        { FB_EXPLICIT_SHARE, Boolean.TrueString}
                    };
                    SubmitStory(FB_FINISH_ACTION, actionProps, (result) =>
                          {
                              // An error or an empty body both report failure; only a non-empty
                              // body without an error counts as success.
                              if (!string.IsNullOrEmpty(result.Error))
                              {
                                  if (onComplete != null)
                                  {
                                      onComplete(false);
                                  }
                              }
                              else if (!string.IsNullOrEmpty(result.Text))
                              {
                                  if (onComplete != null)
                                  {
                                      onComplete(true);
                                  }
                              }
                              else
                              {
                                  if (onComplete != null)
                                  {
                                      onComplete(false);
                                  }
                              }
                          });
                }

            }
        });
    }

    /// <summary>
    /// Creates a user-owned object of type "cydevio:&lt;type&gt;". extraProps go under "data",
    /// where PublishLevelCompleteStory reads the level number.
    /// </summary>
    public void CreateObject(string type, string title, Dictionary<string, string> extraProps, Action<string> onCreated = null)
    {
        var objectType = FB_APP_NS + ":" + type;
        var customProps = new Dictionary<string, object>()
        {
            { "app_id", FB.AppId },
            { "title", title },
        };

        // Without extraProps the object carries only app_id and title, so
        // PublishLevelCompleteStory finds no number on it.
        if (extraProps != null)
            customProps.Add(FB_OBJECT_DATA, extraProps);
        
        var objectRequest = @"me/objects/" + objectType;
        
        Debug.Log("Request: " + objectRequest + " with: " + Facebook.MiniJSON.Json.Serialize(customProps));
        
        // The whole property set goes as one JSON string in the object form field, and onCreated
        // receives the raw response text.
        FB.API(objectRequest, HttpMethod.POST, (result) =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:\n" + result.Error);
            }
            else if (!string.IsNullOrEmpty(result.Text))
            {
                Debug.Log("Success Response:\n" + result.Text);
                if (onCreated != null)
                {
                    onCreated(result.Text);
                }
            }
            else
            {
                Debug.Log("Empty Response:\n");
            }
        },
            new Dictionary<string, string> {
                { "object", Facebook.MiniJSON.Json.Serialize(customProps) }
            });
    }
}
