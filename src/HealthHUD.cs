/*
 * Displays the entity's current hit points, truncated to an int and coloured by health percent
 * through a gradient, rewriting only when the whole number changes.
 */
using UnityEngine;

public class HealthHUD : EntityComponent
{
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private Gradient _gradient;

    private EntityHittable hittable;
    /// <summary>
    /// Starting at int.MinValue makes the first Update write the text.
    /// </summary>
    private int oldHp = int.MinValue;

    protected override void DoInit(Entity ent)
    {
        hittable = ent.GetComponentInChildren<EntityHittable>();
    }

    void Update()
    {
        if(hittable != null) {
            int hp = (int)hittable.CurrentHp;
            if(hp != oldHp) {
                oldHp = hp;

                _text.text = hp.ToString ();
                _text.color = _gradient.Evaluate(hittable.Percent);
            }
        }
    }
}
