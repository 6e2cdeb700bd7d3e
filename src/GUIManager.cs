/*
 * Runs a pause menu keyed to cursor lock. Escape unlocks the cursor. While unlocked, each OnGUI
 * call freezes time, hides the crosshair, disables every MouseLook and draws the options panel.
 * Return to Game or Reset Level locks the cursor again, which reverses all of that. Mouse
 * sensitivity and sound settings load from PlayerPrefs in Start, pass through the setters to all
 * MouseLook components and AudioListener, and are written back in OnDestroy. Quality is changed
 * directly through QualitySettings and is not saved here.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Kept here so the sliders have a current value and OnDestroy can save it.
    /// </summary>
    private float mouseSensitivityX;
    private float mouseSensitivityY;
    private bool soundEnabled;

    public GUITexture crosshairs;
    public Texture2D alphaBG;

    void Start()
    {
        // Falls back to 15 and 10 when nothing has been saved.
        SetMouseSensitivity(PlayerPrefs.GetFloat("mouseSensitivityX", 15f), PlayerPrefs.GetFloat("mouseSensitivityY", 10f));
        // Sound is stored as 1 or 0 because PlayerPrefs has no bool type.
        SetSound(PlayerPrefs.GetInt("soundEnabled", 1) == 1);
    }

    void OnDestroy()
    {
        PlayerPrefs.SetFloat("mouseSensitivityX", mouseSensitivityX);
        PlayerPrefs.SetFloat("mouseSensitivityY", mouseSensitivityY);
        PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 1 : 0);
        Debug.LogError("You forgot to save quality info!!");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Screen.lockCursor = false;
        }
    }

    void OnGUI()
    {

        // OnGUI runs at least once per frame, so these states are reapplied continually, not only
        // when they change.
        if (!Screen.lockCursor) {
            // A timeScale of 0 makes Time.deltaTime zero, which halts physics and the deltaTime
            // countdowns, such as the lighter's fuel, while paused.
            Time.timeScale = 0f;
            crosshairs.enabled = false;
            ToggleMouseLook(false);
            ShowOptions();
        } else {
            Time.timeScale = 1f;
            crosshairs.enabled = true;
            ToggleMouseLook(true);
        }
    }

    void ShowOptions()
    {
        // Draws alphaBG at half opacity over the whole screen to dim the game, then restores full
        // colour for the controls.
        GUI.color = new Color(1,1,1,0.5f);
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), alphaBG);
        GUI.color = Color.white;

        int height = 600;
        int width = 300;

        // Centres a 300x600 area. On a 1280x720 screen it starts at (490, 60).
        Rect r = new Rect(Screen.width/2-width/2, Screen.height/2-height/2, width,height);

        GUILayout.BeginArea(r);
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical(GUI.skin.box);// options

        GUILayout.Label("Game Options");
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Mouse Sensitivity X: ");
        float aMouseSensitivityX = GUILayout.HorizontalSlider(mouseSensitivityX, 1, 30);
        // The setter runs only when the slider moves, because it searches the scene for MouseLook
        // components.
        if (aMouseSensitivityX != mouseSensitivityX) {
            SetMouseSensitivity(aMouseSensitivityX, mouseSensitivityY);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Mouse Sensitivity Y: ");
        float aMouseSensitivityY = GUILayout.HorizontalSlider(mouseSensitivityY, 1, 30);
        if (aMouseSensitivityY != mouseSensitivityY) {
            SetMouseSensitivity(mouseSensitivityX, aMouseSensitivityY);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        if (GUILayout.Button("Sound is: " + (soundEnabled ? "On":"Off"))) {
            SetSound(!soundEnabled);
        }
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Graphic Level: " + QualityString());
        if(GUILayout.Button("More"))
            QualitySettings.IncreaseLevel();
        if(GUILayout.Button("Less"))
            QualitySettings.DecreaseLevel();
        GUILayout.EndHorizontal();
        
        GUILayout.Space(10);

        if (GUILayout.Button("Reset Level")) {
            // Locks the cursor again so the next OnGUI restores timeScale 1 after the reload.
            Screen.lockCursor = true;
            Application.LoadLevel(Application.loadedLevel);
        }

        // In web player builds the Quit button is hidden.
        if(!Application.isWebPlayer)
            if(GUILayout.Button("Quit Game")) Application.Quit();
        
        GUILayout.Space(25);
        
        if (GUILayout.Button("Return to Game")) {
            Screen.lockCursor = true;
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUI.skin.box);// instructions 
        GUILayout.Label("Instructions");
        GUILayout.Label("Arrows or WASD to move.");
        GUILayout.Label("Mouse to Turn");
        GUILayout.Label("Left Mouse to Interact");
        GUILayout.Space(10);
        GUILayout.Label("Roll Mouse Wheel or SHIFT to Strike the Flint.");
        GUILayout.Label("Right Mouse or CTRL to Flip the Lid.");
        GUILayout.Space(10);
        GUILayout.Label("Can you escape before running out of fuel?");
        GUILayout.EndVertical(); // instructions end

        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    
    string QualityString() {
        // Gets the display name of the current quality level.
        return QualitySettings.names[QualitySettings.GetQualityLevel()];
    }

    void ToggleMouseLook(bool e)
    {
        // Only active MouseLook components are found, so inactive ones keep their previous enabled
        // state.
        MouseLook[] cams = (MouseLook[])FindObjectsOfType(typeof(MouseLook));
        foreach (MouseLook cam in cams) {
            cam.enabled = e;
        }
    }

    void SetMouseSensitivity(float x, float y)
    {
        mouseSensitivityX = x;
        mouseSensitivityY = y;
        MouseLook[] cams = (MouseLook[])FindObjectsOfType(typeof(MouseLook));
        foreach (MouseLook cam in cams) {
            cam.sensitivityX = mouseSensitivityX;
            cam.sensitivityY = mouseSensitivityY;
        }
    }

    void SetSound(bool v)
    {
        soundEnabled = v;
        // AudioListener.volume is global, so this mutes or restores all sound at once.
        AudioListener.volume = soundEnabled ? 1 : 0;
    }
}
