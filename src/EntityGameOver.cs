using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Component that transfers player to another -- presumably --
/// game over scene after the player is killed.
/// </summary>
public class EntityGameOver : EntityDeathListener {
    
    /// <summary>
    /// Screen to show once died.
    /// </summary>
    [SerializeField]
    private GameObject _screen;
    
    /// <summary>
    /// Amount of time in seconds entity needs to wait till the screen is changed.
    /// </summary>
    [SerializeField]
    private float _time;
    
    /// <summary>
    /// Name of the scene to load after the death.
    /// </summary>
    [SerializeField]
    private string _nextScene;
    
    /// <summary>
    /// Name of the game counter to reset.
    /// </summary>
    [SerializeField]
    private string _resetCounter;
    
    /// <summary>
    /// Update stays off until death arms the timer, otherwise the countdown from zero would load a
    /// scene on the first frame.
    /// </summary>
    protected override void DoEnable() {
        base.enabled = false;
    }
    
    /// <summary>
    /// Activates gameover screen arm the timer.
    /// </summary>
    public override bool Died() {
        // Turning the component on starts Update, which counts the timer down. Always returns
        // true.
        base.enabled = true;
        
        // Arm scene chang timer
        timer = _time;
        
        // Show the game over screen, if any
        if( _screen != null ) {
            _screen.SetActive( true );
        }
        
        return true;
    }
    
    /// <summary>
    /// Disables Update then loads selected scene.
    /// </summary>
    private void Done() {
        // Make sure update stops
        base.enabled = false;
        
        // Reset counter if selected
        if( !string.IsNullOrEmpty( _resetCounter ) ) {
            GameCounter counter = GameCounter.GetCounter( _resetCounter );
            if( counter != null ) {
                counter.Reset( false );
            }
        }
        
        // Load the scene
        string scene = SceneManager.GetActiveScene().name;
        if( !string.IsNullOrEmpty( _nextScene ) ) {
            scene = _nextScene;
        }
        SceneManager.LoadScene( scene );
    }
    
    private float timer;
    private void Update() {
        // Update timer
        timer -= Time.deltaTime;
        
        // Pressing Cancel skips the rest of the wait and changes scene this frame.
        if( Input.GetButtonDown( "Cancel" ) ) {
            timer = 0.0f;
        }
        
        // A zero or negative _time loads the scene on the first Update after death.
        if( timer <= 0.0f ) {
            Done();
        }
    }
}
