/*
 * Extends a StateSwitch with behaviour of its own: Init and Shut run when the switch is enabled and
 * disabled, PostStateChange after the user changes the switch's state.
 */
public class StateSwitchExtBase
{
    public StateSwitch stateSwitch;

    public virtual void Init()
    {
    }

    public virtual void Shut()
    {
    }

    public virtual void PostStateChange(int state)
    {
    }
}
