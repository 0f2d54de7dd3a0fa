using UnityEngine;

/// <summary>
/// Tutorial progress shared across scripts. LevelLoader resets it to 0 before a scene loads, the
/// tutorial's loading overlay moves it to 1, and reviving the wives moves phase 3 on to 4.
/// </summary>
public class TutState : MonoBehaviour
{
    public static int tutPhase = 0;
}
