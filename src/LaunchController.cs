using UnityEngine;

/// <summary>
/// Starts the game from the Launch scene: the platform, the data, then the home screen.
/// </summary>
public class LaunchController : MonoBehaviour
{
    private void Start()
    {
        Reg.PlatformAPI = new AndroidAPI();
        Reg.PlatformAPI.Initialize();
        Reg.ScreenSize = new Vector2(720f, 1280f);
        DontDestroyOnLoad(gameObject);
        GameData.Init();
        DramaManager.Init();
        GuideManager.Init();
        SceneNavigator.GoHome(isFirstEnter: true);
    }
}
