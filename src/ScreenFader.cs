using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the image alpha up toward 240, then after showLogoDelay back to 0, and loads
/// nextLevelName. Both colours are white and differ only in alpha.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public string nextLevelName;
    public float fadeSpeed = 1.5f;              // Speed that the image fades in and out.
    public float showLogoDelay = 5f;            // Amount of time before the image starts fading out.
    Image image;                                // Reference to the image.
    Color32 colorHidden = new Color32(255, 255, 255, 0);
    Color32 colorShown = new Color32(255, 255, 255, 240);
    bool up = true;

    void Awake()
    {
        image = GetComponent<Image>();
        image.color = colorHidden;
        Invoke("ShowLogo", showLogoDelay);
    }

    void ShowLogo()
    {
        up = false;
    }

    void Update()
    {
        if (up)
        {
            image.color = Color32.Lerp(image.color, colorShown, fadeSpeed * Time.deltaTime);   // Fade the image in.
        }
        
        else
        {
            image.color = Color32.Lerp(image.color, colorHidden, fadeSpeed * Time.deltaTime);
            // With an empty or null name the fader stays on this scene.
            if (image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty))
            {
                Application.LoadLevel(nextLevelName);
            }
        }
    }
}
