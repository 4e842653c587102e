using UnityEngine;

/// <summary>
/// Entity with this component finishes game once it is killed from the
/// specified door tag.
/// </summary>
public class EntityDoorTag : EntityComponent {

    [SerializeField]
    private EntityWinner _winner;
    
    [SerializeField]
    private string _clearTag;
    
    /// <summary>
    /// Entry point. Finishes the game.
    /// </summary>
    /// <param name="onDone">Callback invoked once there is nothing more to depend on.</param>
    public void Enter( OnDoneFunc onDone ) {
        // Clear tags if requested
        if( !string.IsNullOrEmpty( _clearTag ) ) {
            // Runs before the owner is killed, so objects carrying the tag are gone before any
            // death handling reacts to them.
            EntityTag.RemoveAllWithTag( _clearTag );
        }
        
        // Force this monster to die
        Owner.SignalDeath();
        
        // Possibly do win
        if( _winner != null ) {
            // onDone is held until the win sequence finishes; without a winner it is called at
            // once.
            _winner.DoWin(() => {
                onDone();
            });
        } else {
            onDone();
        }
    }
    
    public delegate void OnDoneFunc();
}
