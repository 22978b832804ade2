using UnityEngine;

/// <summary>
/// Initializes the GBL system.
/// </summary>
public class GameInit : MonoBehaviour
{
    private GameController gameController;

    void Awake()
    {
        // Built in Awake so Self is set before any Start method of another component runs.
        gameController = new GameController();
    }

    /// <summary>
    /// Updates the GBL system
    /// </summary>
    void Update()
    {
        gameController.Update();
    }
}
