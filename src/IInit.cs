/*
 * A component initialised once by InitComps when its scene awakes, even while it is inactive.
 */
public interface IInit
{
    void Init();
}
