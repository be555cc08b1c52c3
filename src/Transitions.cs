using UnityEngine;

// The different game states
public enum GameState : int
{
 Menu,    
 Launcher,
 GameIntro,   
 Game,
 GameOver,
 ShowResults, 
}


// The transition status between two game staes
public enum TransitionGo: int
{
    /// <summary>
    /// Null means no transition is pending between two states.
    /// </summary>
    Null,
    GameLaunch,
    GameStart,
    Results
}
