/// <summary>
/// An empty class whose protected Execute method does nothing.
/// </summary>
public class _Imports
{
    protected void Execute()
    {}
}
