// Scene builder: Splash.
public static partial class Scenes
{
    [Scene("Splash")]
    static void Splash()
    {
        // The controller rides on the camera's object; the fader and logo follow.
        Make.Camera().gameObject.AddComponent<SplashSceneController>();
        Make.Fader();
        Make.Image("Logo", null);
    }
}
