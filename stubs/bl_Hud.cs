// Stands in for the HUD marker asset (bl_Hud, bl_HudManager), which no registry serves: a marker over
// an object only keeps whether it is drawn.
using UnityEngine;

public class bl_Hud : MonoBehaviour
{
    public bool shown = true;

    public void Show() => shown = true;

    public void Hide() => shown = false;
}

public class bl_HudManager : MonoBehaviour
{
    public static bl_HudManager instance;
    public bool render = true;

    void Awake() => instance = this;
}
