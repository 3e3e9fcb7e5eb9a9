/// <summary>
/// Keeps a state switch and the Vibration setting in step: Init shows the current setting and
/// follows its changes until Shut, and switch state 1 enables vibration while any other state
/// disables it.
/// </summary>
public class StateSwitchExtVibration : StateSwitchExtBase
{

	public StateSwitchExtVibration()
        : base()
    {

    }

    public override void Init()
    {
        this.OnVibrationStateSwitched();
        Vibration.Changed += OnVibrationStateSwitched;
    }

    public override void Shut()
    {
        Vibration.Changed -= OnVibrationStateSwitched;
    }

    public override void PostStateChange(int state)
    {
        Vibration.Enabled = state == 1 ? true : false;
    }

    private void OnVibrationStateSwitched()
    {

        this.stateSwitch.SetState(Vibration.Enabled == true ? 1 : 0);

    }

}
