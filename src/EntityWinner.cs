using UnityEngine;

/// <summary>
/// Component that shows the win screen and calls back
/// once the win time has passed.
/// </summary>
public class EntityWinner : MonoBehaviour {
    
    /// <summary>
    /// Screen to show once won.
    /// </summary>
    [SerializeField]
    private GameObject _screen;
    
    /// <summary>
    /// Amount of time in seconds to wait till the callback is called.
    /// </summary>
    [SerializeField]
    private float _time;
    
    public delegate void OnDoneFunc();
    
    private OnDoneFunc onDone;
    private float timer;
    
    /// <summary>
    /// Update stays off until DoWin arms the timer.
    /// </summary>
    private void Awake() {
        base.enabled = false;
    }
    
    /// <summary>
    /// Shows the win screen and arms the timer; onDone is held until the timer runs out.
    /// </summary>
    public void DoWin( OnDoneFunc onDone ) {
        this.onDone = onDone;
        
        // Turning the component on starts Update, which counts the timer down.
        base.enabled = true;
        timer = _time;
        
        // Show the win screen, if any
        if( _screen != null ) {
            _screen.SetActive( true );
        }
    }
    
    private void Update() {
        // Update timer
        timer -= Time.deltaTime;
        
        // A zero or negative _time calls back on the first Update after DoWin.
        if( timer <= 0.0f ) {
            // Turned off before the call, so the callback runs once.
            base.enabled = false;
            onDone();
        }
    }
}
