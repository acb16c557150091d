/// <summary>
/// Builds a Program with newly created title, map and battle scenes.
/// </summary>
class Reset : Program
{
    public Reset()
    {
        mTitle = new Title();
        mMap = new Map();
        mBattle = new Battle();
    }
}
