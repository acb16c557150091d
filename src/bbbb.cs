/// <summary>
/// Holds no state, and its constructor does nothing.
/// </summary>
class bbbb
{
    public bbbb()
    {
        
    }
}
